namespace Avalonia.Controls
{
    /// <summary>
    /// Base class for controls which show multiple pages of content.
    /// </summary>
    public abstract class MultiPage : Page
    {
        /// <summary>
        /// Runs once per application domain, before MultiPage is first used or constructed.
        /// </summary>
        static MultiPage()
        {
        }
    }
}
