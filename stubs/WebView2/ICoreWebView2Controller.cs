// Stand-in for the WebView2 SDK's COM declarations (controller, composition controller, controller options): called members only, in the SDK's relative order.
// Slot layout and IIDs are the stand-in's own, so these do not bind to a real WebView2 runtime.
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Avalonia.Controls.Win;

namespace Avalonia.Controls.Win.WebView2.Interop;

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("F9E79784-E14F-59D5-898B-23917F88EB21")]
internal partial interface ICoreWebView2Controller
{
    void SetBounds(global::Windows.Win32.Foundation.RECT bounds);
    void add_MoveFocusRequested(ICoreWebView2MoveFocusRequestedEventHandler eventHandler, out EventRegistrationToken token);
    void add_GotFocus(ICoreWebView2FocusChangedEventHandler eventHandler, out EventRegistrationToken token);
    void Close();
    ICoreWebView2 GetCoreWebView2();
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("C57FEBF8-9588-5A15-8FD4-9BFA05AE2721")]
internal partial interface ICoreWebView2CompositionController
{
}

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("13C24F2F-3E5C-57A6-B269-DD0DABB481A3")]
internal partial interface ICoreWebView2ControllerOptions
{
    void SetProfileName([MarshalAs(UnmanagedType.LPWStr)] string value);
    void SetIsInPrivateModeEnabled([MarshalAs(UnmanagedType.Bool)] bool value);
}
