namespace Avalonia.Diagnostics.ViewModels
{
    /// <summary>
    /// One property row of ResourceDetailsView: its name and type (the value column has its own editor view).
    /// </summary>
    internal class PropertyViewModel
    {
        public string Name { get; set; }

        public string PropertyType { get; set; }
    }
}
