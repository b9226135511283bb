using System;
using System.IO;
using System.Threading.Tasks;
using Avalonia.Platform;

namespace Avalonia.Controls;

/// <summary>
/// This is the manager of the underlying native WebView Adapter. It supports parenting and reparenting the WebView, providing its own APIs, and native WebView APIs when they are available.
/// It also communicates about the WebView's loading state, and notifies when network requests are being made, or have completed, and other navigation activities with WebView.
/// </summary>
/// <remarks>All currently implemented adapters derive from <seealso cref="IWebViewAdapter"/>, which supports instantiating this API directly everywhere. However, some adapter implementations only support varying
/// subsets of these features. Therefore, it is normal to still see platform conditional defines</remarks>
/// <seealso cref="INativeWebViewControlImpl"/>
internal interface IWebViewHolder
{
    /// <summary>
    /// Created and destroyed can both fire more than once over the holder's life when the adapter
    /// is replaced.
    /// </summary>
    event EventHandler<WebViewAdapterEventArgs>? AdapterCreated;

    event EventHandler<WebViewAdapterEventArgs>? AdapterDestroyed;

    event EventHandler<WebViewEnvironmentRequestedEventArgs>? EnvironmentRequested;

    /// <summary>
    /// Null when no command manager is available, so callers must check before use.
    /// </summary>
    NativeWebViewCommandManager? TryGetCommandManager();

    /// <summary>
    /// Null when no cookie manager is available. Callers must handle that case.
    /// </summary>
    NativeWebViewCookieManager? TryGetCookieManager();

    void ShowPrintUI();

    Task<Stream> PrintToPdfStreamAsync();

    /// <summary>
    /// Null until a native platform handle exists.
    /// </summary>
    IPlatformHandle? TryGetPlatformHandle();
}
