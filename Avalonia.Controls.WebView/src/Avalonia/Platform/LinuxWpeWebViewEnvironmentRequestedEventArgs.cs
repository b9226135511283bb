using Avalonia.Controls;

namespace Avalonia.Platform;

/// <summary>
/// Event data for rendering mode option wpe view platform. (Linux WPE WebKit only).
/// </summary>
public sealed class LinuxWpeWebViewEnvironmentRequestedEventArgs : WebViewEnvironmentRequestedEventArgs
{
    /// <summary>
    /// Gets the web page data directory.
    /// </summary>
    public string? DataDirectory { get; }

    /// <summary>
    /// Gets the web page cache directory.
    /// </summary>
    public string? CacheDirectory { get; }

    /// <summary>
    /// Gets the rendering mode of the WPE WebView instance.
    /// </summary>
    public WpeRenderingMode RenderingMode { get; }

    /// <summary>
    /// Gets a value indicating whether the WebKitGtk platform implementation will be prioritized over WpeWebKit.
    /// </summary>
    public bool PreferWebKitGtkInstead { get; }
}
