// Stand-in for the framework's TextBlock: a piece of text with its alignment.
using Avalonia.Media;

namespace Avalonia.Controls
{
    public class TextBlock : Control
    {
        public static readonly StyledProperty<string?> TextProperty =
            AvaloniaProperty.Register<TextBlock, string?>(nameof(Text));

        public string? Text
        {
            get => GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public TextAlignment TextAlignment { get; set; }
    }
}
