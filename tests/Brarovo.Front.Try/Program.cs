// Tries a plug-in from where the host's licence check ends (it refuses every module, see stubs/Brarovo.Front.Host):
// like a test, it sets PluginContext and creates the plug-in class itself. Commands on stdin: lost, back, quit.
using System.Reactive.Subjects;
using System.Reflection;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Data.Security;

// The first argument chooses the plug-in assembly. Anything other than MainTerminalSwitchPlugin,
// including no argument at all, loads the UI notification plug-in.
var assemblyName = args.FirstOrDefault() == "MainTerminalSwitchPlugin"
    ? "Brarovo.Front.Api.MainTerminalSwitchPlugin"
    : "Brarovo.Front.Api.UINotificationPlugin";
// nostandby anywhere in the arguments leaves the group without standby terminals.
var standby = args.Contains("nostandby") ? Array.Empty<Terminal>() : new[] { new Terminal { Name = "Касса 2", Address = "localhost:8102" } };
var operations = new TryOperations(new TerminalsGroup { MainTerminal = new Terminal { Name = "Касса 1", Address = "localhost:8101" }, StandbyTerminals = standby });
var link = new Subject<bool>();

// PluginContext is filled before the plug-in is created, because the plug-in takes these services
// from it during construction.
PluginContext.Log = new TryLog();
PluginContext.Notifications = new TryNotifications(link);
PluginContext.Operations = operations;

// Single throws unless exactly one type in the assembly is assignable to IFrontPlugin.
var pluginType = Assembly.Load(assemblyName).GetTypes().Single(t => typeof(IFrontPlugin).IsAssignableFrom(t));
// nonPublic: true also allows a non-public parameterless constructor. The instance is then used
// only as IDisposable.
var plugin = (IDisposable)Activator.CreateInstance(pluginType, nonPublic: true)!;
Console.WriteLine($"{pluginType.Name} created; commands: lost, back, quit");

string? line;
// Reads until end of input or quit. Lines other than lost and back are ignored.
while ((line = Console.ReadLine()) is not null && line != "quit")
{
    if (line is "lost" or "back")
    {
        // Connected is updated before the event is raised, so a plug-in that calls
        // IsConnectedToMainTerminal while handling it sees the same value.
        operations.Connected = line == "back";
        link.OnNext(operations.Connected);
    }
}

plugin.Dispose();
Console.WriteLine("plug-in disposed");

class TryLog : ILog
{
    public void Info(string message) => Console.WriteLine("INFO  " + message);
    public void Warn(string message) => Console.WriteLine("WARN  " + message);
    public void Error(string message) => Console.WriteLine("ERROR " + message);
    public void Error(string message, Exception exception) => Console.WriteLine($"ERROR {message} {exception.GetType().Name}: {exception.Message}");
}

/// <summary>
/// The positional property implements the service's ConnectionToMainTerminalChanged stream.
/// </summary>
record TryNotifications(IObservable<bool> ConnectionToMainTerminalChanged) : INotificationService;

class TryOperations(TerminalsGroup group) : IOperationService
{
    public bool Connected { get; set; } = true;
    /// <summary>
    /// Always a non-main terminal, so the plug-in reacts to every loss.
    /// </summary>
    public HostTerminalSettings GetHostTerminalSettings() => new() { IsMainTerminal = false };
    public bool IsConnectedToMainTerminal() => Connected;
    public TerminalsGroup GetHostTerminalsGroup() => group;
    public Credentials GetDefaultCredentials() => new();
    /// <summary>
    /// Only prints the request. The group stays as it was.
    /// </summary>
    public void ChangeGroupMainTerminal(Terminal terminal, Credentials credentials) =>
        Console.WriteLine($"HOST  ChangeGroupMainTerminal({terminal.Name} ({terminal.Address}))");
}
