using System;
using System.Globalization;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Styling;

namespace Avalonia.Controls
{
    /// <summary>
    /// Represents a column that hosts <see cref="TimePicker"/> controls in cells for editing.
    /// </summary>
    internal class DataGridTimePickerColumn : DataGridBoundColumn
    {
        /// <summary>
        /// Gets or sets the increment used by editing <see cref="TimePicker"/> controls.
        /// </summary>
        /// <returns>The amount to increment the minute value each time the user steps the value of the editing <see cref="TimePicker"/> control. The default is 1.</returns>
        public static readonly StyledProperty<int> MinuteIncrementProperty =
            TimePicker.MinuteIncrementProperty.AddOwner<DataGridTimePickerColumn>();

        /// <summary>
        /// Gets or sets the increment used by editing <see cref="TimePicker"/> controls.
        /// </summary>
        /// <returns>The amount to increment the second value each time the user steps the value of the editing <see cref="TimePicker"/> control. The default is 1.</returns>
        public static readonly StyledProperty<int> SecondIncrementProperty =
            TimePicker.SecondIncrementProperty.AddOwner<DataGridTimePickerColumn>();

        /// <summary>
        /// Gets or sets the ClockIdentifier of the TimePicker created
        /// by this column. This should be "12HourClock" or "24HourClock".
        /// </summary>
        public static readonly StyledProperty<string> ClockIdentifierProperty =
            TimePicker.ClockIdentifierProperty.AddOwner<DataGridTimePickerColumn>();

        /// <summary>
        /// Gets or sets a value indicating whether the TimePicker created by this
        /// column should show the seconds selector.
        /// </summary>
        public static readonly StyledProperty<bool> UseSecondsProperty =
            TimePicker.UseSecondsProperty.AddOwner<DataGridTimePickerColumn>();

        /// <summary>
        /// Gets or sets the format string used to display the time
        /// when the cell is not in editing mode.
        /// </summary>
        public static readonly StyledProperty<string> FormatStringProperty =
            AvaloniaProperty.Register<DataGridTimePickerColumn, string>(nameof(FormatString));

        /// <summary>
        /// Theme lookups are deferred because resolving a column theme before the column belongs to
        /// a grid would fail; see GetThemeValue.
        /// </summary>
        private readonly Lazy<ControlTheme> _cellTimePickerTheme;
        private readonly Lazy<ControlTheme> _cellTextBlockTheme;

        /// <summary>
        /// Gets the theme resource for the cell <see cref="TimePicker"/> control.
        /// </summary>
        protected ControlTheme CellTimePickerTheme => GetThemeValue(_cellTimePickerTheme);

        /// <summary>
        /// Gets the theme resource for the cell <see cref="TextBlock"/> control.
        /// </summary>
        protected ControlTheme CellTextBlockTheme => GetThemeValue(_cellTextBlockTheme);

        /// <summary>
        /// Defaults are overridden on this owner so the column starts with a minute and second step
        /// of 1, a 12-hour clock and no seconds selector, independent of TimePicker's own defaults.
        /// </summary>
        static DataGridTimePickerColumn()
        {
            MinuteIncrementProperty.OverrideDefaultValue<DataGridTimePickerColumn>(1);
            SecondIncrementProperty.OverrideDefaultValue<DataGridTimePickerColumn>(1);
            ClockIdentifierProperty.OverrideDefaultValue<DataGridTimePickerColumn>("12HourClock");
            UseSecondsProperty.OverrideDefaultValue<DataGridTimePickerColumn>(false);
        }

        public DataGridTimePickerColumn()
        {
            // The editing TimePicker's SelectedTime is the property the column binding writes back
            // to, so the bound value must be a TimeSpan or nullable TimeSpan.
            BindingTarget = TimePicker.SelectedTimeProperty;
            _cellTimePickerTheme = new Lazy<ControlTheme>(() =>
                GetColumnControlTheme("DataGridCellTimePickerTheme"));
            _cellTextBlockTheme = new Lazy<ControlTheme>(() =>
                GetColumnControlTheme("DataGridCellTimeTextBlockTheme"));
        }

        /// <summary>
        /// See <see cref="MinuteIncrementProperty"/>.
        /// </summary>
        public int MinuteIncrement
        {
            get { return GetValue(MinuteIncrementProperty); }
            set { SetValue(MinuteIncrementProperty, value); }
        }

