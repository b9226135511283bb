namespace Avalonia.Controls
{
    /// <summary>
    /// A page of content that a MultiPage shows and navigates between.
    /// </summary>
    public class Page
    {
    }
}
