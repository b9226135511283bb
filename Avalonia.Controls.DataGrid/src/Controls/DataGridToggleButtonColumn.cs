using Avalonia.Collections;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;

namespace Avalonia.Controls
{
    /// <summary>
    /// Represents a column that hosts <see cref="ToggleButton"/> controls in cells for editing.
    /// </summary>
    internal class DataGridToggleButtonColumn : DataGridBoundColumn
    {
        /// <summary>
        /// Gets or sets the content when the <see cref="ToggleButton"/> is in its default state.
        /// </summary>
        public static readonly StyledProperty<object> ContentProperty =
            ContentControl.ContentProperty.AddOwner<DataGridToggleButtonColumn>();

        /// <summary>
        /// Gets or sets the content when the <see cref="ToggleButton"/> is checked.
        /// </summary>
        /// <returns>The value of this property is defined by a derived class.</returns>
        public static readonly StyledProperty<object> CheckedContentProperty =
            AvaloniaProperty.Register<DataGridToggleButtonColumn, object>(nameof(CheckedContent));

        /// <summary>
        /// Gets or sets the content when the <see cref="ToggleButton"/> is unchecked.
        /// </summary>
        /// <returns>The value of this property is defined by a derived class.</returns>
        public static readonly StyledProperty<object> UncheckedContentProperty =
            AvaloniaProperty.Register<DataGridToggleButtonColumn, object>(nameof(UncheckedContent));

        /// <summary>
        /// Gets or sets a value indicating whether the editing <see cref="ToggleButton"/> can support
        /// three states rather than two.
        /// </summary>
        /// <returns>true if the editing <see cref="ToggleButton"/> can support
        /// three states rather than two; otherwise, false. The default value is false.</returns>
        public static readonly StyledProperty<bool> IsThreeStateProperty =
            ToggleButton.IsThreeStateProperty.AddOwner<DataGridToggleButtonColumn>();

        /// <summary>
        /// Gets or sets a value that indicates how an element reacts when the mouse pointer passes
        /// over it, is pressed, and is released.
        /// </summary>
        /// <returns>A value of the enumeration. The default value is Press.</returns>
        public static readonly StyledProperty<ClickMode> ClickModeProperty =
            Button.ClickModeProperty.AddOwner<DataGridToggleButtonColumn>();

        /// <summary>
        /// The display button of the current cell; only this one is enabled, and the space key acts
        /// on it.
        /// </summary>
        private ToggleButton _currentToggleButton;
        /// <summary>
        /// The grid whose events this column has subscribed to, kept so the handlers can be removed
        /// from that same grid.
        /// </summary>
        private DataGrid _owningGrid;
        private readonly Lazy<ControlTheme> _cellToggleButtonTheme;

        /// <summary>
        /// Gets the theme resource for the cell <see cref="ToggleButton"/> control.
        /// </summary>
        protected ControlTheme CellToggleButtonTheme => GetThemeValue(_cellToggleButtonTheme);

        public DataGridToggleButtonColumn()
        {
            // Cells are bound through IsChecked, so the bound value must convert to a nullable
            // bool.
            BindingTarget = ToggleButton.IsCheckedProperty;
            _cellToggleButtonTheme = new Lazy<ControlTheme>(() =>
                GetColumnControlTheme("DataGridCellToggleButtonTheme"));
        }

        /// <summary>
        /// Gets or sets the content when the <see cref="ToggleButton"/> is in its default state.
        /// </summary>
        /// <returns>The value of this property is defined by a derived class.</returns>
        [AssignBinding]
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// See <see cref="CheckedContentProperty"/>.
        /// </summary>
        [AssignBinding]
        public object CheckedContent
        {
            get { return GetValue(CheckedContentProperty); }
            set { SetValue(CheckedContentProperty, value); }
        }

        /// <summary>
        /// See <see cref="UncheckedContentProperty"/>.
        /// </summary>
        [AssignBinding]
        public object UncheckedContent
        {
            get { return GetValue(UncheckedContentProperty); }
            set { SetValue(UncheckedContentProperty, value); }
        }

        /// <summary>
        /// See <see cref="IsThreeStateProperty"/>.
        /// </summary>
        public bool IsThreeState
        {
            get { return GetValue(IsThreeStateProperty); }
            set { SetValue(IsThreeStateProperty, value); }
        }

