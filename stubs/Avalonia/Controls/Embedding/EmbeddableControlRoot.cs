// Stand-in for the framework's EmbeddableControlRoot: the root of a visual tree hosted in a native
// view. Its template holds the PART_TransparencyFallback border, painted with
// TransparencyBackgroundFallback behind the content; content it is given joins its visual tree.
using Avalonia.Media;

namespace Avalonia.Controls.Embedding
{
    public class EmbeddableControlRoot : ContentControl
    {
        public EmbeddableControlRoot()
        {
            AddVisualChild(new Border { Name = "PART_TransparencyFallback", Background = TransparencyBackgroundFallback });
        }

        public IBrush? TransparencyBackgroundFallback { get; set; } = Brushes.White;

        internal override void OnValueChanged(AvaloniaProperty property, object? oldValue)
        {
            base.OnValueChanged(property, oldValue);
            if (property == ContentProperty && Content is Control content)
                content.RaiseAttachedToVisualTree(this);
        }
    }
}
