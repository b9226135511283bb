namespace Brarovo.Front.Api.UINotificationPlugin.Services
{
    /// <summary>
    /// Offers to make a standby terminal the main one when the link to the main terminal is lost.
    /// </summary>
    internal interface IMainTerminalSwitchService
    {
    }
}
