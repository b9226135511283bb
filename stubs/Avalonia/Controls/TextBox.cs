// Stand-in for the framework's TextBox: editable text with a selection.
using Avalonia.Controls.Primitives;

namespace Avalonia.Controls
{
    public class TextBox : TemplatedControl
    {
        public static readonly StyledProperty<string?> TextProperty =
            AvaloniaProperty.Register<TextBox, string?>(nameof(Text), defaultBindingMode: Data.BindingMode.TwoWay);

        public string? Text
        {
            get => GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Avalonia clamps these to the text's length; here any value stays.
        /// </summary>
        public int SelectionStart { get; set; }

        public int SelectionEnd { get; set; }

        public void SelectAll()
        {
            SelectionStart = 0;
            SelectionEnd = Text?.Length ?? 0;
        }
    }
}
