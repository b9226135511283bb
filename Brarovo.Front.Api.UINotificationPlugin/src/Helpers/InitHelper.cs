using System.Threading;

namespace Brarovo.Front.Api.UINotificationPlugin.Helpers
{
    internal static class InitHelper
    {
        /// <summary>
        /// Set by App once the framework is up; windows are created only after it.
        /// </summary>
        public static readonly ManualResetEvent AvaloniaAppWaitHandle = new ManualResetEvent(false);
    }
}
