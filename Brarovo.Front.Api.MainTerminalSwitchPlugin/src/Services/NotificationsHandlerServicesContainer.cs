using System;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.Services;

/// <summary>
/// The services the notifications handler gets once Startup has built them.
/// </summary>
internal class NotificationsHandlerServicesContainer
{
    public NotificationsHandlerServicesContainer(
        ILog log,
        IOperationService operationService,
        Lazy<IConfigurationService> configurationService,
        IViewerService viewerService)
    {
        Log = log;
        OperationService = operationService;
        ConfigurationService = configurationService;
        ViewerService = viewerService;
    }

    public ILog Log { get; }

    public IOperationService OperationService { get; }

    public Lazy<IConfigurationService> ConfigurationService { get; }

    public IViewerService ViewerService { get; }
}
