/*
 * Shows the content of a MAUI AvaloniaView inside an iOS AvaloniaView by wrapping it in a Border
 * that holds the background brush.
 */
using Avalonia.Controls;
using Avalonia.iOS;
using Avalonia.Media;

namespace Avalonia.Controls.Maui.Platforms.iOS.Handlers;

/// <summary>
/// iOS-specific AvaloniaView implementation that manages Avalonia content and its background.
/// </summary>
public class MauiAvaloniaView : AvaloniaView
{
    private readonly Maui.Controls.AvaloniaView _mauiView;
    private readonly Border _backgroundBorder = new Border();

    public MauiAvaloniaView(Maui.Controls.AvaloniaView mauiView)
    {
        _mauiView = mauiView;
        Content = _backgroundBorder;
    }

    public void UpdateContent()
    {
        // Content that is not a Control clears the child, because the cast then yields null.
        _backgroundBorder.Child = _mauiView.Content as Control;
    }

    public void UpdateBackground(IBrush? brush)
    {
        _backgroundBorder.Background = brush;
    }
}
