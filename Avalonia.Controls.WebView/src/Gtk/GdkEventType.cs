namespace Avalonia.Controls.Gtk;

/// <summary>
/// GDK's event type, the int that opens each GdkEvent; no value is read here.
/// </summary>
internal enum GdkEventType
{
}
