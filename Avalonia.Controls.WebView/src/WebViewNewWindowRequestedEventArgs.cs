using System;

namespace Avalonia.Controls;

/// <summary>
/// The page asks for a new window. Setting Handled keeps the web view from opening its own.
/// </summary>
internal sealed class WebViewNewWindowRequestedEventArgs : EventArgs
{
    public Uri? Request { get; init; }

    public bool Handled { get; set; }
}
