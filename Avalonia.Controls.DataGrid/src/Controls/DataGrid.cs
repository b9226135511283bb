using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;

namespace Avalonia.Controls
{
    /// <summary>
    /// Displays items in rows of cells, one per column. Every item gets a displayed row (slot = item
    /// index); one cell at a time is current and can be edited.
    /// </summary>
    public class DataGrid : TemplatedControl
    {
        private IEnumerable _itemsSource;
        private DataGridCell _editingCell;
        private object _uneditedValue;

        public DataGrid()
        {
            ColumnsInternal = new ObservableCollection<DataGridColumn>();
            ColumnsInternal.CollectionChanged += ColumnsInternal_CollectionChanged;
            DisplayData = new DataGridDisplayData();
        }

        /// <summary>
        /// Occurs when the current cell moves.
        /// </summary>
        public event EventHandler<DataGridCurrentCellChangedEventArgs> CurrentCellChanged;

        /// <summary>
        /// Occurs when a row has been created for an item, before it is used.
        /// </summary>
        public event EventHandler<DataGridRowEventArgs> LoadingRow;

        /// <summary>
        /// Gets the grid's columns.
        /// </summary>
        public ObservableCollection<DataGridColumn> Columns => ColumnsInternal;

        internal ObservableCollection<DataGridColumn> ColumnsInternal { get; }

        internal DataGridDisplayData DisplayData { get; }

        /// <summary>
        /// Gets or sets the items shown as rows.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                _itemsSource = value;
                LoadRows();
            }
        }

        /// <summary>
        /// Gets the column of the current cell, or null.
        /// </summary>
        public DataGridColumn CurrentColumn =>
            CurrentColumnIndex >= 0 && CurrentColumnIndex < ColumnsInternal.Count ? ColumnsInternal[CurrentColumnIndex] : null;

        internal int CurrentColumnIndex { get; private set; } = -1;

        internal int CurrentSlot { get; private set; } = -1;

        internal bool IsSlotVisible(int slot) => DisplayData.GetDisplayedElement(slot) != null;

        /// <summary>
        /// Makes the cell at the column index and slot current, committing an edit in progress.
        /// </summary>
        internal void SetCurrentCell(int columnIndex, int slot)
        {
            if (columnIndex == CurrentColumnIndex && slot == CurrentSlot)
                return;
            CommitEdit();
            CurrentColumnIndex = columnIndex;
            CurrentSlot = slot;
            CurrentCellChanged?.Invoke(this, new DataGridCurrentCellChangedEventArgs());
        }

        /// <summary>
        /// Puts the current cell into edit mode: its column's editing element replaces the display
        /// element and is prepared with the gesture that started the edit.
        /// </summary>
        /// <returns>false when there is no current cell or its column is read-only.</returns>
        public bool BeginEdit(RoutedEventArgs editingEventArgs = null)
        {
            if (_editingCell != null)
                return true;
            var column = CurrentColumn;
            if (column == null || column.IsReadOnly || DisplayData.GetDisplayedElement(CurrentSlot) is not DataGridRow row)
                return false;

            var cell = row.Cells[column.Index];
            var element = column.GenerateEditingElementInternal(cell, row.DataContext);
            cell.Content = element;
            _editingCell = cell;
            _uneditedValue = column.PrepareCellForEditInternal(element, editingEventArgs);
            return true;
        }

        /// <summary>
        /// Ends the edit of the current cell, restoring the unedited value, and shows the display element again.
        /// </summary>
        public bool CancelEdit()
        {
            var cell = _editingCell;
            if (cell == null)
                return false;
            _editingCell = null;
            cell.OwningColumn.CancelCellEditInternal(cell.Content as Control, _uneditedValue);
            cell.Content = cell.OwningColumn.GenerateElementInternal(cell, cell.OwningRow.DataContext);
            return true;
        }

        /// <summary>
        /// Ends the edit of the current cell, keeping the edited value, and shows the display element again.
        /// </summary>
        public bool CommitEdit()
        {
            var cell = _editingCell;
            if (cell == null)
                return false;
            _editingCell = null;
            cell.Content = cell.OwningColumn.GenerateElementInternal(cell, cell.OwningRow.DataContext);
            return true;
        }

        /// <summary>
        /// Passes a change of a column property to the column's displayed cell elements.
        /// </summary>
        internal void RefreshColumnElements(DataGridColumn column, string propertyName)
        {
            foreach (var row in DisplayData.Rows)
            {
                if (column.Index >= 0 && column.Index < row.Cells.Count && row.Cells[column.Index].Content is Control element)
                {
                    column.RefreshCellContent(element, propertyName);
                }
            }
        }

        private void ColumnsInternal_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (DataGridColumn column in e.OldItems)
                {
                    column.OwningGrid = null;
                    column.Index = -1;
                }
            }
            if (e.NewItems != null)
            {
                foreach (DataGridColumn column in e.NewItems)
                {
                    column.OwningGrid = this;
                }
            }
            for (int i = 0; i < ColumnsInternal.Count; i++)
            {
                ColumnsInternal[i].Index = i;
            }

            // Added and removed columns add or remove one cell in every displayed row; any other
            // change rebuilds the rows.
            if (e.Action != NotifyCollectionChangedAction.Add && e.Action != NotifyCollectionChangedAction.Remove)
            {
                LoadRows();
                return;
            }
            foreach (var row in DisplayData.Rows)
            {
                if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    for (int i = e.OldItems.Count - 1; i >= 0; i--)
                    {
                        row.RemoveCellAt(e.OldStartingIndex + i);
                    }
                }
                else
                {
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        LoadCell(row, (DataGridColumn)e.NewItems[i]);
                    }
                }
            }
        }

        private void LoadRows()
        {
            _editingCell = null;
            foreach (var row in DisplayData.Rows)
            {
                RemoveVisualChild(row);
            }
            DisplayData.ClearElements();
            if (_itemsSource == null)
                return;

            int slot = 0;
            foreach (var item in _itemsSource)
            {
                LoadRow(slot++, item);
            }
        }

        private void LoadRow(int slot, object item)
        {
            var row = new DataGridRow { Index = slot, Slot = slot, DataContext = item };
            AddVisualChild(row);
            foreach (var column in ColumnsInternal)
            {
                LoadCell(row, column);
            }
            DisplayData.LoadScrollingSlot(slot, row);
            LoadingRow?.Invoke(this, new DataGridRowEventArgs(row));
        }

        private static void LoadCell(DataGridRow row, DataGridColumn column)
        {
            var cell = new DataGridCell { OwningColumn = column };
            row.InsertCell(column.Index, cell);
            cell.Content = column.GenerateElementInternal(cell, row.DataContext);
        }
    }
}
