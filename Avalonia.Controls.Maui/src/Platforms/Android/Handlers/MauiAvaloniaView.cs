using Android.Content;
using Android.Util;
using Avalonia.Android;
using Avalonia.Controls;

namespace Avalonia.Controls.Maui.Platforms.Android.Handlers;

/// <summary>
/// Android Avalonia host view that bridges MAUI AvaloniaView to the Avalonia Android rendering surface.
/// </summary>
public class MauiAvaloniaView : AvaloniaView
{
    private readonly global::Avalonia.Controls.Maui.Controls.AvaloniaView _mauiView;
    private readonly Border _backgroundBorder = new();

    /// <summary>
    /// The MAUI view is kept so UpdateContent can read its current Content on each call.
    /// </summary>
    public MauiAvaloniaView(global::Android.Content.Context context, global::Avalonia.Controls.Maui.Controls.AvaloniaView mauiView) : base(context)
    {
        _mauiView = mauiView;
        SetBackgroundColor(global::Android.Graphics.Color.Transparent);
        Content = _backgroundBorder;
    }

    /// <summary>
    /// Update the Avalonia content from the MAUI view's Content.
    /// </summary>
    public void UpdateContent()
    {
        // Content that is not an Avalonia Control becomes null, which empties the border rather
        // than throwing.
        _backgroundBorder.Child = _mauiView.Content as Control;
    }

    /// <summary>
    /// Update the background brush.
    /// </summary>
    public void UpdateBackground(Avalonia.Media.IBrush brush)
    {
        _backgroundBorder.Background = brush;
    }
}
