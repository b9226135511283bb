namespace Avalonia.Diagnostics.Controls
{
    /// <summary>
    /// The filter box of ResourceDetailsView (its markup sets the text and match options).
    /// </summary>
    internal class FilterTextBox : Avalonia.Controls.TextBox
    {
    }
}