        /// <summary>
        /// See <see cref="ClickModeProperty"/>.
        /// </summary>
        public ClickMode ClickMode
        {
            get { return GetValue(ClickModeProperty); }
            set { SetValue(ClickModeProperty, value); }
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == ContentProperty ||
                change.Property == CheckedContentProperty ||
                change.Property == UncheckedContentProperty ||
                change.Property == IsThreeStateProperty ||
                change.Property == ClickModeProperty)
            {
                NotifyPropertyChanged(change.Property.Name);
            }
        }

        /// <summary>
        /// Called when a cell editing gets canceled.
        /// </summary>
        /// <param name="editingElement">The <see cref="ToggleButton"/> control that was used in the editing cell.</param>
        /// <param name="uneditedValue">The original value that was displayed before editing in the cell began.</param>
        protected override void CancelCellEdit(Control editingElement, object uneditedValue)
        {
            if (editingElement is ToggleButton toggleButton)
            {
                // A direct cast: a null unedited value gives the indeterminate state, and a value
                // of another type throws.
                toggleButton.IsChecked = (bool?)uneditedValue;
            }
        }

        /// <summary>
        /// Called when the cell goes into editing mode.
        /// </summary>
        /// <param name="cell">The cell that is being edited.</param>
        /// <param name="dataItem">The data item represented by the row that contains the passed-in cell.</param>
        /// <returns>A new <see cref="ToggleButton"/> control that is used to edit the cell.</returns>
        protected override Control GenerateEditingElementDirect(DataGridCell cell, object dataItem)
        {
            ToggleButton toggleButton = new ToggleButton
            {
                Margin = new Thickness()
            };
            if (CellToggleButtonTheme is {} theme)
            {
                toggleButton.Theme = theme;
            }

            ConfigureToggleButton(toggleButton);
            return toggleButton;
        }

        /// <summary>
        /// Called when the cell content is requested to be fetched.
        /// </summary>
        /// <param name="cell">The cell container.</param>
        /// <param name="dataItem">The data item in the cell container's row.</param>
        /// <returns>The <see cref="ToggleButton"/> element that is used to display the cell.</returns>
        protected override Control GenerateElement(DataGridCell cell, object dataItem)
        {
            // Display buttons stay disabled except in the current cell, and never take pointer
            // input themselves; clicks reach the column through the grid.
            bool isEnabled = false;

            ToggleButton toggleButton = new ToggleButton();

            if (CellToggleButtonTheme is { } theme)
            {
                toggleButton.Theme = theme;
            }

            // The subscription in EnsureOwningGrid must happen before the current-cell check so
            // later current-cell changes update which button is enabled.
            if (EnsureOwningGrid() &&
                cell.RowIndex != -1 &&
                cell.ColumnIndex != -1 &&
                cell.OwningRow != null &&
                cell.OwningRow.Slot == OwningGrid.CurrentSlot &&
                cell.ColumnIndex == OwningGrid.CurrentColumnIndex)
            {
                isEnabled = true;
                // Only one display button may be enabled at a time, so the previous current button
                // is disabled before this one takes its place.
                if (_currentToggleButton != null)
                {
                    _currentToggleButton.IsEnabled = false;
                }
                _currentToggleButton = toggleButton;
            }
            toggleButton.IsEnabled = isEnabled;
            toggleButton.IsHitTestVisible = false;

            ConfigureToggleButton(toggleButton);

            // The placeholder row for new items shows an unbound button.
            if (Binding != null && dataItem != DataGridCollectionView.NewItemPlaceholder)
            {
                toggleButton.Bind(BindingTarget, Binding);
            }

            return toggleButton;
        }

