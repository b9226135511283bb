using System;

namespace Avalonia.Controls;

internal sealed class WebViewAdapterEventArgs(IWebViewAdapter adapter) : EventArgs
{
    public IWebViewAdapter Adapter { get; } = adapter;
}
