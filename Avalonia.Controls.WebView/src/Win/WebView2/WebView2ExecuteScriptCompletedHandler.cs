using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Avalonia.Controls.Win.WebView2.Interop;

namespace Avalonia.Controls.Win.WebView2
{
    [GeneratedComClass]
    [SupportedOSPlatform("windows")]
    internal partial class WebView2ExecuteScriptCompletedHandler : GenericCompletedHandler<string>,
        ICoreWebView2ExecuteScriptCompletedHandler
    {
    }
}