        /// <summary>
        /// Called when the cell goes into editing mode.
        /// </summary>
        /// <param name="editingElement">The element returned by <see cref="GenerateEditingElementDirect"/>.</param>
        /// <param name="editingEventArgs">Can be null. Not used in <see cref="DataGridToggleButtonColumn"/>.</param>
        /// <returns>
        /// The default effective value of the <see cref="ToggleButton.IsCheckedProperty"/> dependency property, which
        /// is directly after the call to <see cref="GenerateEditingElementDirect"/>.
        /// </returns>
        protected override object PrepareCellForEdit(Control editingElement, RoutedEventArgs editingEventArgs)
        {
            if (editingElement is ToggleButton toggleButton)
            {
                var isChecked = toggleButton.IsChecked;
                // A pointer press that started editing also toggles the value, but only when the
                // press lies inside the button; keyboard or other entry into edit leaves the value
                // unchanged.
                if (editingEventArgs is PointerPressedEventArgs args)
                {
                    void ToggleIfPointerInside()
                    {
                        Point mousePosition = args.GetPosition(toggleButton);
                        Rect bounds = new Rect(0, 0, toggleButton.Bounds.Width, toggleButton.Bounds.Height);

                        if (bounds.Contains(mousePosition))
                        {
                            bool? currentValue = toggleButton.IsChecked;
                            // Three-state buttons cycle null, false, true, then back to null.
                            // Two-state buttons invert the value and leave null as null.
                            if (toggleButton.IsThreeState)
                            {
                                if (currentValue == null)
                                {
                                    toggleButton.IsChecked = false;
                                }
                                else if (currentValue.Value == false)
                                {
                                    toggleButton.IsChecked = true;
                                }
                                else
                                {
                                    toggleButton.IsChecked = null;
                                }
                            }
                            else
                            {
                                toggleButton.IsChecked = currentValue == null ? null : !currentValue.Value;
                            }
                        }
                    }

                    // A freshly created button has no size until its first layout, so the hit test
                    // is deferred to the first layout pass that gives it a size, and the handler
                    // then removes itself so it runs once.
                    if (toggleButton.Bounds.Width == 0 && toggleButton.Bounds.Height == 0)
                    {
                        EventHandler onLayoutUpdated = null;
                        onLayoutUpdated = (sender, e) =>
                        {
                            if (toggleButton.Bounds.Width != 0 || toggleButton.Bounds.Height != 0)
                            {
                                toggleButton.LayoutUpdated -= onLayoutUpdated;
                                ToggleIfPointerInside();
                            }
                        };
                        toggleButton.LayoutUpdated += onLayoutUpdated;
                    }
                    else
                    {
                        ToggleIfPointerInside();
                    }
                }
                // The value from before any toggle is returned so a cancel restores the original
                // state.
                return isChecked;
            }
            return false;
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
            if (element is ToggleButton toggleButton)
            {
                ConfigureToggleButton(toggleButton);
                return;
            }

            // Unlike the time column, this column accepts only ToggleButton elements here and
            // throws for anything else.
            throw DataGridError.DataGrid.ValueIsNotAnInstanceOf(nameof(element), typeof(ToggleButton));
        }

