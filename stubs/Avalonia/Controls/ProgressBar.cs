// Stand-in for the framework's ProgressBar: a range with an optional progress text, formatted
// with the value as {0} and the percentage of the range as {1}.
using Avalonia.Controls.Primitives;

namespace Avalonia.Controls
{
    public class ProgressBar : RangeBase
    {
        public static readonly StyledProperty<bool> ShowProgressTextProperty =
            AvaloniaProperty.Register<ProgressBar, bool>(nameof(ShowProgressText));

        public static readonly StyledProperty<string> ProgressTextFormatProperty =
            AvaloniaProperty.Register<ProgressBar, string>(nameof(ProgressTextFormat), "{1:0}%");

        public bool ShowProgressText { get => GetValue(ShowProgressTextProperty); set => SetValue(ShowProgressTextProperty, value); }

        public string ProgressTextFormat { get => GetValue(ProgressTextFormatProperty); set => SetValue(ProgressTextFormatProperty, value); }

        public double Percentage => Maximum == Minimum ? 0 : (Value - Minimum) / (Maximum - Minimum) * 100;

        /// <summary>The text the bar's template shows; null when ShowProgressText is off.</summary>
        public string? ProgressText => ShowProgressText ? string.Format(ProgressTextFormat, Value, Percentage) : null;
    }
}
