/*
 * Hosts one Avalonia control inside an Android view by placing it in a Border set as the root
 * content, so the control and its background brush can change without replacing the root.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Avalonia.Android;
using Avalonia.Controls;

namespace Avalonia.Controls.Maui.Platforms.Android.Handlers;

/// <summary>
/// Android Avalonia host that holds a standalone Avalonia Control (not IContent).
/// </summary>
public class AvaloniaControlHostView : AvaloniaView, global::Avalonia.Controls.Maui.Handlers.IAvaloniaControlHost
{
    private readonly Border _backgroundBorder = new();

    public AvaloniaControlHostView(global::Android.Content.Context context) : base(context)
    {
        // Native background stays transparent so only the Border's brush shows.
        SetBackgroundColor(global::Android.Graphics.Color.Transparent);
        Content = _backgroundBorder;
    }

    public void SetControl(Avalonia.Controls.Control control)
    {
        // Assigning a new child replaces any earlier one.
        _backgroundBorder.Child = control;
    }

    public void UpdateBackground(Avalonia.Media.IBrush brush)
    {
        _backgroundBorder.Background = brush;
    }
}
