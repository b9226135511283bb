using System;
using System.IO;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using Avalonia.Controls.Win.WebView2.Interop;
using Avalonia.Media;
using Avalonia.Platform;
using Windows.Win32.Foundation;

namespace Avalonia.Controls.Win.WebView2
{
    /// <summary>
    /// Common part of the WebView2 adapters: every adapter call goes to the controller's core web
    /// view, and WebViewCallbacks raises this adapter's events from WebView2's.
    /// </summary>
    [SupportedOSPlatform("windows6.1")]
    internal abstract class WebView2BaseAdapter : IWebViewAdapterWithProcessTermination, IWebViewWithPrint
    {
        private readonly ICoreWebView2Controller? _controller;
        private ICoreWebView2? _coreWebView;
        private WebViewCallbacks? _callbacks;
        private string? _defaultUserAgent;

        protected WebView2BaseAdapter()
        {
        }

        protected WebView2BaseAdapter(ICoreWebView2Controller controller)
        {
            _controller = controller;
        }

        public abstract nint Handle { get; }

        public abstract string HandleDescriptor { get; }

        private ICoreWebView2 CoreWebView => _coreWebView ?? throw new InvalidOperationException("The WebView2 adapter is not initialized.");

        public event EventHandler<WebViewNavigationCompletedEventArgs>? NavigationCompleted;
        public event EventHandler<WebViewNavigationStartingEventArgs>? NavigationStarted;
        public event EventHandler<WebViewNewWindowRequestedEventArgs>? NewWindowRequested;
        public event EventHandler<WebMessageReceivedEventArgs>? WebMessageReceived;
        public event EventHandler<WebResourceRequestedEventArgs>? WebResourceRequested;
        public event EventHandler<WebViewProcessTerminatedEventArgs>? ProcessTerminated;
        public event EventHandler? GotFocus;
        public event EventHandler<IWebViewAdapterWithFocus.LostFocusDirection>? LostFocus;

        internal EventHandler<WebViewNavigationStartingEventArgs>? GetNavigationStarted() => NavigationStarted;
        internal EventHandler<WebViewNavigationCompletedEventArgs>? GetNavigationCompleted() => NavigationCompleted;
        internal EventHandler<WebMessageReceivedEventArgs>? GetWebMessageReceived() => WebMessageReceived;
        internal EventHandler<WebViewNewWindowRequestedEventArgs>? GetNewWindowRequested() => NewWindowRequested;
        internal EventHandler<WebResourceRequestedEventArgs>? GetWebResourceRequested() => WebResourceRequested;
        internal EventHandler<IWebViewAdapterWithFocus.LostFocusDirection>? GetLostFocus() => LostFocus;
        internal EventHandler? GetGotFocus() => GotFocus;
        internal EventHandler<WebViewProcessTerminatedEventArgs>? GetProcessTerminated() => ProcessTerminated;

        /// <summary>
        /// Takes the core web view from the controller and subscribes the callbacks to its events.
        /// </summary>
        internal Task InitializeAsync(WebViewEnvironmentRequestedEventArgs environmentArgs)
        {
            var controller = _controller ?? throw new InvalidOperationException("The WebView2 adapter has no controller.");
            var coreWebView = controller.GetCoreWebView2();
            _callbacks = new WebViewCallbacks(new WeakReference<WebView2BaseAdapter>(this));
            coreWebView.add_NavigationStarting(_callbacks, out _);
            coreWebView.add_NavigationCompleted(_callbacks, out _);
            coreWebView.add_WebMessageReceived(_callbacks, out _);
            coreWebView.add_NewWindowRequested(_callbacks, out _);
            coreWebView.add_WebResourceRequested(_callbacks, out _);
            coreWebView.add_ProcessFailed(_callbacks, out _);
            controller.add_MoveFocusRequested(_callbacks, out _);
            controller.add_GotFocus(_callbacks, out _);
            _defaultUserAgent = (coreWebView.GetSettings() as ICoreWebView2Settings2)?.GetUserAgent();
            _coreWebView = coreWebView;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Closes the controller after a failed initialization without hiding the original error.
        /// </summary>
        internal void DisposeAfterFailure()
        {
            try
            {
                Dispose();
            }
            catch (Exception)
            {
            }
        }

        public virtual void SetParent(IPlatformHandle parent)
        {
        }

        public bool CanGoBack => CoreWebView.CanGoBack() == (int)Win32Bool.True;

        public bool CanGoForward => CoreWebView.CanGoForward() == (int)Win32Bool.True;

        public Uri? Source
        {
            get => Uri.TryCreate(CoreWebView.GetSource(), UriKind.Absolute, out var uri) ? uri : null;
            set
            {
                if (value is not null)
                    Navigate(value);
            }
        }

        public Color DefaultBackground
        {
            set => (_controller as ICoreWebView2Controller2)?.SetDefaultBackgroundColor(
                new COREWEBVIEW2_COLOR { A = value.A, R = value.R, G = value.G, B = value.B });
        }

        public string? UserAgent
        {
            get => (CoreWebView.GetSettings() as ICoreWebView2Settings2)?.GetUserAgent();
            set => (CoreWebView.GetSettings() as ICoreWebView2Settings2)?.SetUserAgent(value ?? _defaultUserAgent ?? "");
        }

        public bool GoBack()
        {
            if (!CanGoBack)
                return false;
            CoreWebView.GoBack();
            return true;
        }

        public bool GoForward()
        {
            if (!CanGoForward)
                return false;
            CoreWebView.GoForward();
            return true;
        }

        public Task<string> InvokeScript(string script)
        {
            var handler = new WebView2ExecuteScriptCompletedHandler();
            CoreWebView.ExecuteScript(script, handler);
            return handler.Result.Task;
        }

        public void Navigate(Uri url) => CoreWebView.Navigate(url.AbsoluteUri);

        /// <summary>
        /// WebView2 loads the string as about:blank content; it takes no base URI.
        /// </summary>
        public void NavigateToString(string text, Uri baseUri) => CoreWebView.NavigateToString(text);

        public bool Refresh()
        {
            CoreWebView.Reload();
            return true;
        }

        public bool Stop()
        {
            CoreWebView.Stop();
            return true;
        }

        public void SizeChanged(PixelSize containerSize) =>
            _controller?.SetBounds(new RECT { right = containerSize.Width, bottom = containerSize.Height });

        public bool ShowPrintUI()
        {
            if (CoreWebView is not ICoreWebView2_16 webView16)
                return false;
            webView16.ShowPrintUI(0);
            return true;
        }

        public async Task<Stream> PrintToPdfStreamAsync()
        {
            var webView16 = CoreWebView as ICoreWebView2_16
                ?? throw new NotSupportedException("This WebView2 runtime cannot print to a PDF stream.");
            var handler = new WebView2PrintToPdfStreamCompletedHandler();
            webView16.PrintToPdfStream(null!, handler);
            return await handler.Result.Task ?? Stream.Null;
        }

        public virtual void Dispose()
        {
            _coreWebView = null;
            _callbacks = null;
            _controller?.Close();
        }
    }
}
