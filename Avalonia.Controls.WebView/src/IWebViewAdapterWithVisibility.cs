namespace Avalonia.Controls;

/// <summary>
/// The Adapter supports toggling the underlying WebView visibility imperatively.
/// </summary>
internal interface IWebViewAdapterWithVisibility : IWebViewAdapter
{
    /// <summary>
    /// true shows the underlying native view and false hides it.
    /// </summary>
    void SetVisible(bool visible);
}
