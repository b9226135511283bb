using System;

namespace Avalonia.Controls
{
    /// <summary>
    /// Provides data for the <see cref="DataGrid.LoadingRow"/> event.
    /// </summary>
    public class DataGridRowEventArgs : EventArgs
    {
        public DataGridRowEventArgs(DataGridRow dataGridRow)
        {
            Row = dataGridRow;
        }

        /// <summary>
        /// Gets the row the event is about.
        /// </summary>
        public DataGridRow Row { get; }
    }
}
