using System;
using System.Threading.Tasks;

namespace Avalonia.Controls;

/// <summary>
/// Interface for native webview controls specifically. For other WebView adapters, use
/// <seealso cref="IWebViewHolder"/>.
/// </summary>
/// <remarks>Used to specifically support features that need to know about the underlying native adapter. i.e. WebView1 on Windows.</remarks>
internal interface INativeWebViewControlImpl
{
    /// <summary>
    /// Event triggered when a native WebView adapter is created for this control.
    /// </summary>
    public event EventHandler<IWebViewAdapter>? AdapterCreated;

    /// <summary>
    /// Event triggered when a native WebView adapter is destroyed for this control.
    /// </summary>
    public event EventHandler<IWebViewAdapter>? AdapterDestroyed;

    /// <summary>
    /// Gets the underlying native adapter without checking if it exists.
    /// </summary>
    /// <returns>The underlying native WebView adapter for this Control, or null if it doesn't exist.</returns>
    IWebViewAdapter? TryGetAdapter();

    /// <summary>
    /// Gets the underlying native adapter once it becomes available. Non-blocking.
    /// </summary>
    /// <returns>The underlying native WebView adapter for this Control.</returns>
    Task<IWebViewAdapter> GetAdapterAsync();

    /// <summary>
    /// Focus the underlying WebView control.
    /// </summary>
    /// <remarks>Currently used by Linux to focus the WebView when it's made visible.</remarks>
    void FocusWebView();

    /// <summary>
    /// Opens a reparenting scope that lasts until the returned object is disposed. Keep the dispose
    /// in a using block so the scope always closes, even on exceptions.
    /// </summary>
    IDisposable BeginReparenting(bool yieldOnLayoutBeforeExiting);
    /// <summary>
    /// Async form of the same scope, ended by awaiting DisposeAsync. Do not mix it with the
    /// synchronous form for one reparent.
    /// </summary>
    IAsyncDisposable BeginReparentingAsync();
}
