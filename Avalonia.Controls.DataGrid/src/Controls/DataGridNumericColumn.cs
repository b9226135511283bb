using System;
using System.Globalization;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.VisualTree;

namespace Avalonia.Controls
{
    /// <summary>
    /// Provides a way to host a column of NumericUpDown-style cells in a data grid.
    /// </summary>
    /// <seealso cref="Avalonia.Controls.DataGridColumn" />
    internal class DataGridNumericColumn : DataGridBoundColumn
    {
        #region Private Fields
        /// <summary>
        /// Each theme is resolved once from the grid's resources and then cached; see GetThemeValue
        /// for why a lookup without an owning grid is not cached.
        /// </summary>
        private readonly Lazy<ControlTheme> _cellNumericUpDownTheme;
        private readonly Lazy<ControlTheme> _cellTextBlockTheme;
        #endregion

        #region Protected Properties
        /// <summary>
        /// Gets the default NumericUpDown style to use for cells using this DataGridNumericColumn.
        /// </summary>
        protected ControlTheme CellNumericUpDownTheme => GetThemeValue(_cellNumericUpDownTheme);

        /// <summary>
        /// Gets the default TextBlock style to use for cells using this DataGridNumericColumn in NON-EDIT mode.
        /// </summary>
        protected ControlTheme CellTextBlockTheme => GetThemeValue(_cellTextBlockTheme);

        #endregion Protected Properties

