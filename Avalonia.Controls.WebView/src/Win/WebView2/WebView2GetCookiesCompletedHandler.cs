using System.Runtime.InteropServices.Marshalling;
using Avalonia.Controls.Win.WebView2.Interop;

namespace Avalonia.Controls.Win.WebView2
{
    [GeneratedComClass]
    internal partial class WebView2GetCookiesCompletedHandler : GenericCompletedHandler<ICoreWebView2CookieList>,
        ICoreWebView2GetCookiesCompletedHandler
    {
    }
}
