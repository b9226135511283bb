namespace Avalonia.Controls
{
    internal static class DataGridHelper
    {
        /// <summary>
        /// Copies the column's value to the cell element when the column sets it; otherwise clears the
        /// element's value so that its own default or theme applies.
        /// </summary>
        internal static void SyncColumnProperty(AvaloniaObject column, AvaloniaObject content, AvaloniaProperty contentProperty, AvaloniaProperty columnProperty)
        {
            if (column.IsSet(columnProperty))
            {
                content.SetValue(contentProperty, column.GetValue(columnProperty));
            }
            else
            {
                content.ClearValue(contentProperty);
            }
        }
    }
}
