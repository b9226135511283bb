// Stand-in for the framework's Button: a content control with a click mode.
namespace Avalonia.Controls
{
    public class Button : ContentControl
    {
        public static readonly StyledProperty<ClickMode> ClickModeProperty =
            AvaloniaProperty.Register<Button, ClickMode>(nameof(ClickMode));

        public ClickMode ClickMode
        {
            get => GetValue(ClickModeProperty);
            set => SetValue(ClickModeProperty, value);
        }
    }
}
