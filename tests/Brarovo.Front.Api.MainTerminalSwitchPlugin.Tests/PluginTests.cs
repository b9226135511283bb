/*
 * Exercises the main-terminal switch plug-in on the headless Avalonia UI thread. Each test
 * prepares a host double with Host.Set, constructs the plug-in as the host would, pushes link
 * states into the host's connection stream and reads the dialog that opens through Ui. The
 * plug-in's worker waits on the UI thread, and only the test thread pumps the dispatcher, so every
 * step that expects a window or a host call polls with PumpUntil instead of asserting at once.
 * Each test ends with Ui.Dispose, which removes the subscription and any open dialog before the
 * next test sets a new host. ServiceTests checks the message-box viewer and the configuration
 * loader on their own.
 */
using System.Reactive.Subjects;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.Helpers;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.Services;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.Tests;

/// <summary>The plug-in as the host creates it once its licence check has passed.</summary>
public class PluginTests
{
    /// <summary>
    /// First sentence of every lost-link dialog text. The tests compare against it directly, with
    /// StartsWith, or followed by a newline and the switch question.
    /// </summary>
    const string MainLost = "Нет связи с главной кассой Касса 1 (localhost:8101).";

    [AvaloniaFact]
    public void Start_SubscribesBeforeStartup_WhichMapsTheHandlerAndSignalsReady()
    {
        // The host raises "lost" while the plug-in subscribes, before Startup has run.
        var host = Host.Set(h => h.Link = new BehaviorSubject<bool>(false));
        var plugin = new MainTerminalSwitchPlugin();

        Assert.True(host.SubscribedBeforeStartup);
        // WaitOne(0) checks the handle without blocking, so it passes only if the handle was
        // already set when the constructor returned.
        Assert.True(InitHelper.NotificationsHandlerWaitHandle.WaitOne(0));
        // StartsWith is used because a second sentence may follow the lost-link one.
        Assert.StartsWith(MainLost, Ui.Dialog().ViewModel.Content);
        Ui.Dispose(plugin);
    }

    [AvaloniaFact]
    public void LostLink_AsksToSwitch_YesSwitches_NoLeaves_ReconnectCloses()
    {
        var host = Host.Set();
        var plugin = new MainTerminalSwitchPlugin();

        // Each false on the stream stands for a lost link, and the plug-in answers it with a
        // dialog on the UI thread.
        host.Link.OnNext(false);
        var dialog = Ui.Dialog();
        Assert.Equal(MainLost + Environment.NewLine + "Назначить главной кассой Касса 2 (localhost:8102)?", dialog.ViewModel.Content);
        Assert.Equal(("Диагностика", MessageBoxButtons.YesNo), (dialog.Title, dialog.ViewModel.MessageBoxButtons));
        // In YesNo mode the left button means Yes. The switch runs off the UI thread, so the test
        // pumps until the host records it.
        Ui.Click(dialog.ButtonLeft);
        Ui.PumpUntil(() => host.Changes.Count > 0);
        // The change must carry the standby terminal and the host's default credentials.
        Assert.Equal((host.Standby, host.Credentials), host.Changes[0]);

        host.Link.OnNext(false);
        // Escape answers No. The plug-in only logs the choice and makes no change, which the later
        // single-change check confirms.
        Ui.Dialog().KeyPress(Key.Escape, RawInputModifiers.None, PhysicalKey.Escape, null);
        Ui.PumpUntil(() => host.Logged("User selected to not change main terminal"));

        host.Link.OnNext(false);
        Ui.Dialog();
        // A second loss while a dialog is already up must not stack another window. Pump lets the
        // workers run for 300 ms, long enough for a window to appear if one were opened.
        host.Link.OnNext(false);
        Ui.Pump();
        Assert.Single(Ui.Open);
        // A reconnect closes the open dialog without any answer, and the closing is logged.
        host.Link.OnNext(true);
        Ui.PumpUntil(() => Ui.Open.Count == 0 && host.Logged("Dialog was closed"));
        Assert.Single(host.Changes);
        Ui.Dispose(plugin);
    }

    [AvaloniaFact]
    public void NoStandbyOrSuggestionOff_ShowsOnlyClose()
    {
        // Two cases share one body. The first has no settings file and no standby, so the text
        // adds that no standby is configured. The second has a file that turns the suggestion off
        // while a standby exists, so only the lost-link sentence remains. Both give a single Close
        // button.
        foreach (var (settings, hasStandby, content) in new[]
                 {
                     ((string?)null, false, MainLost + Environment.NewLine + "Резервная касса не настроена."),
                     ("""{ "SuggestSwitchMainTerminal": false }""", true, MainLost),
                 })
        {
            // SettingsFile replaces the settings file beside the plug-in assembly and restores it
            // on dispose. A null argument deletes the file, so the defaults apply.
            using var file = new SettingsFile(settings);
            var host = Host.Set(h => h.HasStandby = hasStandby);
            var plugin = new MainTerminalSwitchPlugin();

            host.Link.OnNext(false);
            var dialog = Ui.Dialog();
            Assert.Equal((content, MessageBoxButtons.OK, "Закрыть"), (dialog.ViewModel.Content, dialog.ViewModel.MessageBoxButtons, dialog.ButtonLeft.Content));
            Assert.False(dialog.ButtonMiddle.IsVisible || dialog.ButtonRight.IsVisible);
            Ui.Click(dialog.ButtonLeft);
            Ui.PumpUntil(() => Ui.Open.Count == 0);
            // Closing an informational dialog must never call the host's switch.
            Assert.Empty(host.Changes);
            Ui.Dispose(plugin);
        }
    }

