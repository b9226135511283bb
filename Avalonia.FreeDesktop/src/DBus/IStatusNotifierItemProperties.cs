using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBus
{
    /// <summary>
    /// The tray item's property values, read by the Get and GetAll contexts of
    /// IStatusNotifierItemHandler. A pixmap is (width, height, ARGB bytes); the tooltip is (icon name,
    /// icon pixmaps, title, text).
    /// </summary>
    internal interface IStatusNotifierItemProperties
    {
        string Category { get; }
        string Id { get; }
        string Title { get; }
        string Status { get; }
        int WindowId { get; }
        string IconThemePath { get; }
        ObjectPath Menu { get; }
        bool ItemIsMenu { get; }
        string IconName { get; }
        (int, int, byte[])[] IconPixmap { get; }
        string OverlayIconName { get; }
        (int, int, byte[])[] OverlayIconPixmap { get; }
        string AttentionIconName { get; }
        (int, int, byte[])[] AttentionIconPixmap { get; }
        string AttentionMovieName { get; }
        (string, (int, int, byte[])[], string, string) ToolTip { get; }
    }
}
