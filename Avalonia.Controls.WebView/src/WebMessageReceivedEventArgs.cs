using System;

namespace Avalonia.Controls;

internal sealed class WebMessageReceivedEventArgs : EventArgs
{
    public string? Body { get; init; }
}
