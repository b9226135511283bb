using System;

namespace Avalonia.Controls;

internal sealed class WebViewProcessTerminatedEventArgs : EventArgs
{
    /// <summary>
    /// Which process ended, for example "RenderProcessExited".
    /// </summary>
    public string? Reason { get; init; }
}
