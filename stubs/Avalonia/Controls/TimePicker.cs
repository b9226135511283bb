// Stand-in for the framework's TimePicker: a selected time with clock, seconds and step settings.
using System;
using Avalonia.Controls.Primitives;
using Avalonia.Data;

namespace Avalonia.Controls
{
    public class TimePicker : TemplatedControl
    {
        /// <summary>
        /// Any int is stored here, zero and negatives included; Avalonia keeps the minute step
        /// between 1 and 59.
        /// </summary>
        public static readonly StyledProperty<int> MinuteIncrementProperty =
            AvaloniaProperty.Register<TimePicker, int>(nameof(MinuteIncrement), 1);

        public static readonly StyledProperty<int> SecondIncrementProperty =
            AvaloniaProperty.Register<TimePicker, int>(nameof(SecondIncrement), 1);

        /// <summary>
        /// Any string is stored here; Avalonia accepts only 12HourClock and 24HourClock.
        /// </summary>
        public static readonly StyledProperty<string> ClockIdentifierProperty =
            AvaloniaProperty.Register<TimePicker, string>(nameof(ClockIdentifier), "12HourClock");

        public static readonly StyledProperty<bool> UseSecondsProperty =
            AvaloniaProperty.Register<TimePicker, bool>(nameof(UseSeconds));

        public static readonly StyledProperty<TimeSpan?> SelectedTimeProperty =
            AvaloniaProperty.Register<TimePicker, TimeSpan?>(nameof(SelectedTime), defaultBindingMode: BindingMode.TwoWay);

        public int MinuteIncrement { get => GetValue(MinuteIncrementProperty); set => SetValue(MinuteIncrementProperty, value); }

        public int SecondIncrement { get => GetValue(SecondIncrementProperty); set => SetValue(SecondIncrementProperty, value); }

        public string ClockIdentifier { get => GetValue(ClockIdentifierProperty); set => SetValue(ClockIdentifierProperty, value); }

        public bool UseSeconds { get => GetValue(UseSecondsProperty); set => SetValue(UseSecondsProperty, value); }

        public TimeSpan? SelectedTime { get => GetValue(SelectedTimeProperty); set => SetValue(SelectedTimeProperty, value); }
    }
}
