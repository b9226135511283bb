/*
 * Configures the headless test application and supplies Host, a fake that serves the plug-in's
 * log, notification and operation services through PluginContext. Host.Set builds a host, lets a
 * test adjust it, then installs it as all three services. Log lines and main-terminal changes are
 * recorded under locks. Link lets a test push connection states, and IsMain, Connected and
 * HasStandby decide what the queries return. Test parallelization is off because PluginContext is
 * shared by all tests.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Threading;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Data.Security;
using Brarovo.Front.Api.MainTerminalSwitchPlugin;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.Views;

[assembly: AvaloniaTestApplication(typeof(Brarovo.Front.Api.MainTerminalSwitchPlugin.Tests.TestApp))]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.Tests;

public static class TestApp
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}

/// <summary>The host's part after its licence check: the services it hands the plug-in through PluginContext.</summary>
sealed class Host : ILog, INotificationService, IOperationService
{
    public readonly List<string> Lines = new();
    /// <summary>
    /// Tests push connection states through this subject, and subscribers see them through
    /// ConnectionToMainTerminalChanged.
    /// </summary>
    public SubjectBase<bool> Link = new Subject<bool>();
    public bool SubscribedBeforeStartup;
    public readonly List<(Terminal Terminal, Credentials Credentials)> Changes = new();
    public readonly Credentials Credentials = new();
    public readonly Terminal Main = new() { Name = "Касса 1", Address = "localhost:8101" };
    public readonly Terminal Standby = new() { Name = "Касса 2", Address = "localhost:8102" };
    public bool IsMain, Connected = true, HasStandby = true;

    /// <summary>
    /// The setup runs first; the host then replaces whatever an earlier test installed in
    /// PluginContext.
    /// </summary>
    public static Host Set(Action<Host>? setup = null)
    {
        var host = new Host();
        setup?.Invoke(host);
        PluginContext.Log = host;
        PluginContext.Notifications = host;
        PluginContext.Operations = host;
        return host;
    }

    /// <summary>
    /// Matches any recorded line containing the text, level prefix included.
    /// </summary>
    public bool Logged(string text) { lock (Lines) return Lines.Any(l => l.Contains(text)); }
    public void Info(string message) { lock (Lines) Lines.Add("INFO " + message); }
    public void Warn(string message) { lock (Lines) Lines.Add("WARN " + message); }
    public void Error(string message) { lock (Lines) Lines.Add("ERROR " + message); }
    /// <summary>
    /// Only the exception's type name is recorded, not its message.
    /// </summary>
    public void Error(string message, Exception exception) { lock (Lines) Lines.Add($"ERROR {message} {exception.GetType().Name}"); }
    /// <summary>
    /// Defer runs the stack check at each subscription, not when the property is read. Any frame
    /// whose declaring type's full name starts with Startup's, nested types included, makes the
    /// flag false.
    /// </summary>
    public IObservable<bool> ConnectionToMainTerminalChanged => Observable.Defer(() =>
    {
        // Neither Startup nor its handler factory may be on the stack: the plug-in subscribes before them.
        SubscribedBeforeStartup = !new System.Diagnostics.StackTrace().GetFrames()
            .Any(f => f.GetMethod()?.DeclaringType?.FullName?.StartsWith(typeof(Startup).FullName!) == true);
        return Link;
    });
    public HostTerminalSettings GetHostTerminalSettings() => new() { IsMainTerminal = IsMain };
    public bool IsConnectedToMainTerminal() => Connected;
    /// <summary>
    /// Without standbys the list is empty; otherwise it holds two standby terminals.
    /// </summary>
    public TerminalsGroup GetHostTerminalsGroup() => new() { MainTerminal = Main, StandbyTerminals = HasStandby ? [Standby, new() { Name = "Касса 3", Address = "localhost:8103" }] : [] };
    public Credentials GetDefaultCredentials() => Credentials;
    public void ChangeGroupMainTerminal(Terminal terminal, Credentials credentials) { lock (Changes) Changes.Add((terminal, credentials)); }
}
