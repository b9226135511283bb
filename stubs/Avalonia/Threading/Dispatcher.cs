// Stand-in for the framework's Dispatcher: there is no dispatcher loop here, so every thread counts as the UI thread.
namespace Avalonia.Threading
{
    public sealed class Dispatcher
    {
        public static Dispatcher UIThread { get; } = new();

        public void VerifyAccess()
        {
        }
    }
}
