namespace Brarovo.Front.Api.UINotificationPlugin.InterPlugin
{
    /// <summary>
    /// The plug-in's service for other plug-ins; it offers them nothing yet.
    /// </summary>
    internal interface IInterPluginInteractionService
    {
    }
}
