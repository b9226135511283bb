namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.Services;

/// <summary>
/// Handles the host's notifications on the link to the main terminal.
/// </summary>
public interface INotificationsHandlerService
{
}
