using System;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;

namespace Avalonia.Controls
{
    /// <summary>
    /// Provides a way to host a column of ProgressBar-style (read-only) cells in a data grid.
    /// This is ideal for displaying numeric values as visual progress indicators.
    /// </summary>
    /// <seealso cref="Avalonia.Controls.DataGridColumn" />
    internal class DataGridProgressBarColumn : DataGridBoundColumn
    {
        #region Private Fields
        private readonly Lazy<ControlTheme> _cellProgressBarTheme;
        #endregion

        #region Protected Properties
        /// <summary>
        /// Gets the default ProgressBar style to use for cells using this DataGridProgressBarColumn.
        /// </summary>
        protected ControlTheme CellProgressBarTheme => GetThemeValue(_cellProgressBarTheme);

        #endregion Protected Properties

        /// <summary>
        /// The column's Binding drives RangeBase.Value; the cells are ProgressBars in both display
        /// and edit mode.
        /// </summary>
        public DataGridProgressBarColumn()
            : base()
        {
            BindingTarget = RangeBase.ValueProperty;
            _cellProgressBarTheme = new Lazy<ControlTheme>(() => GetColumnControlTheme("DataGridCellProgressBarTheme"));
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the minimum value of the ProgressBar range.
        /// </summary>
        public double Minimum
        {
            get => GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        /// <summary>
        /// Gets or sets the maximum value of the ProgressBar range.
        /// </summary>
        public double Maximum
        {
            get => GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the percentage as text over the progress bar.
        /// </summary>
        public bool ShowProgressText
        {
            get => GetValue(ShowProgressTextProperty);
            set => SetValue(ShowProgressTextProperty, value);
        }

        /// <summary>
        /// Gets or sets the format string for the progress text.
        /// </summary>
        public string ProgressTextFormat
        {
            get => GetValue(ProgressTextFormatProperty);
            set => SetValue(ProgressTextFormatProperty, value);
        }

        /// <summary>
        /// Gets or sets the foreground brush for the progress bar.
        /// </summary>
        public IBrush Foreground
        {
            get => GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        /// <summary>
        /// Gets or sets the background brush for the progress bar.
        /// </summary>
        public IBrush Background
        {
            get => GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }

        /// <summary>
        /// Gets or sets the height of the progress bar.
        /// </summary>
        public double Height
        {
            get => GetValue(HeightProperty);
            set => SetValue(HeightProperty, value);
        }

        #endregion

        #region DependencyProperties

        /// <summary>
        /// Identifies the Minimum property.
        /// </summary>
        public static readonly StyledProperty<double> MinimumProperty =
            RangeBase.MinimumProperty.AddOwner<DataGridProgressBarColumn>();

        /// <summary>
        /// Identifies the Maximum property.
        /// </summary>
        public static readonly StyledProperty<double> MaximumProperty =
            RangeBase.MaximumProperty.AddOwner<DataGridProgressBarColumn>();

        /// <summary>
        /// Identifies the ShowProgressText property.
        /// </summary>
        public static readonly StyledProperty<bool> ShowProgressTextProperty =
            ProgressBar.ShowProgressTextProperty.AddOwner<DataGridProgressBarColumn>();

        /// <summary>
        /// Identifies the ProgressTextFormat property.
        /// </summary>
        public static readonly StyledProperty<string> ProgressTextFormatProperty =
            ProgressBar.ProgressTextFormatProperty.AddOwner<DataGridProgressBarColumn>();

        /// <summary>
        /// Identifies the Foreground property.
        /// </summary>
        public static readonly StyledProperty<IBrush> ForegroundProperty =
            TemplatedControl.ForegroundProperty.AddOwner<DataGridProgressBarColumn>();

        /// <summary>
        /// Identifies the Background property.
        /// </summary>
        public static readonly StyledProperty<IBrush> BackgroundProperty =
            TemplatedControl.BackgroundProperty.AddOwner<DataGridProgressBarColumn>();

        /// <summary>
        /// Identifies the Height property.
        /// </summary>
        public static readonly StyledProperty<double> HeightProperty =
            AvaloniaProperty.Register<DataGridProgressBarColumn, double>(
                nameof(Height),
                defaultValue: double.NaN);

        /// <summary>
        /// The bar runs from 0 to 100 by default, so percentage values display directly; a value of
        /// 42 fills 42% of the bar.
        /// </summary>
        static DataGridProgressBarColumn()
        {
            MinimumProperty.OverrideDefaultValue<DataGridProgressBarColumn>(0);
            MaximumProperty.OverrideDefaultValue<DataGridProgressBarColumn>(100);
            ShowProgressTextProperty.OverrideDefaultValue<DataGridProgressBarColumn>(false);
            // In the default text format, index 1 is used with "0", so a value of 42.6 on a 0 to
            // 100 range shows "43%" once ShowProgressText is on.
            ProgressTextFormatProperty.OverrideDefaultValue<DataGridProgressBarColumn>("{1:0}%");
        }
        #endregion

        #region Public Overrides
        /// <summary>
        /// Gets or sets a value indicating whether users can edit values in the column.
        /// ProgressBar columns are always read-only.
        /// </summary>
        public override bool IsReadOnly
        {
            // The getter always returns true, so the grid never takes these cells into edit mode,
            // and anything the setter receives is dropped.
            get => true;
            set { /* Ignored - always read-only */ }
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

            // The properties listed are the ones SyncProgressBarProperties copies, so each change
            // is pushed into the cells that already exist.
            if (change.Property == MinimumProperty
                || change.Property == MaximumProperty
                || change.Property == ShowProgressTextProperty
                || change.Property == ProgressTextFormatProperty
                || change.Property == ForegroundProperty
                || change.Property == BackgroundProperty
                || change.Property == HeightProperty)
            {
                NotifyPropertyChanged(change.Property.Name);
            }
        }

        /// <summary>
        /// Cancels an ongoing edit using the value that was in effect when editing began.
        /// This method is not used for ProgressBar columns as they are read-only.
        /// </summary>
        /// <param name="editingElement">The element that the column displays for a cell in editing mode.</param>
        /// <param name="uneditedValue">The previous, unedited value in the cell being edited.</param>
        protected override void CancelCellEdit(Control editingElement, object uneditedValue)
        {
            // ProgressBar columns are read-only, so no editing support is needed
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
            var progressBar = new ProgressBar
            {
                Name = "CellProgressBar",
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };

            var themeValue = CellProgressBarTheme;
            if (themeValue != null)
                progressBar.Theme = themeValue;

            SyncProgressBarProperties(progressBar);

            // The placeholder row for new items gets no binding, so its bar stays at the control's
            // default value.
            if (Binding != null && dataItem != DataGridCollectionView.NewItemPlaceholder)
            {
                // The column's Binding is applied unchanged; values outside Minimum and Maximum
                // are left for the ProgressBar to handle.
                progressBar.Bind(RangeBase.ValueProperty, Binding);
            }

            return progressBar;
        }

        /// <summary>
        /// When overridden in a derived class, gets a control that is bound to the column's EditingElementStyle.
        /// For ProgressBar columns, this returns the same control as GenerateElement since no editing is supported.
        /// </summary>
        /// <param name="cell">The cell for which to create editing content.</param>
        /// <param name="dataItem">The data item to which this cell corresponds.</param>
        /// <returns>
        /// The same element as GenerateElement, since ProgressBar columns do not support editing.
        /// </returns>
        protected override Control GenerateEditingElementDirect(DataGridCell cell, object dataItem)
        {
            // ProgressBar columns are read-only, so the editing element is the same as the generated element
            return GenerateElement(cell, dataItem);
        }

        /// <summary>
        /// When overridden in a derived class, prepares the cell for editing.
        /// This method is not used for ProgressBar columns as they are read-only.
        /// </summary>
        /// <param name="editingElement">The element that the column displays for a cell in editing mode.</param>
        /// <param name="editingEventArgs">Information about the user gesture that is causing a cell to enter edit mode.</param>
        /// <returns>Always returns null since ProgressBar columns do not support editing.</returns>
        protected override object PrepareCellForEdit(Control editingElement, RoutedEventArgs editingEventArgs)
        {
            return null;
        }

        /// <summary>
        /// Updates the specified element according to the style properties of the column.
        /// </summary>
        /// <param name="element">The cell element used to display the specified model.</param>
        /// <param name="propertyName">The name of the property that changed.</param>
        internal protected override void RefreshCellContent(Control element, string propertyName)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));

            var progressBar = element as ProgressBar;
            if (progressBar != null)
            {
                SyncProgressBarProperties(progressBar);
                return;
            }

            base.RefreshCellContent(element, propertyName);
        }

        /// <summary>
        /// Synchronizes the ProgressBar properties with the column properties.
        /// </summary>
        /// <param name="progressBar">The ProgressBar to synchronize.</param>
        private void SyncProgressBarProperties(ProgressBar progressBar)
        {
            // Minimum, Maximum and the text settings are always copied, so the column defaults of
            // 0, 100 and no text replace whatever the ProgressBar or its theme would otherwise
            // use.
            progressBar.Minimum = Minimum;
            progressBar.Maximum = Maximum;
            progressBar.ShowProgressText = ShowProgressText;
            progressBar.ProgressTextFormat = ProgressTextFormat;

            // The brushes are copied only when the column has one, so a null column brush leaves
            // the theme brush in place.
            if (Foreground != null)
            {
                progressBar.Foreground = Foreground;
            }

            if (Background != null)
            {
                progressBar.Background = Background;
            }

            // NaN, which is the registered default, means no height was set, so the bar keeps its
            // themed or automatic height.
            if (!double.IsNaN(Height))
            {
                progressBar.Height = Height;
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// The factory runs only once the column belongs to a grid, because a Lazy keeps its first
        /// result and would otherwise cache a null theme for good.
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
