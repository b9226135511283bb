using System;

namespace Avalonia.Controls;

/// <summary>
/// A navigation is about to start. Setting Cancel in the handler stops it.
/// </summary>
internal sealed class WebViewNavigationStartingEventArgs : EventArgs
{
    public Uri? Request { get; init; }

    public bool Cancel { get; set; }
}
