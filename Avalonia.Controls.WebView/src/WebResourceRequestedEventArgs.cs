using System;

namespace Avalonia.Controls;

internal sealed class WebResourceRequestedEventArgs : EventArgs
{
    public WebViewWebResourceRequest? Request { get; init; }
}