        /// <summary>
        /// When this column is removed from its grid, every grid subscription made in
        /// EnsureOwningGrid is dropped so the grid no longer calls into the column.
        /// </summary>
        private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems.Contains(this) && _owningGrid != null)
            {
                _owningGrid.ColumnsInternal.CollectionChanged -= Columns_CollectionChanged;
                _owningGrid.CurrentCellChanged -= OwningGrid_CurrentCellChanged;
                _owningGrid.KeyDown -= OwningGrid_KeyDown;
                _owningGrid.LoadingRow -= OwningGrid_LoadingRow;
                _owningGrid = null;
            }
        }

        private void ConfigureToggleButton(ToggleButton toggleButton)
        {
            toggleButton.HorizontalAlignment = HorizontalAlignment.Center;
            toggleButton.VerticalAlignment = VerticalAlignment.Center;
            toggleButton.IsThreeState = IsThreeState;
            toggleButton.ClickMode = ClickMode;

            // The handler is removed first so repeated configuration of the same button never
            // attaches it twice.
            toggleButton.PropertyChanged -= ToggleButton_PropertyChanged;

            // Checked and unchecked content apply only when both are set; then the content follows
            // IsChecked. Otherwise Content is used, and with none of them set the content is
            // cleared.
            if (CheckedContent != null && UncheckedContent != null)
            {
                UpdateToggleButtonContent(toggleButton);
                toggleButton.PropertyChanged += ToggleButton_PropertyChanged;
            }
            else if (Content != null)
            {
                ApplyValueOrBinding(toggleButton, ContentControl.ContentProperty, Content);
            }
            else
            {
                toggleButton.ClearValue(ContentControl.ContentProperty);
            }
        }

        private void ToggleButton_PropertyChanged(object sender, AvaloniaPropertyChangedEventArgs e)
        {
            if (e.Property == ToggleButton.IsCheckedProperty &&
                sender is ToggleButton toggleButton)
            {
                UpdateToggleButtonContent(toggleButton);
            }
        }

        private void UpdateToggleButtonContent(ToggleButton toggleButton)
        {
            // IsChecked equal to null counts as unchecked here, so the indeterminate state shows
            // UncheckedContent.
            ApplyValueOrBinding(
                toggleButton,
                ContentControl.ContentProperty,
                toggleButton.IsChecked == true ? CheckedContent : UncheckedContent);
        }

        private static void ApplyValueOrBinding(AvaloniaObject target, AvaloniaProperty property, object value)
        {
            // Clearing first removes any earlier binding or value, so switching between a binding
            // and a plain value leaves nothing stale; a null value leaves the property cleared.
            target.ClearValue(property);

            if (value is BindingBase binding)
            {
                ApplyBinding(target, property, binding);
            }
            else if (value is not null)
            {
                target.SetValue(property, value);
            }
        }

        private static void ApplyBinding(AvaloniaObject target, AvaloniaProperty property, BindingBase binding)
        {
            if (binding is null)
            {
                return;
            }

            target.Bind(property, binding);
        }

        /// <summary>
        /// Subscribes once per grid: a repeat call with the same grid only returns true, and a new
        /// grid is subscribed when OwningGrid changes. Returns false while the column has no grid.
        /// </summary>
        private bool EnsureOwningGrid()
        {
            DataGrid owningGrid = OwningGrid;
            if (owningGrid != null)
            {
                if (owningGrid != _owningGrid)
                {
                    _owningGrid = owningGrid;
                    owningGrid.ColumnsInternal.CollectionChanged += Columns_CollectionChanged;
                    owningGrid.CurrentCellChanged += OwningGrid_CurrentCellChanged;
                    owningGrid.KeyDown += OwningGrid_KeyDown;
                    owningGrid.LoadingRow += OwningGrid_LoadingRow;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// The old current button is always disabled; a new one is enabled only when this column
        /// holds the current cell and its row is displayed. If the row is displayed but its cell
        /// holds no ToggleButton, the current button becomes null.
        /// </summary>
        private void OwningGrid_CurrentCellChanged(object sender, DataGridCurrentCellChangedEventArgs e)
        {
            if (_currentToggleButton != null)
            {
                _currentToggleButton.IsEnabled = false;
            }
            if (OwningGrid != null)
            {
                if (OwningGrid.CurrentColumn == this && OwningGrid.IsSlotVisible(OwningGrid.CurrentSlot))
                {
                    DataGridRow row = OwningGrid.DisplayData.GetDisplayedElement(OwningGrid.CurrentSlot) as DataGridRow;
                    if (row != null)
                    {
                        ToggleButton toggleButton = GetCellContent(row) as ToggleButton;
                        if (toggleButton != null)
                        {
                            toggleButton.IsEnabled = true;
                        }
                        _currentToggleButton = toggleButton;
                    }
                }
            }
        }

        /// <summary>
        /// Space toggles with the same cycle as a pointer press and is marked handled so the grid
        /// does not act on it; nothing happens when the current button is missing or disabled.
        /// </summary>
        private void OwningGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space &&
                OwningGrid.CurrentColumn == this &&
                _currentToggleButton != null &&
                _currentToggleButton.IsEnabled)
            {
                if (_currentToggleButton.IsThreeState)
                {
                    if (_currentToggleButton.IsChecked == null)
                    {
                        _currentToggleButton.IsChecked = false;
                    }
                    else
                    {
                        if ((bool)_currentToggleButton.IsChecked == false)
                        {
                            _currentToggleButton.IsChecked = true;
                        }
                        else
                        {
                            _currentToggleButton.IsChecked = null;
                        }
                    }
                }
                else
                {
                    _currentToggleButton.IsChecked = _currentToggleButton.IsChecked == null ? null : !_currentToggleButton.IsChecked;
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// A row loaded into the current slot re-enables its button when this column holds the
        /// current cell, since virtualised rows create new cell content that would otherwise stay
        /// disabled; the earlier current button is disabled.
        /// </summary>
        private void OwningGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (e.Row.Slot == OwningGrid.CurrentSlot &&
                OwningGrid.CurrentColumn == this &&
                e.Row.Cells[Index].Content is ToggleButton toggleButton)
            {
                if (_currentToggleButton != null)
                {
                    _currentToggleButton.IsEnabled = false;
                }
                toggleButton.IsEnabled = true;
                _currentToggleButton = toggleButton;
            }
        }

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
    }
}
