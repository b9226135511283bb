namespace Avalonia.Controls;

/// <summary>
/// Settings for generated PDFs. No adapter in this build takes them.
/// </summary>
internal sealed class WebViewPrintSettings
{
}
