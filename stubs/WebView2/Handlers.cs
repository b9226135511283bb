// Stand-in for the WebView2 SDK's COM declarations (nine event handlers and seven completion handlers): called members only, in the SDK's relative order.
// Slot layout and IIDs are the stand-in's own, so these do not bind to a real WebView2 runtime.
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Avalonia.Controls.Win.Interop;

namespace Avalonia.Controls.Win.WebView2.Interop;

[GeneratedComInterface]
[Guid("24463911-37A5-5AB5-BE00-482F58F7239B")]
internal partial interface ICoreWebView2NavigationStartingEventHandler
{
    void Invoke(ICoreWebView2 sender, ICoreWebView2NavigationStartingEventArgs args);
}

[GeneratedComInterface]
[Guid("1B4B33B4-1D65-58DA-BD65-00BCC466C4BD")]
internal partial interface ICoreWebView2NavigationCompletedEventHandler
{
    void Invoke(ICoreWebView2 sender, ICoreWebView2NavigationCompletedEventArgs args);
}

[GeneratedComInterface]
[Guid("39A3B7E4-FCC1-51D4-915F-ED0EF8CF8288")]
internal partial interface ICoreWebView2WebMessageReceivedEventHandler
{
    void Invoke(ICoreWebView2 sender, ICoreWebView2WebMessageReceivedEventArgs args);
}

[GeneratedComInterface]
[Guid("108F328F-4C5E-5D5D-88DC-8D7B42F09773")]
internal partial interface ICoreWebView2NewWindowRequestedEventHandler
{
    void Invoke(ICoreWebView2 sender, ICoreWebView2NewWindowRequestedEventArgs args);
}

[GeneratedComInterface]
[Guid("1B157A5B-25AE-5B29-95F1-58C5D3713351")]
internal partial interface ICoreWebView2WebResourceRequestedEventHandler
{
    void Invoke(ICoreWebView2 sender, ICoreWebView2WebResourceRequestedEventArgs args);
}

[GeneratedComInterface]
[Guid("C6FFD6D4-1212-5ABE-AB5F-B02D40A45F5F")]
internal partial interface ICoreWebView2MoveFocusRequestedEventHandler
{
    void Invoke(ICoreWebView2Controller sender, ICoreWebView2MoveFocusRequestedEventArgs args);
}

[GeneratedComInterface]
[Guid("56689EB6-B1FA-50BF-8BC1-9C5EA54351BE")]
internal partial interface ICoreWebView2FocusChangedEventHandler
{
    /// <summary>
    /// The args arrive as a bare pointer, though the SDK declares them as IUnknown, so no managed
    /// wrapper is made for them.
    /// </summary>
    void Invoke(ICoreWebView2Controller sender, nint args);
}

[GeneratedComInterface]
[Guid("A574C484-E957-5B55-B364-A61F2AAE3D8B")]
internal partial interface ICoreWebView2CursorChangedEventHandler
{
    /// <summary>
    /// As with the focus handler, the args are a bare pointer where the SDK declares IUnknown.
    /// </summary>
    void Invoke(ICoreWebView2CompositionController sender, nint args);
}

[GeneratedComInterface]
[Guid("8673A0A6-2AD4-5484-A2D9-3BC66304F0A7")]
internal partial interface ICoreWebView2ProcessFailedEventHandler
{
    void Invoke(ICoreWebView2 sender, ICoreWebView2ProcessFailedEventArgs args);
}

[GeneratedComInterface]
[Guid("5C0116DB-D68E-57D3-B27B-B3016FDA269C")]
internal partial interface ICoreWebView2CreateCoreWebView2EnvironmentCompletedHandler
{
    void Invoke(int errorCode, ICoreWebView2Environment result);
}

[GeneratedComInterface]
[Guid("A15C1F49-B5EA-54AE-B804-92C19E6157E5")]
internal partial interface ICoreWebView2CreateCoreWebView2ControllerCompletedHandler
{
    void Invoke(int errorCode, ICoreWebView2Controller result);
}

[GeneratedComInterface]
[Guid("435D5268-A94B-5A1E-853F-7DEAE7B72F81")]
internal partial interface ICoreWebView2CreateCoreWebView2CompositionControllerCompletedHandler
{
    void Invoke(int errorCode, ICoreWebView2CompositionController result);
}

[GeneratedComInterface]
[Guid("85759905-B02D-5F13-8045-0D3C370E26BF")]
internal partial interface ICoreWebView2ExecuteScriptCompletedHandler
{
    void Invoke(int errorCode, [MarshalAs(UnmanagedType.LPWStr)] string result);
}

[GeneratedComInterface]
[Guid("1AD25972-682B-5AB3-AE4F-BC604DD81628")]
internal partial interface ICoreWebView2GetCookiesCompletedHandler
{
    void Invoke(int errorCode, ICoreWebView2CookieList result);
}

[GeneratedComInterface]
[Guid("85B2F6DA-E51B-5D4F-B39F-C0721006DCDA")]
internal partial interface ICoreWebView2PrintToPdfStreamCompletedHandler
{
    void Invoke(int errorCode, IComStream result);
}

[GeneratedComInterface]
[Guid("3A815AD6-5CF0-5226-B664-3E3DEF31B001")]
internal partial interface ICoreWebView2AddScriptToExecuteOnDocumentCreatedCompletedHandler
{
    void Invoke(int errorCode, [MarshalAs(UnmanagedType.LPWStr)] string result);
}
