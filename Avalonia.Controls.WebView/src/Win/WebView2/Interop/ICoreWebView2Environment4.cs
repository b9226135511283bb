/*
 * Extends the third environment interface with one method that takes a window handle and returns a
 * raw pointer result.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop;

[Guid("20944379-6DCF-41D6-A0A0-ABC0FC50DE0D")]
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
internal partial interface ICoreWebView2Environment4 : ICoreWebView2Environment3
{
    nint GetAutomationProviderForWindow(nint hwnd);
}