        /// <summary>
        /// See <see cref="SecondIncrementProperty"/>.
        /// </summary>
        public int SecondIncrement
        {
            get { return GetValue(SecondIncrementProperty); }
            set { SetValue(SecondIncrementProperty, value); }
        }

        /// <summary>
        /// See <see cref="ClockIdentifierProperty"/>.
        /// </summary>
        public string ClockIdentifier
        {
            get { return GetValue(ClockIdentifierProperty); }
            set { SetValue(ClockIdentifierProperty, value); }
        }

        /// <summary>
        /// See <see cref="UseSecondsProperty"/>.
        /// </summary>
        public bool UseSeconds
        {
            get { return GetValue(UseSecondsProperty); }
            set { SetValue(UseSecondsProperty, value); }
        }

        /// <summary>
        /// See <see cref="FormatStringProperty"/>.
        /// </summary>
        public string FormatString
        {
            get { return GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        /// <summary>
        /// Only these five properties are forwarded, so that the grid can refresh existing cells
        /// through RefreshCellContent when one of them changes.
        /// </summary>
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == MinuteIncrementProperty ||
                change.Property == SecondIncrementProperty ||
                change.Property == ClockIdentifierProperty ||
                change.Property == UseSecondsProperty ||
                change.Property == FormatStringProperty)
            {
                NotifyPropertyChanged(change.Property.Name);
            }
        }

        /// <summary>
        /// Called when a cell editing gets canceled.
        /// </summary>
        /// <param name="editingElement">The <see cref="TimePicker"/> control that was used in the editing cell.</param>
        /// <param name="uneditedValue">The original value that was displayed before editing in the cell began.</param>
        protected override void CancelCellEdit(Control editingElement, object uneditedValue)
        {
            if (editingElement is TimePicker timePicker)
            {
                // A value that is not a TimeSpan falls back to null through the "as" cast rather
                // than throwing.
                timePicker.SelectedTime = uneditedValue as TimeSpan?;
            }
        }

        /// <summary>
        /// Called when the cell content is requested to be fetched.
        /// </summary>
        /// <param name="cell">The cell container.</param>
        /// <param name="dataItem">The data item in the cell container's row.</param>
        /// <returns>The <see cref="TextBlock"/> element that is used to display the cell.</returns>
        protected override Control GenerateElement(DataGridCell cell, object dataItem)
        {
            TextBlock timeTextBlock = new TextBlock { Name = "CellTimeTextBlock", VerticalAlignment = VerticalAlignment.Center };
            if (CellTextBlockTheme is { } theme)
            {
                timeTextBlock.Theme = theme;
            }
            // The new-item placeholder row gets an unbound, empty text block.
            if (Binding != null && dataItem != DataGridCollectionView.NewItemPlaceholder)
            {
                string timeFormatString = GetTimeFormatString();

                // A plain Binding is copied so a StringFormat can be added while keeping its path
                // and converter; the copy is one-way because the display element never writes
                // back.
                if (Binding is Avalonia.Data.Binding binding)
                {
                    var timeBinding = new Avalonia.Data.Binding
                    {
                        Path = binding.Path,
                        Mode = BindingMode.OneWay,
                        StringFormat = timeFormatString,
                        // The AM/PM designator "tt" formats only a DateTime, not a TimeSpan.
                        Converter = timeFormatString.Contains("tt") ? new TimeOfDayConverter(binding.Converter) : binding.Converter,
                        ConverterParameter = binding.ConverterParameter
                    };
                    timeTextBlock.Bind(TextBlock.TextProperty, timeBinding);
                }
                else
                {
                    // Other binding types cannot be copied this way, so they are bound as is and
                    // the time format is not applied.
                    timeTextBlock.Bind(TextBlock.TextProperty, Binding);
                }
            }
            return timeTextBlock;
        }

        /// <summary>
        /// Called when the cell goes into editing mode.
        /// </summary>
        /// <param name="cell">The cell that is being edited.</param>
        /// <param name="dataItem">The data item represented by the row that contains the passed-in cell.</param>
        /// <returns>A new <see cref="TimePicker"/> control that is used to edit the cell.</returns>
        protected override Control GenerateEditingElementDirect(DataGridCell cell, object dataItem)
        {
            TimePicker timePicker = new TimePicker
            {
                Name = "CellTimePicker",
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Center
            };
            if (CellTimePickerTheme is { } theme)
            {
                timePicker.Theme = theme;
            }
            // The picker takes its increments, clock and seconds setting from the column at
            // creation; later column changes reach it through RefreshCellContent.
            SyncEditProperties(timePicker);
            return timePicker;
        }