        /// <summary>
        /// The editor's NumericUpDown.Value is the property the column's Binding drives while a
        /// cell is being edited, and the display theme and the editor theme are each looked up
        /// lazily by resource key.
        /// </summary>
        public DataGridNumericColumn()
            : base()
        {
            // Setting BindingTarget tells the base column which property on the editing element
            // receives the bound value.
            BindingTarget = NumericUpDown.ValueProperty;
            _cellNumericUpDownTheme = new Lazy<ControlTheme>(() => GetColumnControlTheme("DataGridCellNumericUpDownTheme"));
            _cellTextBlockTheme = new Lazy<ControlTheme>(() => GetColumnControlTheme("DataGridCellNumericTextBlockTheme"));
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets the text that classifies a numeric format.
        /// </summary>
        public string FormatString
        {
            get => GetValue(FormatStringProperty);
            set => SetValue(FormatStringProperty, value);
        }

        /// <summary>
        /// Gets or sets the formatting information for the current culture.
        /// </summary>
        /// <value>The number format.</value>
        public NumberFormatInfo NumberFormat
        {
            get => GetValue(NumberFormatProperty);
            set => SetValue(NumberFormatProperty, value);
        }

        /// <summary>
        /// Gets or sets the minimum number value.
        /// </summary>
        public decimal Minimum
        {
            get => GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        /// <summary>
        /// Gets or sets the maximum number value.
        /// </summary>
        public decimal Maximum
        {
            get => GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        /// <summary>
        /// Gets or sets the increment.
        /// </summary>
        /// <value>The increment.</value>
        public decimal Increment
        {
            get => GetValue(IncrementProperty);
            set => SetValue(IncrementProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the spinner should be shown.
        /// </summary>
        public bool ShowButtonSpinner
        {
            get => GetValue(ShowButtonSpinnerProperty);
            set => SetValue(ShowButtonSpinnerProperty, value);
        }

        /// <summary>
        /// Gets or sets the spinner's location.
        /// </summary>
        public Location ButtonSpinnerLocation
        {
            get => GetValue(ButtonSpinnerLocationProperty);
            set => SetValue(ButtonSpinnerLocationProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the spin
        /// buttons should be visible.
        /// </summary>
        public bool AllowSpin
        {
            get => GetValue(AllowSpinProperty);
            set => SetValue(AllowSpinProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to clip
        /// the value to fit within Min &amp; Max.
        /// </summary>
        public bool ClipValueToMinMax
        {
            get => GetValue(ClipValueToMinMaxProperty);
            set => SetValue(ClipValueToMinMaxProperty, value);
        }

        /// <summary>
        /// Gets or sets the watermark.
        /// </summary>
        public string Watermark
        {
            get => GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        /// <summary>
        /// Gets or sets the horizontal alignment
        /// of the hosted NumericUpDown.
        /// </summary>
        public HorizontalAlignment HorizontalContentAlignment
        {
            get => GetValue(HorizontalContentAlignmentProperty);
            set => SetValue(HorizontalContentAlignmentProperty, value);
        }

        /// <summary>
        /// Gets or sets the vertical alignment
        /// of the hosted NumericUpDown.
        /// </summary>
        public VerticalAlignment VerticalContentAlignment
        {
            get => GetValue(VerticalContentAlignmentProperty);
            set => SetValue(VerticalContentAlignmentProperty, value);
        }
        #endregion

        #region DependencyProperties

        /// <summary>
        /// Identifies the FormatString property.
        /// </summary>
        /// <value>The format string property.</value>
        public static readonly StyledProperty<string> FormatStringProperty =
            NumericUpDown.FormatStringProperty.AddOwner<DataGridNumericColumn>();

        /// <summary>
        /// Identifies the NumberFormat property.
        /// </summary>
        /// <value>The number format property.</value>
        public static readonly StyledProperty<NumberFormatInfo> NumberFormatProperty =
            NumericUpDown.NumberFormatProperty.AddOwner<DataGridNumericColumn>();

        /// <summary>
        /// Identifies the Min property.
        /// </summary>
        public static readonly StyledProperty<decimal> MinimumProperty =
            NumericUpDown.MinimumProperty.AddOwner<DataGridNumericColumn>();

        /// <summary>
        /// Identifies the Max property.
        /// </summary>
        public static readonly StyledProperty<decimal> MaximumProperty =
            NumericUpDown.MaximumProperty.AddOwner<DataGridNumericColumn>();

        /// <summary>
        /// Identifies the Increment property.
        /// </summary>
        /// <value>The increment property.</value>
        public static readonly StyledProperty<decimal> IncrementProperty =
            NumericUpDown.IncrementProperty.AddOwner<DataGridNumericColumn>();

        /// <summary>
        /// Identifies the ShowSpinner property.
        /// </summary>
        /// <value>The show spinner property.</value>
        public static readonly StyledProperty<bool> ShowButtonSpinnerProperty =
            ButtonSpinner.ShowButtonSpinnerProperty.AddOwner<DataGridNumericColumn>();

        /// <summary>
        /// Identifies the SpinnerLocation property.
        /// </summary>
        /// <value>The spinner location property.</value>
        public static readonly StyledProperty<Location> ButtonSpinnerLocationProperty =
            ButtonSpinner.ButtonSpinnerLocationProperty.AddOwner<DataGridNumericColumn>();

        /// <summary>
        /// Identifies the AllowSpin property.
        /// </summary>
        /// <value>The allow spin property.</value>
        public static readonly StyledProperty<bool> AllowSpinProperty =
            NumericUpDown.AllowSpinProperty.AddOwner<DataGridNumericColumn>();

        /// <summary>
        /// Identifies the ClipValueToMinMax property.
        /// </summary>
        /// <value>The clip value to minimum maximum property.</value>
        public static readonly StyledProperty<bool> ClipValueToMinMaxProperty =
            NumericUpDown.ClipValueToMinMaxProperty.AddOwner<DataGridNumericColumn>();

        /// <summary>
        /// Identifies the Watermark property.
        /// </summary>
        /// <value>The watermark property.</value>
        public static readonly StyledProperty<string> WatermarkProperty =
            NumericUpDown.WatermarkProperty.AddOwner<DataGridNumericColumn>();

        /// <summary>
        /// Identifies the HorizontalContentAlignment property.
        /// </summary>
        /// <value>The horizontal content alignment property.</value>
        public static readonly StyledProperty<HorizontalAlignment> HorizontalContentAlignmentProperty =
            ContentControl.HorizontalContentAlignmentProperty.AddOwner<DataGridNumericColumn>();

        /// <summary>
        /// Identifies the VerticalContentAlignment property.
        /// </summary>
        /// <value>The vertical content alignment property.</value>
        public static readonly StyledProperty<VerticalAlignment> VerticalContentAlignmentProperty =
            ContentControl.VerticalContentAlignmentProperty.AddOwner<DataGridNumericColumn>();

        /// <summary>
        /// These default overrides apply only to this column type: numbers right-align in both the
        /// cells and the summary cell, and the editor shows its spinner, allows spinning and clips
        /// typed values to the range, unless the column sets otherwise.
        /// </summary>
        static DataGridNumericColumn()
        {
            HorizontalContentAlignmentProperty.OverrideDefaultValue<DataGridNumericColumn>(HorizontalAlignment.Right);
            DataGridColumn.SummaryCellHorizontalContentAlignmentProperty
                .OverrideDefaultValue<DataGridNumericColumn>(HorizontalAlignment.Right);
            ShowButtonSpinnerProperty.OverrideDefaultValue<DataGridNumericColumn>(true);
            AllowSpinProperty.OverrideDefaultValue<DataGridNumericColumn>(true);
            ClipValueToMinMaxProperty.OverrideDefaultValue<DataGridNumericColumn>(true);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// In a derived class, sets the cell's editing style and content to be returned
        /// to the column's inherited CellStyle.
        /// </summary>
        /// <param name="change">The details of the property that changed.</param>
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            // Only the properties that the cell elements copy are forwarded, so each change
            // reaches the live cells through RefreshCellContent; a change to any other property
            // does not touch existing cells.
            if (change.Property == FormatStringProperty
                || change.Property == NumberFormatProperty
                || change.Property == MinimumProperty
                || change.Property == MaximumProperty
                || change.Property == IncrementProperty
                || change.Property == ShowButtonSpinnerProperty
                || change.Property == ButtonSpinnerLocationProperty
                || change.Property == AllowSpinProperty
                || change.Property == ClipValueToMinMaxProperty
                || change.Property == WatermarkProperty
                || change.Property == HorizontalContentAlignmentProperty
                || change.Property == VerticalContentAlignmentProperty)
            {
                NotifyPropertyChanged(change.Property.Name);
            }
        }

        /// <summary>
        /// Cancels an ongoing edit using the value that was in effect when editing began.
        /// </summary>
        /// <param name="editingElement">The element that the column displays for a cell in editing mode.</param>
        /// <param name="uneditedValue">The previous, unedited value in the cell being edited.</param>
        protected override void CancelCellEdit(Control editingElement, object uneditedValue)
        {
            // Elements that are not a NumericUpDown are left untouched.
            var numericUpDown = editingElement as NumericUpDown;
            if (numericUpDown != null)
            {
                // A value that is not a boxed decimal, such as an int or a double, becomes null
                // here and clears the editor instead of restoring it.
                numericUpDown.Value = uneditedValue as decimal?;
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets a control used to display a cell that is not in editing mode.
        /// </summary>
        /// <param name="cell">The cell for which to create new content.</param>
        /// <param name="dataItem">The data item to which this cell corresponds.</param>
        /// <returns>
        /// The new element instance.
        /// </returns>
        protected override Control GenerateElement(DataGridCell cell, object dataItem)
        {
            var textblock = new TextBlock
            {
                Name = "CellNumericTextBlock",
                VerticalAlignment = VerticalAlignment.Center
            };

            var themeValue = CellTextBlockTheme;
            if (themeValue != null)
                textblock.Theme = themeValue;

            SyncDisplayProperties(textblock);

            // The placeholder row for new items gets no binding, so its text stays empty rather
            // than showing a value read from the placeholder object.
            if (Binding != null && dataItem != DataGridCollectionView.NewItemPlaceholder)
            {
                // A plain Binding is rebuilt as one-way with the column's FormatString, so the
                // display text uses the same number format as the editor, while path and converter
                // are kept; any other binding kind is applied as it is, without that format.
                var baseBinding = Binding as Binding;
                if (baseBinding != null)
                {
                    var binding = new Binding
                    {
                        Path = baseBinding.Path,
                        Mode = BindingMode.OneWay,
                        StringFormat = FormatString,
                        Converter = baseBinding.Converter,
                        ConverterParameter = baseBinding.ConverterParameter
                    };

                    textblock.Bind(TextBlock.TextProperty, binding);
                }
                else
                {
                    textblock.Bind(TextBlock.TextProperty, Binding);
                }
            }

            return textblock;
        }

        /// <summary>
        /// When overridden in a derived class, gets a control that is bound to the column's EditingElementStyle.
        /// </summary>
        /// <param name="cell">The cell for which to create editing content.</param>
        /// <param name="dataItem">The data item to which this cell corresponds.</param>
        /// <returns>
        /// A new editing element.
        /// </returns>
        protected override Control GenerateEditingElementDirect(DataGridCell cell, object dataItem)
        {
            // The editor is not bound here, because the base column binds BindingTarget to the
            // column's Binding.
            var numericUpDown = new NumericUpDown
            {
                Name = "CellNumericUpDown"
            };
            var themeValue = CellNumericUpDownTheme;
            if (themeValue != null)
                numericUpDown.Theme = themeValue;

            SyncEditProperties(numericUpDown);

            return numericUpDown;
        }

        /// <summary>
        /// When overridden in a derived class, prepares the cell for editing by fetching
        /// the unedited value from the specified data item and preselecting numeric content in the specified editing
        /// element.
        /// </summary>
        /// <param name="editingElement">The element that the column displays for a cell in editing mode.</param>
        /// <param name="editingEventArgs">Information about the user gesture that is causing a cell to enter edit mode.</param>
        /// <returns>If validation succeeds, an unaltered clone of the cell's current value; if validation fails, the unedited value.</returns>
        protected override object PrepareCellForEdit(Control editingElement, RoutedEventArgs editingEventArgs)
        {
            var numericUpDown = editingElement as NumericUpDown;
            if (numericUpDown != null)
            {
                // The value read here is returned so that it can be handed back to CancelCellEdit
                // as the unedited value.
                var originalDecimal = numericUpDown.Value;

                // The inner TextBox exists only once the template has been applied; when it is not
                // found yet, no text is selected and focus is not moved.
                var textbox = numericUpDown.FindDescendantOfType<TextBox>();
                if (textbox != null)
                {
                    // Selecting everything before focusing means the first key typed replaces the
                    // whole number instead of being added to it.
                    textbox.SelectAll();
                    textbox.Focus();
                }

                return originalDecimal;
            }

            return null;
        }

        /// <summary>
        /// Updates the specified element according to the style properties of the column.
        /// </summary>
        /// <param name="element">The cell element used to display the specified model.</param>
        /// <param name="propertyName">The name of the property that changed.</param>
        internal protected override void RefreshCellContent(Control element, string propertyName)
        {
            // The element is cast only by type, so an unexpected element is passed to the base
            // column unchanged.
            if (element == null) throw new ArgumentNullException(nameof(element));

            var textBlock = element as TextBlock;
            if (textBlock != null)
            {
                SyncDisplayProperties(textBlock);
                return;
            }

            var numericUpDown = element as NumericUpDown;
            if (numericUpDown != null)
            {
                SyncEditProperties(numericUpDown);
                return;
            }

            base.RefreshCellContent(element, propertyName);
        }

        private void SyncDisplayProperties(TextBlock textBlock)
        {

            // Stretch has no matching text alignment, so it falls to the default case and the text
            // is right-aligned.
            textBlock.TextAlignment = HorizontalContentAlignment switch
            {
                HorizontalAlignment.Left => TextAlignment.Left,
                HorizontalAlignment.Center => TextAlignment.Center,
                HorizontalAlignment.Right => TextAlignment.Right,
                _ => TextAlignment.Right,
            };

            // Unless the column sets a vertical alignment itself, the text is centered, whatever
            // the property's inherited default is.
            textBlock.VerticalAlignment = IsSet(VerticalContentAlignmentProperty) ? VerticalContentAlignment : VerticalAlignment.Center;
        }

        private void SyncEditProperties(NumericUpDown numericUpDown)
        {
            // FormatString, NumberFormat and Watermark are copied only when the column has a
            // value, so an empty column setting leaves the editor's own default or theme value in
            // place.
            if (!String.IsNullOrEmpty(FormatString))
            {
                numericUpDown.FormatString = FormatString;
            }

            if (NumberFormat != null)
            {
                numericUpDown.NumberFormat = NumberFormat;
            }

            // Range and step are copied only when set on this column, so the editor keeps its own
            // defaults otherwise; this also means clearing a value on the column does not reset an
            // editor that has already received one.
            if (IsSet(MinimumProperty))
            {
                numericUpDown.Minimum = Minimum;
            }

            if (IsSet(MaximumProperty))
            {
                numericUpDown.Maximum = Maximum;
            }

            if (IsSet(IncrementProperty))
            {
                numericUpDown.Increment = Increment;
            }

            // These four are always copied, so the column's overridden defaults decide them even
            // when the column does not set them.
            numericUpDown.ShowButtonSpinner = ShowButtonSpinner;
            numericUpDown.ButtonSpinnerLocation = ButtonSpinnerLocation;
            numericUpDown.AllowSpin = AllowSpin;
            numericUpDown.ClipValueToMinMax = ClipValueToMinMax;

            if (!String.IsNullOrEmpty(Watermark))
            {
                numericUpDown.Watermark = Watermark;
            }

            numericUpDown.HorizontalContentAlignment = HorizontalContentAlignment;
            // The vertical alignment is passed through the helper instead of being assigned like
            // the horizontal alignment above.
            DataGridHelper.SyncColumnProperty(this, numericUpDown, NumericUpDown.VerticalContentAlignmentProperty, VerticalContentAlignmentProperty);
        }
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// A Lazy caches whatever its factory returns, null included, so the factory runs only once
        /// the column belongs to a grid; earlier calls return null without creating the value, and
        /// a later call still resolves the theme.
        /// </summary>
        private ControlTheme GetThemeValue(Lazy<ControlTheme> themeCache)
        {
            if (themeCache.IsValueCreated)
            {
                return themeCache.Value;
            }

            // When the data grid is null then we are unable to get the
            // value but don't want to cache a null value.
            if (OwningGrid == null)
            {
                return null;
            }

            return themeCache.Value;
        }

        #endregion Private Methods
    }
}
