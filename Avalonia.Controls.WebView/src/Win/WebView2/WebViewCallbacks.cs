/*
 * A single COM-visible object receives the WebView2 and controller events and turns each native
 * event args into the adapter's managed event args. It forwards them to whatever handler the
 * adapter exposes at the moment of the call. The adapter is held only weakly, so these native
 * subscriptions do not keep it alive. Once the adapter is collected, every callback does nothing.
 * Each callback skips its work when no handler is attached. Cancel and handled flags that the
 * managed handler sets are written back to the native args after the handler returns.
 */
using System;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Avalonia.Controls.Utils;
using Avalonia.Controls.Win.WebView2.Interop;

namespace Avalonia.Controls.Win.WebView2
{
    [GeneratedComClass]
    [SupportedOSPlatform("windows6.1")]
    internal partial class WebViewCallbacks
        : ICoreWebView2NavigationStartingEventHandler,
            ICoreWebView2NavigationCompletedEventHandler,
            ICoreWebView2WebMessageReceivedEventHandler,
            ICoreWebView2NewWindowRequestedEventHandler,
            ICoreWebView2WebResourceRequestedEventHandler,
            ICoreWebView2MoveFocusRequestedEventHandler,
            ICoreWebView2FocusChangedEventHandler,
            ICoreWebView2CursorChangedEventHandler,
            ICoreWebView2ProcessFailedEventHandler
    {
        /// <summary>
        /// A weak reference, so the COM runtime's reference to this callback object does not keep
        /// the adapter from being collected.
        /// </summary>
        private readonly WeakReference<WebView2BaseAdapter> _weakAdapter;

        public WebViewCallbacks(WeakReference<WebView2BaseAdapter> weakAdapter)
        {
            _weakAdapter = weakAdapter;
        }

        // Navigation events

        public void Invoke(ICoreWebView2 sender, ICoreWebView2NavigationStartingEventArgs e)
        {
            // If the URL does not parse as an absolute URI, the event is not raised and navigation
            // goes on uncancelled.
            if (_weakAdapter.TryGetTarget(out var adapter))
            {
                var eventHandler = adapter.GetNavigationStarted();
                if (eventHandler is { } && Uri.TryCreate(e.GetUri(), UriKind.Absolute, out var uri))
                {
                    var args = new WebViewNavigationStartingEventArgs
                    {
                        Request = uri
                    };
                    eventHandler(adapter, args);
                    // The cancel flag is written only when set. Win32Bool.True is cast to the int
                    // that the COM signature takes.
                    if (args.Cancel) e.SetCancel((int)Win32Bool.True);
                }
            }
        }
        
        public void Invoke(ICoreWebView2 sender, ICoreWebView2ProcessFailedEventArgs e)
        {
            if (_weakAdapter.TryGetTarget(out var adapter))
            {
                var eventHandler = adapter.GetProcessTerminated();
                if (eventHandler is not null)
                {
                    var kind = e.GetProcessFailedKind();
                    // Only the browser-exited and render-exited kinds are reported. Any other
                    // failure kind returns without raising the event.
                    if (kind is COREWEBVIEW2_PROCESS_FAILED_KIND.COREWEBVIEW2_PROCESS_FAILED_KIND_BROWSER_PROCESS_EXITED
                        or COREWEBVIEW2_PROCESS_FAILED_KIND.COREWEBVIEW2_PROCESS_FAILED_KIND_RENDER_PROCESS_EXITED)
                    {
                        // The reason is a fixed string naming which process exited, for example
                        // "RenderProcessExited" for a renderer exit.
                        var reason = kind is COREWEBVIEW2_PROCESS_FAILED_KIND.COREWEBVIEW2_PROCESS_FAILED_KIND_BROWSER_PROCESS_EXITED
                            ? "BrowserProcessExited"
                            : "RenderProcessExited";
                        var args = new WebViewProcessTerminatedEventArgs
                        {
                            Reason = reason
                        };
                        eventHandler(adapter, args);
                    }
                }
            }
        }

        public void Invoke(ICoreWebView2 sender, ICoreWebView2NavigationCompletedEventArgs e)
        {
            if (_weakAdapter.TryGetTarget(out var adapter))
            {
                var eventHandler = adapter.GetNavigationCompleted();
                if(eventHandler is not null)
                {
                    // The URL is read from the view's current source rather than from the event
                    // args. Success is true only when the native flag equals Win32Bool.True.
                    eventHandler(adapter, new WebViewNavigationCompletedEventArgs
                    {
                        Request = new Uri(sender.GetSource()),
                        IsSuccess = e.GetIsSuccess() == (int)Win32Bool.True
                    });
                }
            }
        }

        // Web message received

        public void Invoke(ICoreWebView2 sender, ICoreWebView2WebMessageReceivedEventArgs e)
        {
            if (_weakAdapter.TryGetTarget(out var adapter))
            {
                var eventHandler = adapter.GetWebMessageReceived();
                if (eventHandler is not null)
                {
                    // A nonzero result from TryGetWebMessageAsString is taken as failure, for
                    // example when the message was not posted as a string, and the body falls back
                    // to the message's JSON text.
                    if (e.TryGetWebMessageAsString(out string? body) != 0)
                        body = e.WebMessageAsJson();
                    eventHandler(adapter, new WebMessageReceivedEventArgs
                    {
                        Body = body
                    });
                }
            }
        }

        // New window request

        public void Invoke(ICoreWebView2 sender, ICoreWebView2NewWindowRequestedEventArgs e)
        {
            if (_weakAdapter.TryGetTarget(out var adapter))
            {
                var eventHandler = adapter.GetNewWindowRequested();
                if (eventHandler is { } && Uri.TryCreate(e.GetUri(), UriKind.Absolute, out var uri))
                {
                    var args = new WebViewNewWindowRequestedEventArgs
                    {
                        Request = uri
                    };
                    eventHandler(adapter, args);
                    // As with cancel, only a true Handled value is passed back to WebView2.
                    if (args.Handled) e.SetHandled((int)Win32Bool.True);
                }
            }
        }

        // Web resource request

        public void Invoke(ICoreWebView2 sender, ICoreWebView2WebResourceRequestedEventArgs e)
        {
            if (_weakAdapter.TryGetTarget(out var adapter))
            {
                var eventHandler = adapter.GetWebResourceRequested();
                if (eventHandler is not null)
                {
                    var webViewRequest = e.GetRequest();
                    // Requests whose URI does not parse as absolute are skipped without raising
                    // the event.
                    if (Uri.TryCreate(webViewRequest.GetUri(), UriKind.Absolute, out var uri))
                    {
                        // The native headers are wrapped, not copied, and are disposed as soon as
                        // the handler returns. Handlers must therefore read them synchronously and
                        // not keep them.
                        var requestHeaders = new NativeHeadersCollection(new WebView2NativeHttpRequestHeaders(webViewRequest.GetHeaders()));
                        var webRequest = new WebViewWebResourceRequest()
                        {
                            Headers = requestHeaders,
                            Method = new System.Net.Http.HttpMethod(webViewRequest.GetMethod()),
                            Uri = uri
                        };
                        
                        var requestedEventArgs = new WebResourceRequestedEventArgs()
                        {
                            Request = webRequest    
                        };
                        eventHandler(adapter, requestedEventArgs);
                        requestHeaders.Dispose();
                    }
                }
            }
        }

        // Move focus request

        public void Invoke(ICoreWebView2Controller sender, ICoreWebView2MoveFocusRequestedEventArgs e)
        {
            if (_weakAdapter.TryGetTarget(out var adapter))
            {
                var eventHandler = adapter.GetLostFocus();
                if(eventHandler is not null)
                {
                    var reason = e.GetReason();
                    // Only Next and Previous reasons keep their direction. Any other reason
                    // reaches the adapter as Unknown.
                    eventHandler(adapter, reason switch
                    {
                        COREWEBVIEW2_MOVE_FOCUS_REASON.COREWEBVIEW2_MOVE_FOCUS_REASON_NEXT => 
                            IWebViewAdapterWithFocus.LostFocusDirection.Next,
                        COREWEBVIEW2_MOVE_FOCUS_REASON.COREWEBVIEW2_MOVE_FOCUS_REASON_PREVIOUS => 
                            IWebViewAdapterWithFocus.LostFocusDirection.Previous,
                        _ => IWebViewAdapterWithFocus.LostFocusDirection.Unknown
                    });
                }
            }
        }

        /// <summary>
        /// The args pointer is not read. Focus gain is reported only as an empty event.
        /// </summary>
        void ICoreWebView2FocusChangedEventHandler.Invoke(ICoreWebView2Controller sender, IntPtr args)
        {
            if(_weakAdapter.TryGetTarget(out var adapter))
            {
                var eventHandler = adapter.GetGotFocus();
                if (eventHandler is { })
                {
                    eventHandler(adapter, EventArgs.Empty);
                }
            }
        }
        
        /// <summary>
        /// Cursor changes come only from composition controllers. For any adapter that is not a
        /// WebView2CompAdapter, such as the HWND adapter, the event is ignored.
        /// </summary>
        [SupportedOSPlatform("windows10.0.17763.0")]
        void ICoreWebView2CursorChangedEventHandler.Invoke(ICoreWebView2CompositionController sender, IntPtr args)
        {    
            if(_weakAdapter.TryGetTarget(out var adapter))
            {
                if(adapter is WebView2CompAdapter comp)
                {
                    var eventHandler = comp.GetCursorChanged();
                    if (eventHandler is { })
                    {
                        eventHandler(adapter, EventArgs.Empty);
                    }
                }
            }
        }
    }
}
