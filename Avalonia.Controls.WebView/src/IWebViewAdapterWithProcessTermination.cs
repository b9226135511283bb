using System;

namespace Avalonia.Controls;

/// <summary>
/// Platforms supporting this can notify when the WebView renderer process has been
/// Terminated or crashed. The supporting WebView platforms are CefNet and WPF.
/// </summary>
internal interface IWebViewAdapterWithProcessTermination : IWebViewAdapter
{
    /// <summary>
    /// Raised after the renderer process ends, whether it crashed or was terminated.
    /// </summary>
    event EventHandler<WebViewProcessTerminatedEventArgs>? ProcessTerminated;
}
