// Stand-in for the WebView2 SDK's COM declarations (web resource request and headers, cookie manager and list, print settings): called members only, in the SDK's relative order.
// Slot layout and IIDs are the stand-in's own, so these do not bind to a real WebView2 runtime.
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop;

[GeneratedComInterface]
[Guid("C9C64138-2F33-5BC1-963A-74AA4C463148")]
internal partial interface ICoreWebView2WebResourceRequest
{
    [return: MarshalAs(UnmanagedType.LPWStr)]
    string GetUri();
    [return: MarshalAs(UnmanagedType.LPWStr)]
    string GetMethod();
    ICoreWebView2HttpRequestHeaders GetHeaders();
}

[GeneratedComInterface]
[Guid("1875835E-C99D-5B0C-A670-A16194877016")]
internal partial interface ICoreWebView2HttpRequestHeaders
{
    [return: MarshalAs(UnmanagedType.LPWStr)]
    string GetHeader([MarshalAs(UnmanagedType.LPWStr)] string name);
    int Contains([MarshalAs(UnmanagedType.LPWStr)] string name);
    void SetHeader([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.LPWStr)] string value);
    void RemoveHeader([MarshalAs(UnmanagedType.LPWStr)] string name);
    ICoreWebView2HttpHeadersCollectionIterator GetIterator();
}

[GeneratedComInterface]
[Guid("A5F66BB9-2F97-5F4E-9909-40AD4D7DC510")]
internal partial interface ICoreWebView2HttpHeadersCollectionIterator
{
    void GetCurrentHeader([MarshalAs(UnmanagedType.LPWStr)] out string name, [MarshalAs(UnmanagedType.LPWStr)] out string value);
    int GetHasCurrentHeader();
    int MoveNext();
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("5BE5AB89-35E1-5984-A283-DB3AC03C3B54")]
internal partial interface ICoreWebView2CookieManager
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("F05CCC93-11E3-558B-83D5-F4F18B60C738")]
internal partial interface ICoreWebView2CookieList
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("80CAC92A-7F73-57F6-A0EE-2C7F9448A1B9")]
internal partial interface ICoreWebView2PrintSettings
{
}
