using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using Avalonia.Controls.Win.WebView2.Interop;
using Avalonia.Platform;

namespace Avalonia.Controls.Win.WebView2
{
    /// <summary>
    /// Creates the WebView2 environment through WebView2Loader with the runtime's default browser
    /// and user data folders.
    /// </summary>
    [SupportedOSPlatform("windows6.1")]
    internal static partial class CoreWebView2Environment
    {
        [LibraryImport("WebView2Loader.dll", StringMarshalling = StringMarshalling.Utf16)]
        private static unsafe partial int CreateCoreWebView2EnvironmentWithOptions(
            string? browserExecutableFolder, string? userDataFolder, nint environmentOptions, void* handler);

        public static Task<ICoreWebView2Environment> CreateAsync(WindowsWebView2EnvironmentRequestedEventArgs environmentArgs)
        {
            var handler = new EnvironmentCompletedHandler();
            Start(handler);
            return handler.Result.Task;
        }

        private static unsafe void Start(EnvironmentCompletedHandler handler)
        {
            var nativeHandler = ComInterfaceMarshaller<ICoreWebView2CreateCoreWebView2EnvironmentCompletedHandler>.ConvertToUnmanaged(handler);
            try
            {
                Marshal.ThrowExceptionForHR(CreateCoreWebView2EnvironmentWithOptions(null, null, nint.Zero, nativeHandler));
            }
            finally
            {
                ComInterfaceMarshaller<ICoreWebView2CreateCoreWebView2EnvironmentCompletedHandler>.Free(nativeHandler);
            }
        }

        [GeneratedComClass]
        private partial class EnvironmentCompletedHandler : GenericCompletedHandler<ICoreWebView2Environment>,
            ICoreWebView2CreateCoreWebView2EnvironmentCompletedHandler
        {
        }
    }
}
