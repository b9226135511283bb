namespace Avalonia.Controls.Maui.Controls;

/// <summary>
/// MAUI view whose Content is the Avalonia content the platform host view shows.
/// </summary>
public class AvaloniaView
{
    public object? Content { get; set; }
}
