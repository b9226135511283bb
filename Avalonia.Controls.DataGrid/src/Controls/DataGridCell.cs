namespace Avalonia.Controls
{
    /// <summary>
    /// Represents a cell of a <see cref="DataGrid"/>; its content is the element its column generated.
    /// </summary>
    public class DataGridCell : ContentControl
    {
        internal DataGridRow OwningRow { get; set; }

        internal DataGridColumn OwningColumn { get; set; }

        internal int RowIndex => OwningRow?.Index ?? -1;

        internal int ColumnIndex => OwningColumn?.Index ?? -1;
    }
}
