using System.IO;
using System.Threading.Tasks;

namespace Avalonia.Controls;

/// <summary>
/// Adapter interface supporting printing with and without preset settings.
/// </summary>
internal interface IWebViewWithPrint : IWebViewAdapter
{
    /// <summary>
    /// The bool result is the only failure signal this method gives.
    /// </summary>
    bool ShowPrintUI();

    /// <summary>
    /// The caller receives the stream and is responsible for disposing it.
    /// </summary>
    Task<Stream> PrintToPdfStreamAsync();
}
