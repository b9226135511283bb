using System.IO;
using System.Threading.Tasks;
using Avalonia.Platform;

namespace Avalonia.Controls;

/// <summary>
/// Adapter supporting <seealso cref="WebViewPrintSettings"/> to configure the generated PDFs.
/// </summary>
internal interface IWebViewWithPrintWithOptions : IWebViewWithPrint
{
    /// <summary>
    /// Overloads the inherited parameterless method and takes explicit print settings.
    /// </summary>
    Task<Stream> PrintToPdfStreamAsync(WebViewPrintSettings settings);
}
