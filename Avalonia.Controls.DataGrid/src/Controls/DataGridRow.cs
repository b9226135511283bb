using System.Collections.Generic;
using Avalonia.Controls.Primitives;

namespace Avalonia.Controls
{
    /// <summary>
    /// Represents a row of a <see cref="DataGrid"/>: one cell per column, with the row's item as data context.
    /// </summary>
    public class DataGridRow : TemplatedControl
    {
        internal List<DataGridCell> Cells { get; } = new List<DataGridCell>();

        /// <summary>
        /// Gets the index of the row's item in the grid's items.
        /// </summary>
        public int Index { get; internal set; } = -1;

        /// <summary>
        /// Gets the slot the row is displayed in; the grid has no group rows, so this is the item index.
        /// </summary>
        internal int Slot { get; set; } = -1;

        internal void InsertCell(int index, DataGridCell cell)
        {
            cell.OwningRow = this;
            Cells.Insert(index, cell);
            AddVisualChild(cell);
        }

        internal void RemoveCellAt(int index)
        {
            RemoveVisualChild(Cells[index]);
            Cells.RemoveAt(index);
        }
    }
}
