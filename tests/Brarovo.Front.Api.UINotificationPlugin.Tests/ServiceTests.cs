/*
 * Tests the UI notification plug-in's services one at a time: the viewer that shows message boxes,
 * the navigation service that finds the window to show dialogs over, and the service that loads
 * settings. ShowMessageBox blocks its caller until the UI thread answers, so each call starts on a
 * worker via Task.Run. Meanwhile the test thread pumps the dispatcher through Ui and clicks the
 * window that opens. The navigation and configuration tests need no window and check what they log
 * to the Host double.
 */
using System.Diagnostics;
using Avalonia.Headless.XUnit;
using Brarovo.Front.Api.UINotificationPlugin.Configuration;
using Brarovo.Front.Api.UINotificationPlugin.Services;
using Brarovo.Front.Api.UINotificationPlugin.UI;
using Brarovo.Front.Api.UINotificationPlugin.ViewModels;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Microsoft.Extensions.DependencyInjection;

namespace Brarovo.Front.Api.UINotificationPlugin.Tests;

public class ServiceTests
{
    /// <summary>
    /// answer checks the opened window and returns the action that replies. The MessageBoxResult is
    /// read once the worker finishes.
    /// </summary>
    static MessageBoxResult Answer(ViewerService viewer, Func<Views.MessageBoxWindow, Action> answer,
        MessageBoxButtonsMode mode, IEnumerable<CustomButton>? buttons = null, string? middle = null, CancellationToken token = default)
    {
        var shown = Task.Run(() => viewer.ShowMessageBox(0, "Заголовок", "Текст", mode, token, buttons, null, middle));
        answer(Ui.Dialog())();
        Ui.PumpUntil(() => shown.IsCompleted);
        return shown.Result;
    }

    [AvaloniaFact]
    public void MessageBox_FollowsTheMode_AndReturnsThePressedButton()
    {
        var viewer = new ViewerService(new ServiceCollection().AddTransient<MessageBoxViewModel>().BuildServiceProvider());

        var result = Answer(viewer, w =>
        {
            Assert.Equal(("Заголовок", "Текст"), (w.Title, w.ViewModel.Content));
            // YesNoCancel with a middle text shows Да, the custom Позже and Отмена. Only the right
            // button is bound to Escape.
            Assert.Equal(new object[] { "Да", "Позже", "Отмена" }, new[] { w.ButtonLeft.Content!, w.ButtonMiddle.Content!, w.ButtonRight.Content! });
            Assert.True(w.ButtonRight.IsVisible && w.ButtonRight.IsCancel && !w.ButtonMiddle.IsCancel);
            return () => Ui.Click(w.ButtonRight);
        }, MessageBoxButtonsMode.YesNoCancel, middle: "Позже");
        Assert.Equal(DialogResult.Cancel, result.DialogResult);

        var second = new CustomButton { Id = Guid.NewGuid(), Content = "Второй" };
        result = Answer(viewer, w =>
        {
            // In Custom mode the fixed left button is hidden. Custom buttons are found by content
            // among the window's visual descendants.
            Assert.False(w.ButtonLeft.IsEffectivelyVisible);
            var button = w.GetVisualDescendants().OfType<Avalonia.Controls.Button>().Single(b => Equals(b.Content, "Второй"));
            return () => Ui.Click(button);
        }, MessageBoxButtonsMode.Custom, [new CustomButton { Id = Guid.NewGuid(), Content = "Первый" }, second]);
        // The result carries the very CustomButton instance that was clicked, together with
        // DialogResult.Custom.
        Assert.Equal((DialogResult.Custom, second), (result.DialogResult, result.PressedButton));

        using var cancel = new CancellationTokenSource();
        result = Answer(viewer, _ => cancel.Cancel, MessageBoxButtonsMode.OK, token: cancel.Token);
        // Cancelling the token ends the box with DialogResult.None, not with an exception.
        Assert.Equal(DialogResult.None, result.DialogResult);
    }

