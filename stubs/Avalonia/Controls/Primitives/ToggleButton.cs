// Stand-in for the framework's ToggleButton: a button with a checked, unchecked or (three-state)
// indeterminate value.
using Avalonia.Data;

namespace Avalonia.Controls.Primitives
{
    /// <summary>
    /// Unlike Avalonia's, clicking never toggles IsChecked here; only setting or binding changes
    /// it.
    /// </summary>
    public class ToggleButton : Button
    {
        public static readonly StyledProperty<bool?> IsCheckedProperty =
            AvaloniaProperty.Register<ToggleButton, bool?>(nameof(IsChecked), false, defaultBindingMode: BindingMode.TwoWay);

        public static readonly StyledProperty<bool> IsThreeStateProperty =
            AvaloniaProperty.Register<ToggleButton, bool>(nameof(IsThreeState));

        public bool? IsChecked
        {
            get => GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public bool IsThreeState
        {
            get => GetValue(IsThreeStateProperty);
            set => SetValue(IsThreeStateProperty, value);
        }
    }
}
