/*
 * Runs the UI notification plug-in through what a lost link to the main terminal can lead to: a
 * host that is itself main, a standby to switch to, no standby, the suggestion turned off, and
 * disposal while a dialog is open or about to open. Tests set the Host double first, then
 * construct the plug-in, push values into Host.Link and read the resulting MessageBoxWindow
 * through Ui. The dispatcher is pumped whenever the plug-in's worker needs the UI thread. The last
 * test goes through the example host's loader instead and expects its licence check to stop before
 * any plug-in is made.
 */
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Brarovo.Front.Api.UINotificationPlugin.Localization.Resoures;
using Brarovo.Front.Api.UINotificationPlugin.UI;
using Brarovo.Front.Host;

namespace Brarovo.Front.Api.UINotificationPlugin.Tests;

/// <summary>The plug-in as the host creates it once its licence check has passed.</summary>
public class PluginTests
{
    [AvaloniaFact]
    public void Start_RunsRunnablesInOrder_AndOnMainTerminalSubscribesNothing()
    {
        var host = Host.Set(h => h.IsMain = true);

        using (new UINotificationPlugin())
        {
            var configuration = host.Lines.FindIndex(l => l.Contains("Configuration"));
            var main = host.Lines.FindIndex(l => l == "ERROR Host terminal is main. MainTerminalSwitchService will be disabled.");
            // The configuration line must come before the main-terminal error, which proves the
            // startup steps run in that order.
            Assert.InRange(configuration, 0, main - 1);
            // On the main terminal nothing subscribes to the link stream.
            Assert.False(host.Link.HasObservers);
            Ui.Pump();
            Assert.Empty(Ui.Open);
        }
    }

    [AvaloniaFact]
    public void LostLink_AsksToSwitch_YesSwitches_NoLeaves_ReconnectCloses()
    {
        // The link is already down at start: the dialog comes without a change event.
        var host = Host.Set(h => h.Connected = false);
        var plugin = new UINotificationPlugin();
        // Subscribing happens during construction.
        Assert.True(host.Link.HasObservers);

        var dialog = Ui.Dialog();
        Assert.Equal(DialogResources.Diagnostic, dialog.Title);
        Assert.Equal("Нет связи с главной кассой Касса 1 (localhost:8101)." + Environment.NewLine +
                     "Назначить главной кассой Касса 2 (localhost:8102)?", dialog.ViewModel.Content);
        host.Link.OnNext(false);
        Ui.Pump();
        // A loss while the dialog is open leaves it as the only window.
        Assert.Single(Ui.Open);
        Ui.Click(dialog.ButtonLeft);
        Ui.PumpUntil(() => host.Changes.Count > 0);
        // Reference checks: the first standby object and the host's own credentials reach
        // ChangeGroupMainTerminal.
        Assert.Same(host.Standby, host.Changes[0].Terminal);
        Assert.Same(host.Credentials, host.Changes[0].Credentials);

        host.Link.OnNext(false);
        Ui.Dialog().KeyPress(Key.Escape, RawInputModifiers.None, PhysicalKey.Escape, null);
        Ui.PumpUntil(() => host.Logged("User selected to not change main terminal"));

        host.Link.OnNext(false);
        Ui.Dialog();
        host.Link.OnNext(true);
        // A reconnect closes the pending dialog, and no second change is made.
        Ui.PumpUntil(() => Ui.Open.Count == 0 && host.Logged("Dialog was closed"));
        Assert.Single(host.Changes);
        Ui.Dispose(plugin);
    }

    [AvaloniaFact]
    public void NoStandbyTerminal_ShowsOnlyClose()
    {
        var host = Host.Set(h => h.HasStandby = false);
        var plugin = new UINotificationPlugin();

        host.Link.OnNext(false);
        var dialog = Ui.Dialog();
        // Without a standby the text ends with the not-configured sentence and only Close is
        // offered.
        Assert.EndsWith(DialogResources.StandbyNotConfigured, dialog.ViewModel.Content);
        Assert.Equal(DialogResources.Close, dialog.ButtonLeft.Content);
        Assert.False(dialog.ButtonMiddle.IsVisible || dialog.ButtonRight.IsVisible);
        Ui.Click(dialog.ButtonLeft);
        Ui.PumpUntil(() => Ui.Open.Count == 0);
        Assert.Empty(host.Changes);
        Ui.Dispose(plugin);
    }

    [AvaloniaFact]
    public void SuggestionOff_InformsOnly_AndDisposeClosesTheDialog()
    {
        var host = Host.Set();
        // The file is swapped before construction, because the plug-in reads its configuration at
        // start.
        using var settings = new SettingsFile("""{ "SuggestSwitchMainTerminal": false }""");
        var plugin = new UINotificationPlugin();

        host.Link.OnNext(false);
        var dialog = Ui.Dialog();
        Assert.Equal("Нет связи с главной кассой Касса 1 (localhost:8101).", dialog.ViewModel.Content);
        Assert.Equal(MessageBoxButtonsMode.OK, dialog.ViewModel.MessageBoxButtonsMode);
        Assert.Equal(DialogResources.Close, dialog.ButtonLeft.Content);
        // Dispose closes the informational dialog. No question was asked, so nothing is switched.
        Ui.Dispose(plugin);
        Assert.Empty(Ui.Open);
        Assert.Empty(host.Changes);

        // The link lost just before Dispose: a dialog task cancelled before it started makes
        // Dispose throw nothing.
        for (var i = 0; i < 10; i++)
        {
            var lost = Host.Set();
            // Ten rounds vary the timing between the queued dialog and Dispose. Ui.Dispose
            // rethrows anything Dispose throws.
            Ui.Dispose(new UINotificationPlugin(), () => lost.Link.OnNext(false));
            Ui.Pump(50);
            Assert.Empty(Ui.Open);
        }
    }

    [Fact]
    public void ExampleHost_RefusesTheLicence_AndCreatesNoPlugin()
    {
        var host = Host.Set();
        var output = new StringWriter();

        var plugins = PluginHost.Load(typeof(UINotificationPlugin).Assembly.Location, new LicenseServer(), output);

        Assert.Empty(plugins);
        // The refusal appears only on the writer. The plug-in's log stays empty because no
        // instance was created.
        Assert.Contains("Licence refused for module 21053302: plug-in Brarovo.Front.Api.UINotificationPlugin.UINotificationPlugin is not created", output.ToString());
        Assert.Empty(host.Lines);
    }
}
