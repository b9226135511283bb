using System;
using Avalonia.Interactivity;

namespace Avalonia.Controls;

/// <summary>
/// This Adapter supports getting automatically registered keyboard and pointer events.
/// These events would automatically apply to the WebView and be handled natively.
/// </summary>
internal interface IWebViewAdapterWithInputRedirect : IWebViewAdapter
{
    /// <summary>
    /// An Action rather than an EventHandler, so handlers get the routed args but no sender.
    /// </summary>
    event Action<RoutedEventArgs>? Input;
}
