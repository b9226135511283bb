// Stand-in for the framework's TemplatedControl: a control with foreground and background brushes.
using Avalonia.Media;

namespace Avalonia.Controls.Primitives
{
    /// <summary>
    /// Unlike Avalonia's TemplatedControl, this stub has no Template property, so no control
    /// template is ever applied.
    /// </summary>
    public class TemplatedControl : Control
    {
        public static readonly StyledProperty<IBrush?> ForegroundProperty =
            AvaloniaProperty.Register<TemplatedControl, IBrush?>(nameof(Foreground), inherits: true);

        public static readonly StyledProperty<IBrush?> BackgroundProperty =
            AvaloniaProperty.Register<TemplatedControl, IBrush?>(nameof(Background));

        public IBrush? Foreground
        {
            get => GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        public IBrush? Background
        {
            get => GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }
    }
}
