using System;

namespace Avalonia.Controls;

internal sealed class WebViewNavigationCompletedEventArgs : EventArgs
{
    public Uri? Request { get; init; }

    public bool IsSuccess { get; init; }
}
