using System.Threading;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.Helpers;

internal static class InitHelper
{
    /// <summary>
    /// Set by App once the framework is up; windows are created only after it.
    /// </summary>
    public static readonly ManualResetEvent AvaloniaAppWaitHandle = new(false);

    /// <summary>
    /// Set by Startup once the notifications handler has its services; events wait for it on a worker.
    /// </summary>
    public static readonly ManualResetEvent NotificationsHandlerWaitHandle = new(false);
}
