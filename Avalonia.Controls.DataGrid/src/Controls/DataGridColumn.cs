using System;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Styling;

namespace Avalonia.Controls
{
    /// <summary>
    /// Represents a column of a <see cref="DataGrid"/>: it creates the display and editing elements of
    /// its cells and keeps the displayed elements in step with its own properties.
    /// </summary>
    public abstract class DataGridColumn : AvaloniaObject
    {
        private bool _isReadOnly;

        /// <summary>
        /// Identifies the SummaryCellHorizontalContentAlignment property.
        /// </summary>
        public static readonly StyledProperty<HorizontalAlignment> SummaryCellHorizontalContentAlignmentProperty =
            AvaloniaProperty.Register<DataGridColumn, HorizontalAlignment>(nameof(SummaryCellHorizontalContentAlignment));

        /// <summary>
        /// Gets or sets the horizontal alignment of the content of the column's summary cell.
        /// </summary>
        public HorizontalAlignment SummaryCellHorizontalContentAlignment
        {
            get => GetValue(SummaryCellHorizontalContentAlignmentProperty);
            set => SetValue(SummaryCellHorizontalContentAlignmentProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether users can edit values in the column.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get => _isReadOnly;
            set => _isReadOnly = value;
        }

        /// <summary>
        /// Gets the position of the column in its grid's columns, or -1 when it belongs to no grid.
        /// </summary>
        public int Index { get; internal set; } = -1;

        /// <summary>
        /// Gets the grid the column belongs to, or null.
        /// </summary>
        internal DataGrid OwningGrid { get; set; }

        /// <summary>
        /// Gets the element shown in this column's cell of the given row (the editing element while the
        /// cell is being edited), or null when the column belongs to no grid.
        /// </summary>
        public Control GetCellContent(DataGridRow dataGridRow)
        {
            if (dataGridRow == null) throw new ArgumentNullException(nameof(dataGridRow));
            if (OwningGrid == null || Index < 0 || Index >= dataGridRow.Cells.Count)
                return null;
            return dataGridRow.Cells[Index].Content as Control;
        }

        /// <summary>
        /// Has the owning grid refresh the elements of this column's displayed cells after a change of
        /// the named column property.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            OwningGrid?.RefreshColumnElements(this, propertyName);
        }

        /// <summary>
        /// Looks the theme up by key in the owning grid's resources (and its ancestors'); null without a
        /// grid or a matching theme.
        /// </summary>
        protected ControlTheme GetColumnControlTheme(string key)
        {
            return OwningGrid != null && OwningGrid.TryFindResource(key, out var value) ? value as ControlTheme : null;
        }

        /// <summary>
        /// Updates a cell element after a column property changed; the base column has nothing to update.
        /// </summary>
        protected internal virtual void RefreshCellContent(Control element, string propertyName)
        {
        }

        /// <summary>
        /// Restores the editing element to the value it had when editing began.
        /// </summary>
        protected virtual void CancelCellEdit(Control editingElement, object uneditedValue)
        {
        }

        /// <summary>
        /// Creates the element that displays a cell that is not being edited.
        /// </summary>
        protected abstract Control GenerateElement(DataGridCell cell, object dataItem);

        /// <summary>
        /// Creates the element that edits a cell.
        /// </summary>
        protected abstract Control GenerateEditingElement(DataGridCell cell, object dataItem);

        /// <summary>
        /// Prepares the editing element and returns the unedited value that a cancel restores.
        /// </summary>
        protected abstract object PrepareCellForEdit(Control editingElement, RoutedEventArgs editingEventArgs);

        internal Control GenerateElementInternal(DataGridCell cell, object dataItem) => GenerateElement(cell, dataItem);

        internal Control GenerateEditingElementInternal(DataGridCell cell, object dataItem) => GenerateEditingElement(cell, dataItem);

        internal object PrepareCellForEditInternal(Control editingElement, RoutedEventArgs editingEventArgs) =>
            PrepareCellForEdit(editingElement, editingEventArgs);

        internal void CancelCellEditInternal(Control editingElement, object uneditedValue) =>
            CancelCellEdit(editingElement, uneditedValue);
    }
}
