// Stand-in for the framework's NumericUpDown: a decimal value with range, step, format and spinner
// settings; its inner text box (the template's part) shows the value in the control's format.
using System.Globalization;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;

namespace Avalonia.Controls
{
    public class NumericUpDown : TemplatedControl
    {
        public static readonly StyledProperty<decimal?> ValueProperty =
            AvaloniaProperty.Register<NumericUpDown, decimal?>(nameof(Value), defaultBindingMode: BindingMode.TwoWay);

        public static readonly StyledProperty<string> FormatStringProperty =
            AvaloniaProperty.Register<NumericUpDown, string>(nameof(FormatString), string.Empty);

        public static readonly StyledProperty<NumberFormatInfo?> NumberFormatProperty =
            AvaloniaProperty.Register<NumericUpDown, NumberFormatInfo?>(nameof(NumberFormat));

        public static readonly StyledProperty<decimal> MinimumProperty =
            AvaloniaProperty.Register<NumericUpDown, decimal>(nameof(Minimum), decimal.MinValue);

        public static readonly StyledProperty<decimal> MaximumProperty =
            AvaloniaProperty.Register<NumericUpDown, decimal>(nameof(Maximum), decimal.MaxValue);

        public static readonly StyledProperty<decimal> IncrementProperty =
            AvaloniaProperty.Register<NumericUpDown, decimal>(nameof(Increment), 1m);

        public static readonly StyledProperty<bool> AllowSpinProperty =
            AvaloniaProperty.Register<NumericUpDown, bool>(nameof(AllowSpin), true);

        public static readonly StyledProperty<bool> ClipValueToMinMaxProperty =
            AvaloniaProperty.Register<NumericUpDown, bool>(nameof(ClipValueToMinMax));

        public static readonly StyledProperty<string?> WatermarkProperty =
            AvaloniaProperty.Register<NumericUpDown, string?>(nameof(Watermark));

        public static readonly StyledProperty<bool> ShowButtonSpinnerProperty =
            ButtonSpinner.ShowButtonSpinnerProperty.AddOwner<NumericUpDown>();

        public static readonly StyledProperty<Location> ButtonSpinnerLocationProperty =
            ButtonSpinner.ButtonSpinnerLocationProperty.AddOwner<NumericUpDown>();

        public static readonly StyledProperty<HorizontalAlignment> HorizontalContentAlignmentProperty =
            ContentControl.HorizontalContentAlignmentProperty.AddOwner<NumericUpDown>();

        public static readonly StyledProperty<VerticalAlignment> VerticalContentAlignmentProperty =
            ContentControl.VerticalContentAlignmentProperty.AddOwner<NumericUpDown>();

        private readonly TextBox _textBox = new() { Name = "PART_TextBox" };

        public NumericUpDown()
        {
            AddVisualChild(_textBox);
        }

        public decimal? Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        public string FormatString { get => GetValue(FormatStringProperty); set => SetValue(FormatStringProperty, value); }

        public NumberFormatInfo? NumberFormat { get => GetValue(NumberFormatProperty); set => SetValue(NumberFormatProperty, value); }

        public decimal Minimum { get => GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }

        public decimal Maximum { get => GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

        public decimal Increment { get => GetValue(IncrementProperty); set => SetValue(IncrementProperty, value); }

        public bool AllowSpin { get => GetValue(AllowSpinProperty); set => SetValue(AllowSpinProperty, value); }

        public bool ClipValueToMinMax { get => GetValue(ClipValueToMinMaxProperty); set => SetValue(ClipValueToMinMaxProperty, value); }

        public string? Watermark { get => GetValue(WatermarkProperty); set => SetValue(WatermarkProperty, value); }

        public bool ShowButtonSpinner { get => GetValue(ShowButtonSpinnerProperty); set => SetValue(ShowButtonSpinnerProperty, value); }

        public Location ButtonSpinnerLocation { get => GetValue(ButtonSpinnerLocationProperty); set => SetValue(ButtonSpinnerLocationProperty, value); }

        public HorizontalAlignment HorizontalContentAlignment { get => GetValue(HorizontalContentAlignmentProperty); set => SetValue(HorizontalContentAlignmentProperty, value); }

        public VerticalAlignment VerticalContentAlignment { get => GetValue(VerticalContentAlignmentProperty); set => SetValue(VerticalContentAlignmentProperty, value); }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            // Avalonia passes a FormatString containing "{0" to string.Format, but this stub
            // always hands it to decimal.ToString, and text typed into the inner box is never
            // parsed back into Value.
            if (change.Property == ValueProperty || change.Property == FormatStringProperty || change.Property == NumberFormatProperty)
                _textBox.Text = Value?.ToString(FormatString, NumberFormat ?? NumberFormatInfo.CurrentInfo);
        }
    }
}
