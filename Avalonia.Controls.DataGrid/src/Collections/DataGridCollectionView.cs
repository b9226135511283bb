namespace Avalonia.Collections
{
    /// <summary>
    /// The collection view of a DataGrid's items.
    /// </summary>
    public class DataGridCollectionView
    {
        /// <summary>
        /// Gets the item that stands for the row in which a new item is entered.
        /// </summary>
        public static object NewItemPlaceholder { get; } = new object();
    }
}