        /// <summary>
        /// Called when the cell goes into editing mode.
        /// </summary>
        /// <param name="editingElement">The element returned by <see cref="GenerateEditingElementDirect"/>.</param>
        /// <param name="editingEventArgs">Can be null. Not used in <see cref="DataGridTimePickerColumn"/>.</param>
        /// <returns>
        /// The default effective value of the <see cref="TimePicker.SelectedTimeProperty"/> dependency property, which
        /// is directly after the call to <see cref="GenerateEditingElementDirect"/>.
        /// </returns>
        protected override object PrepareCellForEdit(Control editingElement, Avalonia.Interactivity.RoutedEventArgs editingEventArgs)
        {
            if (editingElement is TimePicker timePicker)
            {
                // The value is read before focusing so the returned value is the unedited one that
                // CancelCellEdit later restores.
                TimeSpan? timeValue = timePicker.SelectedTime;
                timePicker.Focus();
                return timeValue;
            }
            return null;
        }

        /// <summary>
        /// Updates the existing cell element by setting the appropriate properties.
        /// </summary>
        /// <param name="element">The element returned by <see cref="GenerateElement"/>.</param>
        /// <param name="propertyName">The <see cref="AvaloniaProperty.Name"/>
        /// (like "Columns" or "FontFamily") indicating that
        /// DataGrid properties are changing and that cells might need to be updated accordingly.  This feature should
        /// be used minimally, such as for sorting, changing colors, and other aesthetic changes.</param>
        protected internal override void RefreshCellContent(Control element, string propertyName)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            // The editing picker takes the column's settings; a display text block is created
            // again in its cell, so that it shows the column's current time format.
            if (element is TimePicker timePicker)
            {
                SyncEditProperties(timePicker);
                return;
            }
            if (element is TextBlock && element.Parent is DataGridCell cell)
            {
                cell.Content = GenerateElement(cell, cell.OwningRow.DataContext);
                return;
            }

            base.RefreshCellContent(element, propertyName);
        }

        /// <summary>
        /// An explicit FormatString wins. Otherwise any ClockIdentifier other than exactly
        /// "24HourClock" uses the 12-hour pattern. The 24-hour forms escape the colons as TimeSpan
        /// custom formats require, for example 13:05 shows as "13:05", while the 12-hour forms such
        /// as "h:mm tt" show 1:05 PM.
        /// </summary>
        private string GetTimeFormatString()
        {
            if (!string.IsNullOrEmpty(FormatString))
            {
                return FormatString;
            }

            bool is24H = ClockIdentifier == "24HourClock";
            if (UseSeconds)
            {
                return is24H ? "hh\\:mm\\:ss" : "h:mm:ss tt";
            }
            else
            {
                return is24H ? "hh\\:mm" : "h:mm tt";
            }
        }

        private void SyncEditProperties(TimePicker timePicker)
        {
            timePicker.MinuteIncrement = MinuteIncrement;
            timePicker.SecondIncrement = SecondIncrement;
            timePicker.ClockIdentifier = ClockIdentifier;
            timePicker.UseSeconds = UseSeconds;
        }

        /// <summary>
        /// Returns null until the column has an owning grid, and never creates the cached value
        /// before then, so an early call does not lock in a missing theme. Once created, the cached
        /// theme is always returned even if the grid changes.
        /// </summary>
        private ControlTheme GetThemeValue(Lazy<ControlTheme> themeCache)
        {
            if (themeCache.IsValueCreated)
            {
                return themeCache.Value;
            }

            if (OwningGrid == null)
            {
                return null;
            }

            return themeCache.Value;
        }

        /// <summary>
        /// Applies the binding's own converter, then turns a TimeSpan into the DateTime of that time of
        /// day so that the 12-hour display formats can show it.
        /// </summary>
        private sealed class TimeOfDayConverter : IValueConverter
        {
            private readonly IValueConverter _converter;

            public TimeOfDayConverter(IValueConverter converter)
            {
                _converter = converter;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (_converter != null)
                {
                    value = _converter.Convert(value, targetType, parameter, culture);
                }
                return value is TimeSpan time ? default(DateTime).Add(time) : value;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