    [AvaloniaFact]
    public void OnTheMainTerminal_ALostLinkShowsNoDialog()
    {
        var host = Host.Set(h => h.IsMain = true);
        var plugin = new MainTerminalSwitchPlugin();

        host.Link.OnNext(false);
        // The plug-in logs that the host is main instead of asking. Pump then waits in case a
        // dialog opens late.
        Ui.PumpUntil(() => host.Logged("Host terminal is main"));
        Ui.Pump();
        Assert.Empty(Ui.Open);
        Ui.Dispose(plugin);
    }

    [AvaloniaFact]
    public void Dispose_ClosesTheOpenDialog_AndEndsTheSubscription()
    {
        var host = Host.Set();
        var plugin = new MainTerminalSwitchPlugin();

        host.Link.OnNext(false);
        Ui.Dialog();
        // Disposing while the dialog is open must close it, log the closing and unsubscribe from
        // the link stream.
        Ui.Dispose(plugin);

        Assert.Empty(Ui.Open);
        Assert.True(host.Logged("Dialog was closed"));
        Assert.False(host.Link.HasObservers);

        // The link lost just before Dispose while the UI thread is busy for a while: a dialog about to
        // open never opens or is closed, nothing throws on the UI thread and Dispose returns.
        for (var hold = 0; hold <= 100; hold += 25)
        {
            // hold takes the values 0, 25, 50, 75 and 100 ms. Ui.Dispose keeps the UI thread idle
            // that long after starting the worker, so the queued dialog job and the Dispose call
            // meet in different orders.
            var lost = Host.Set();
            Ui.Dispose(new MainTerminalSwitchPlugin(), () =>
            {
                lost.Link.OnNext(false);
                // SpinUntil gives up silently after 5 s, so the iteration goes on to Dispose even
                // if this line never appears.
                SpinWait.SpinUntil(() => lost.Logged("No process names specified"), 5000);
            }, hold);
            // Pump(50) runs any jobs still queued, and none of them may leave a window open.
            Ui.Pump(50);
            Assert.Empty(Ui.Open);
        }
    }
}

public class ServiceTests
{
    /// <summary>
    /// ShowMessageBox waits for the UI thread, so it starts on a worker. answer inspects the window
    /// and returns the action that replies, and that action runs after the inspection. The result
    /// is read once the task completes.
    /// </summary>
    static DialogResult? Answer(ViewerService viewer, Func<Views.MessageBoxWindow, Action> answer,
        MessageBoxButtons buttons, string? left = null, CancellationToken token = default)
    {
        var shown = Task.Run(() => viewer.ShowMessageBox(0, "Заголовок", "Текст", buttons, token, left));
        answer(Ui.Dialog())();
        Ui.PumpUntil(() => shown.IsCompleted);
        return shown.Result;
    }

    [AvaloniaFact]
    public void MessageBox_FollowsTheButtons_AndACustomTextWins()
    {
        using var viewer = new ViewerService(new ServiceCollection().AddTransient<MessageBoxViewModel>().BuildServiceProvider());

        Assert.Equal(DialogResult.Retry, Answer(viewer, w =>
        {
            Assert.Equal(("Заголовок", "Текст"), (w.Title, w.ViewModel.Content));
            // AbortRetryIgnore places Abort, Retry and Ignore from left to right. Only the right
            // button is the Cancel button, so Escape would give Ignore.
            Assert.Equal(new object[] { "Прекратить", "Повторить", "Игнорировать" }, new[] { w.ButtonLeft.Content!, w.ButtonMiddle.Content!, w.ButtonRight.Content! });
            Assert.True(w.ButtonRight.IsVisible && w.ButtonRight.IsCancel && !w.ButtonMiddle.IsCancel);
            return () => Ui.Click(w.ButtonMiddle);
        }, MessageBoxButtons.AbortRetryIgnore));

        Assert.Equal(DialogResult.Yes, Answer(viewer, w =>
        {
            // The custom left text replaces the Yes label, and YesNo leaves the right button
            // hidden.
            Assert.Equal(("Переключить", "Нет", false), (w.ButtonLeft.Content, w.ButtonMiddle.Content, w.ButtonRight.IsVisible));
            return () => Ui.Click(w.ButtonLeft);
        }, MessageBoxButtons.YesNo, "Переключить"));

        using var cancel = new CancellationTokenSource();
        // cancel.Cancel is passed as a method group, so the token is cancelled after the dialog
        // opens. ShowMessageBox then returns null instead of a result.
        Assert.Null(Answer(viewer, _ => cancel.Cancel, MessageBoxButtons.OKCancel, token: cancel.Token));
    }

    [Fact]
    public void Configuration_IsReadFromTheFile_OrKeepsItsDefaults()
    {
        var host = Host.Set();
        // Load disposes its SettingsFile before returning, so the service must read the file
        // during construction.
        IConfigurationService Load(string? content)
        {
            using var _ = new SettingsFile(content);
            return new ConfigurationService(host);
        }

        var configuration = Load("""{ "SuggestSwitchMainTerminal": false, "ProcessNames": [ "front" ] }""");
        Assert.False(configuration.SuggestSwitchMainTerminal);
        Assert.Equal(new[] { "front" }, configuration.ProcessNames);

        // A missing file and JSON that is an array rather than an object both keep the defaults:
        // the suggestion stays on and there are no process names.
        foreach (var content in new[] { null, "[ 1, 2 ]" })
        {
            configuration = Load(content);
            Assert.True(configuration.SuggestSwitchMainTerminal);
            Assert.Empty(configuration.ProcessNames);
        }

        // Each of the two fallbacks logs one warning, and the valid file logs none.
        Assert.Equal(2, host.Lines.Count(l => l.StartsWith("WARN Configuration") && l.Contains("defaults are used")));
    }
}
