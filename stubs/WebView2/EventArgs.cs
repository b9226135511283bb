// Stand-in for the WebView2 SDK's COM declarations (the seven event-args interfaces): called members only, in the SDK's relative order.
// Slot layout and IIDs are the stand-in's own, so these do not bind to a real WebView2 runtime.
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop;

[GeneratedComInterface]
[Guid("1D0B9F14-9A7B-557D-B5E0-E64F10A8E041")]
internal partial interface ICoreWebView2NavigationStartingEventArgs
{
    [return: MarshalAs(UnmanagedType.LPWStr)]
    string GetUri();
    void SetCancel(int cancel);
}

[GeneratedComInterface]
[Guid("D8D41D2A-9350-5621-ADF6-C4005B290B99")]
internal partial interface ICoreWebView2NavigationCompletedEventArgs
{
    int GetIsSuccess();
}

[GeneratedComInterface]
[Guid("3D9A5A1E-CCC6-5600-82A9-8B6BBADF7079")]
internal partial interface ICoreWebView2WebMessageReceivedEventArgs
{
    [return: MarshalAs(UnmanagedType.LPWStr)]
    string WebMessageAsJson();
    [PreserveSig]
    int TryGetWebMessageAsString([MarshalAs(UnmanagedType.LPWStr)] out string? webMessageAsString);
}

[GeneratedComInterface]
[Guid("5DF3A1C9-5FFC-5076-B2DD-D57D43C1CE8C")]
internal partial interface ICoreWebView2NewWindowRequestedEventArgs
{
    [return: MarshalAs(UnmanagedType.LPWStr)]
    string GetUri();
    void SetHandled(int handled);
}

[GeneratedComInterface]
[Guid("21098F0A-0FE8-5629-98CC-D0D49315D9D1")]
internal partial interface ICoreWebView2WebResourceRequestedEventArgs
{
    ICoreWebView2WebResourceRequest GetRequest();
}

[GeneratedComInterface]
[Guid("3943C74B-F96F-5CEC-A011-3305B702123B")]
internal partial interface ICoreWebView2MoveFocusRequestedEventArgs
{
    COREWEBVIEW2_MOVE_FOCUS_REASON GetReason();
}

[GeneratedComInterface]
[Guid("3DF3BE0F-4C4F-5C4F-A4EE-064CA4DF4D0B")]
internal partial interface ICoreWebView2ProcessFailedEventArgs
{
    COREWEBVIEW2_PROCESS_FAILED_KIND GetProcessFailedKind();
}
