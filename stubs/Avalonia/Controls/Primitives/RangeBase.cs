// Stand-in for the framework's RangeBase: a value within a minimum and maximum.
using Avalonia.Data;

namespace Avalonia.Controls.Primitives
{
    public class RangeBase : TemplatedControl
    {
        public static readonly StyledProperty<double> MinimumProperty =
            AvaloniaProperty.Register<RangeBase, double>(nameof(Minimum));

        public static readonly StyledProperty<double> MaximumProperty =
            AvaloniaProperty.Register<RangeBase, double>(nameof(Maximum), 100.0);

        /// <summary>
        /// Value is stored exactly as given here, while Avalonia coerces it into the Minimum to
        /// Maximum range.
        /// </summary>
        public static readonly StyledProperty<double> ValueProperty =
            AvaloniaProperty.Register<RangeBase, double>(nameof(Value), defaultBindingMode: BindingMode.TwoWay);

        public double Minimum { get => GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }

        public double Maximum { get => GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

        public double Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    }
}
