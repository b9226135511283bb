/*
 * Lets callers subscribe to and unsubscribe from browser process exit, pairing each subscription
 * with a token.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop;

[Guid("319E423D-E0D7-4B8D-9254-AE9475DE9B17")]
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
internal partial interface ICoreWebView2Environment5 : ICoreWebView2Environment4
{
    /// <summary>
    /// The handler goes in as a raw pointer; keep the returned token to pass to
    /// remove_BrowserProcessExited.
    /// </summary>
    void add_BrowserProcessExited(nint eventHandler, out EventRegistrationToken token);

    void remove_BrowserProcessExited(EventRegistrationToken token);
}
