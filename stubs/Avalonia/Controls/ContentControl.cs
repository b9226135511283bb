// Stand-in for the framework's ContentControl: shows one content; a control given as content
// becomes its child (and so inherits its data context).
using Avalonia.Controls.Primitives;
using Avalonia.Layout;

namespace Avalonia.Controls
{
    public class ContentControl : TemplatedControl
    {
        public static readonly StyledProperty<object?> ContentProperty =
            AvaloniaProperty.Register<ContentControl, object?>(nameof(Content));

        public static readonly StyledProperty<HorizontalAlignment> HorizontalContentAlignmentProperty =
            AvaloniaProperty.Register<ContentControl, HorizontalAlignment>(nameof(HorizontalContentAlignment));

        public static readonly StyledProperty<VerticalAlignment> VerticalContentAlignmentProperty =
            AvaloniaProperty.Register<ContentControl, VerticalAlignment>(nameof(VerticalContentAlignment));

        public object? Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public HorizontalAlignment HorizontalContentAlignment
        {
            get => GetValue(HorizontalContentAlignmentProperty);
            set => SetValue(HorizontalContentAlignmentProperty, value);
        }

        public VerticalAlignment VerticalContentAlignment
        {
            get => GetValue(VerticalContentAlignmentProperty);
            set => SetValue(VerticalContentAlignmentProperty, value);
        }

        /// <summary>
        /// Avalonia hosts control content inside the template's ContentPresenter; here the content
        /// control itself becomes the content's direct visual parent.
        /// </summary>
        internal override void OnValueChanged(AvaloniaProperty property, object? oldValue)
        {
            if (property == ContentProperty)
            {
                if (oldValue is Control oldChild)
                    RemoveVisualChild(oldChild);
                if (Content is Control newChild)
                    AddVisualChild(newChild);
            }
            base.OnValueChanged(property, oldValue);
        }
    }
}
