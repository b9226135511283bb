using System;

namespace Avalonia.Controls
{
    /// <summary>
    /// Provides data for the <see cref="DataGrid.CurrentCellChanged"/> event.
    /// </summary>
    public class DataGridCurrentCellChangedEventArgs : EventArgs
    {
    }
}
