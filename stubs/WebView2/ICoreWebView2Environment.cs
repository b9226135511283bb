// Stand-in for the WebView2 SDK's COM declarations (environment and environment 10): called members only, in the SDK's relative order.
// Slot layout and IIDs are the stand-in's own, so these do not bind to a real WebView2 runtime.
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop;

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("B1F6BEFB-998C-53CC-BB5F-2B420EC999CF")]
internal partial interface ICoreWebView2Environment
{
    void CreateCoreWebView2Controller(nint parentWindow, ICoreWebView2CreateCoreWebView2ControllerCompletedHandler handler);
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("6F040529-A114-5235-A8CE-F9A295F94B88")]
internal partial interface ICoreWebView2Environment10 : ICoreWebView2Environment7
{
    ICoreWebView2ControllerOptions CreateCoreWebView2ControllerOptions();
    void CreateCoreWebView2ControllerWithOptions(nint parentWindow, ICoreWebView2ControllerOptions options, ICoreWebView2CreateCoreWebView2ControllerCompletedHandler handler);
}