    [AvaloniaFact]
    public void CustomButton_AnswersOnlyItsOwnDialog()
    {
        var viewer = new ViewerService(new ServiceCollection().AddTransient<MessageBoxViewModel>().BuildServiceProvider());
        var first = Task.Run(() => viewer.ShowMessageBox(0, "Первый", "Текст", MessageBoxButtonsMode.YesNo, default));
        var firstWindow = Ui.Dialog();
        var own = new CustomButton { Id = Guid.NewGuid(), Content = "Свой" };
        // A second box opens on the same viewer while the first is still waiting.
        var second = Task.Run(() => viewer.ShowMessageBox(0, "Второй", "Текст", MessageBoxButtonsMode.Custom, default, [own]));
        Ui.PumpUntil(() => Ui.Open.Count == 2);
        // An extra RunJobs, as Ui.Dialog does after a window opens, before the second window's
        // buttons are searched.
        Dispatcher.UIThread.RunJobs();

        Ui.Click(Ui.Open[^1].GetVisualDescendants().OfType<Avalonia.Controls.Button>().Single(b => Equals(b.Content, "Свой")));
        Ui.PumpUntil(() => second.IsCompleted);
        Assert.Equal((DialogResult.Custom, own), (second.Result.DialogResult, second.Result.PressedButton));
        Ui.Pump();
        // Answering the second box must leave the first waiting. The first completes only when its
        // own left button is clicked.
        Assert.False(first.IsCompleted);

        Ui.Click(firstWindow.ButtonLeft);
        Ui.PumpUntil(() => first.IsCompleted);
        Assert.Equal(DialogResult.Yes, first.Result.DialogResult);
    }

    /// <summary>
    /// An IConfigurationService whose model holds only the given process names. The params form
    /// lets a test pass null, one name or several.
    /// </summary>
    sealed class Settings(params string[]? processNames) : IConfigurationService
    {
        public ConfigurationModel Model { get; } = new() { ProcessNames = processNames };
    }

    [Fact]
    public void ParentWindow_IsLookedUpByTheConfiguredProcessNames()
    {
        var host = Host.Set();
        var current = Process.GetCurrentProcess().ProcessName;

        Assert.Equal(0, new UINavigationService(host, new Settings(null)).GetParentWindowHandle());
        Assert.Equal(0, new UINavigationService(host, new Settings("no-such-process")).GetParentWindowHandle());
        // Three lookups: no names, a name with no matching process, and the current process name
        // in upper case. The third is still found, so the match ignores case.
        Assert.Equal(0, new UINavigationService(host, new Settings("no-such-process", current.ToUpperInvariant())).GetParentWindowHandle());

        // Even the found process yields handle 0. The last line shows the native lookup failing
        // with DllNotFoundException, logged with an empty message, which is where the double space
        // comes from.
        Assert.Equal(new[]
        {
            "INFO No process names specified in config",
            "INFO Can't find specified process. Candidates are: no-such-process",
            $"INFO The process on top of which the window will be shown: \"{current}\"",
            "ERROR  DllNotFoundException",
        }, host.Lines);
    }

    [Fact]
    public void Configuration_IsReadFromTheFile_OrKeepsItsDefaults()
    {
        var host = Host.Set();
        // Load restores the settings file before returning, so RunAsync must have read it by the
        // time Wait returns.
        ConfigurationModel Load(string? content)
        {
            using var _ = new SettingsFile(content);
            var service = new ConfigurationService(host);
            service.RunAsync().Wait();
            return service.Model;
        }

        var model = Load("""{ "SuggestSwitchMainTerminal": false, "ProcessNames": [ "front", "pos" ] }""");
        Assert.False(model.SuggestSwitchMainTerminal);
        Assert.Equal(new[] { "front", "pos" }, model.ProcessNames);

        // A missing file and malformed JSON both fall back to the defaults: the suggestion stays
        // on and ProcessNames is an empty array, not null.
        foreach (var content in new[] { null, "{ broken" })
        {
            model = Load(content);
            Assert.Equal((true, 0), (model.SuggestSwitchMainTerminal, model.ProcessNames!.Length));
        }

        // Each fallback logs one warning, and the valid file logs none.
        Assert.Equal(2, host.Lines.Count(l => l.StartsWith("WARN Configuration") && l.Contains("defaults are used")));
    }
}
