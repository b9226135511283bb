/*
 * Declares a source-generated COM interface extending ICoreWebView2_10 with a DevTools call aimed
 * at one session and context-menu event subscription; member order sets the vtable slots, so it
 * must not change.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop;

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("0BE78E56-C193-4051-B943-23B460C08BDB")]
internal partial interface ICoreWebView2_11 : ICoreWebView2_10
{
    /// <summary>
    /// Strings are passed as null-terminated UTF-16; handler is a raw COM pointer passed
    /// unmarshalled.
    /// </summary>
    void CallDevToolsProtocolMethodForSession([MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] string sessionId, [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] string methodName, [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] string parametersAsJson, nint handler);
    /// <summary>
    /// Keep the returned token, since remove_ContextMenuRequested needs it to unsubscribe.
    /// </summary>
    void add_ContextMenuRequested(nint eventHandler, out EventRegistrationToken token);
    void remove_ContextMenuRequested(EventRegistrationToken token);
}
