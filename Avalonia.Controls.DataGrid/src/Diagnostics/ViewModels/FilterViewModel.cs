namespace Avalonia.Diagnostics.ViewModels
{
    /// <summary>
    /// The text and match options of a filter box.
    /// </summary>
    internal class FilterViewModel
    {
        public string FilterString { get; set; }

        public bool UseCaseSensitiveMatch { get; set; }

        public bool UseWholeWordMatch { get; set; }

        public bool UseRegexMatch { get; set; }
    }
}
