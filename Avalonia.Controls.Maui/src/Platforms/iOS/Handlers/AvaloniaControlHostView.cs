/*
 * Hosts an Avalonia control inside an iOS AvaloniaView by placing it in a Border that is the
 * view's content and carries the background brush. When that border first joins a visual tree
 * whose root is an EmbeddableControlRoot, the root's background, its transparency fallback and the
 * PART_TransparencyFallback border are cleared so only the border's brush shows. SetControl and
 * UpdateBackground both assign to that same border and can be called in any order.
 */
using Avalonia.Controls;
using Avalonia.Controls.Embedding;
using Avalonia.Controls.Maui.Handlers;
using Avalonia.Controls.Primitives;
using Avalonia.iOS;
using Avalonia.Media;
using Avalonia.VisualTree;

namespace Avalonia.Controls.Maui.Platforms.iOS.Handlers;

/// <summary>
/// iOS-specific host view that wraps Avalonia controls.
/// </summary>
public class AvaloniaControlHostView : AvaloniaView, IAvaloniaControlHost
{
    private readonly Border _backgroundBorder = new Border();

    public AvaloniaControlHostView()
    {
        _backgroundBorder.AttachedToVisualTree += OnAttachedToVisualTree;
        Content = _backgroundBorder;
    }

    private void OnAttachedToVisualTree(object? sender, VisualTreeAttachmentEventArgs e)
    {
        // Unsubscribes first so the root is adjusted only on the first attachment, and later
        // re-attachments leave it as is.
        _backgroundBorder.AttachedToVisualTree -= OnAttachedToVisualTree;

        if (e.Root is EmbeddableControlRoot embeddableControlRoot)
        {
            // Set transparent background to allow dynamic backgrounds (e.g., CollectionView, Border)
            embeddableControlRoot.Background = Brushes.Transparent;
            embeddableControlRoot.TransparencyBackgroundFallback = Brushes.Transparent;

            // Find the PART_TransparencyFallback border decorator and clear its background
            foreach (var child in embeddableControlRoot.GetVisualDescendants())
            {
                if (child is Border border && child.Name == "PART_TransparencyFallback")
                {
                    border.Background = null;
                    break;
                }
            }
        }
    }

    public void SetControl(Control control) => _backgroundBorder.Child = control;

    public void UpdateBackground(IBrush? brush) => _backgroundBorder.Background = brush;
}
