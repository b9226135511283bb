/*
 * Hosts a WebView2 controller inside a native child window. CreateBuilder first awaits the shared
 * environment, then returns a builder callback that creates the child window, makes the parent
 * window transparent and starts CreateAdapterAsync without waiting for it. CreateAdapterAsync asks
 * the environment for a controller through a completion handler, awaits that handler's task, wraps
 * the controller in an adapter and runs its initialization. If initialization throws, the adapter
 * is disposed and the error is rethrown. The adapter reports the child window's handle and
 * descriptor and can move that window under another HWND parent.
 */
using System;
using System.Runtime.InteropServices.Marshalling;
using System.Threading.Tasks;
using Avalonia.Platform;
using Avalonia.Controls.Win.Interop;
using Avalonia.Controls.Win.WebView2.Interop;
using System.Runtime.Versioning;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace Avalonia.Controls.Win.WebView2
{
    [SupportedOSPlatform("windows6.1")]
    internal partial class WebView2HwndAdapter : WebView2BaseAdapter
    {
        /// <summary>
        /// The handle and its descriptor are copied once here, so later changes to the passed
        /// IPlatformHandle object are not seen.
        /// </summary>
        public WebView2HwndAdapter(IPlatformHandle handle, ICoreWebView2Controller controller)
            : base(controller)
        {
            Handle = handle.Handle;
            HandleDescriptor = handle.HandleDescriptor;
        }

        public override nint Handle { get; }

        public override string HandleDescriptor { get; }
        
        public override void SetParent(IPlatformHandle parent)
        {
            // Only HWND parents are accepted, because the reparenting below is a Win32 call that
            // takes two window handles.
            if (parent.HandleDescriptor != "HWND")
            {
                throw new InvalidOperationException("IPlatformHandle.HandleDescriptor must be HWND");
            }

            PInvoke.SetParent(new HWND(Handle), new HWND(parent.Handle));
        }

        public static async Task<WebViewAdapter.NativeWebViewAdapterBuilder> CreateBuilder(
            WindowsWebView2EnvironmentRequestedEventArgs environmentArgs)
        {
            var env = await CoreWebView2Environment.CreateAsync(environmentArgs);
            // The environment is created once per builder, and each window built through it reuses
            // that environment.
            return new WebViewAdapter.NativeWebViewAdapterBuilder((parent, createChild) =>
            {
                var thisHandle = createChild(parent);
                WindowsUtility.MakeHwndTransparent(parent.Handle);
                // The returned wrapper holds the child handle at once and the still-running
                // adapter task, so the native window can be placed before WebView2 finishes
                // starting up.
                var completionTask = CreateAdapterAsync(thisHandle, env, environmentArgs);
                return new WebViewAdapter.AdapterWrapper(thisHandle, completionTask);
            });
        }

        internal static async Task<IWebViewAdapter> CreateAdapterAsync(IPlatformHandle thisHandle, ICoreWebView2Environment env,
            WindowsWebView2EnvironmentRequestedEventArgs environmentArgs)
        {
            var handler = new WebView2ControllerHandler();
            // Controller options are needed only for private mode or a named profile. If the
            // runtime's environment does not implement ICoreWebView2Environment10, the cast gives
            // null and the plain call below runs without those options.
            var env10 = environmentArgs.IsInPrivateModeEnabled ||
                        !string.IsNullOrEmpty(environmentArgs.ProfileName)
                ? env as ICoreWebView2Environment10
                : null;
            if (env10 is not null)
            {
                var windowsEnvironmentOptions = env10.CreateCoreWebView2ControllerOptions();
                windowsEnvironmentOptions.SetIsInPrivateModeEnabled(environmentArgs.IsInPrivateModeEnabled);
                // When ProfileName is null, SetProfileName is skipped and only the private-mode
                // flag is applied.
                if (environmentArgs.ProfileName is not null)
                    windowsEnvironmentOptions.SetProfileName(environmentArgs.ProfileName);
                env10.CreateCoreWebView2ControllerWithOptions(thisHandle.Handle, windowsEnvironmentOptions, handler);
            }
            else
                env.CreateCoreWebView2Controller(thisHandle.Handle, handler);

            // The handler's TaskCompletionSource completes when WebView2 calls back with the
            // controller, or faults if creation fails.
            var controller = await handler.Result.Task;
            var adapter = new WebView2HwndAdapter(thisHandle, controller);
            try
            {
                await adapter.InitializeAsync(environmentArgs);
            }
            catch
            {
                // Releases the half-initialized adapter before the bare throw rethrows the
                // original exception with its stack.
                adapter.DisposeAfterFailure();
                throw;
            }

            return adapter;
        }


        [GeneratedComClass]
        private partial class WebView2ControllerHandler : GenericCompletedHandler<ICoreWebView2Controller>,
            ICoreWebView2CreateCoreWebView2ControllerCompletedHandler
        {
        }
    }
}
