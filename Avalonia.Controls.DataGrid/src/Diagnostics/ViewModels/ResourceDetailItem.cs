namespace Avalonia.Diagnostics.ViewModels
{
    /// <summary>
    /// One named figure of a resource, as ResourceDetailsView lists them.
    /// </summary>
    internal record ResourceDetailItem(string Name, string Value);
}
