using System;
using Avalonia.Media;
using Avalonia.Platform;

namespace Avalonia.Controls;

/// <summary>
/// The WebView adapter is a bridge to use native WebView controls from across different platforms.
/// As an interface, it defines the APIs WebView relies upon to keep it agnostic from the differences
/// across WebView1, CefGlue, CefNet, and other platform specific WebView libraries.
/// </summary>
/// <remarks>
/// You should not call any of these APIs directly, as they are available through the <seealso cref="WebView"/> class.
/// </remarks>
internal interface IWebViewAdapter : IWebView, IDisposable, IPlatformHandle
{
    /// <summary>
    /// Write-only, so callers that need the current value must keep their own copy.
    /// </summary>
    Color DefaultBackground { set; }

    /// <summary>
    /// Gets or sets a value that determines the User-Agent string to be used in requests.
    /// Setting it to null will reset it to the default UserAgent of the underlying WebView.
    /// </summary>
    /// <remarks>
    /// This will not override any previously set User-Agent headers in any existing request from <see cref="WebResourceRequestedEventArgs"/>.
    /// Setting this property won't affect WebView with CEF if it's called after the CEF is already initialized.
    /// </remarks>
    string? UserAgent { get; set; }

    /// <summary>
    /// Takes physical pixels (PixelSize), not logical units, so scale the container size before
    /// calling.
    /// </summary>
    void SizeChanged(PixelSize containerSize);

    /// <summary>
    /// Hosts the native view under the given platform handle. Call it again to move the view to
    /// another parent.
    /// </summary>
    void SetParent(IPlatformHandle parent);
}
