/*
 * Plugin entry point: construction first touches the shared notifications handler instance, then
 * builds and runs the service startup, which is held and disposed together with the plugin.
 */
using System;
using Brarovo.Front.Api.Attributes;
using Brarovo.Front.Api.MainTerminalSwitchPlugin.Services;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin;

[PluginLicenseModuleId(21053302)]
public class MainTerminalSwitchPlugin : IFrontPlugin, IDisposable
{
    /// <summary>
    /// Holds the running startup so Dispose can close its scope.
    /// </summary>
    private readonly IDisposable _startup;

    /// <summary>
    /// Plugin constructor
    /// </summary>
    public MainTerminalSwitchPlugin()
    {
        _ = NotificationsHandlerService.InstanceWithSubscription; // subscribe events from the very beginning

        var startup = new Startup();
        startup.Run();
        _startup = startup;
    }

    public void Dispose()
    {
        _startup.Dispose();
    }
}
