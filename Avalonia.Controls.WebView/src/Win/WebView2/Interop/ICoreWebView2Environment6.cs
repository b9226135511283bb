/*
 * Adds a factory for print settings objects, returned as a generated wrapper rather than a raw
 * pointer, on top of the fifth environment interface.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop;

[Guid("E59EE362-ACBD-4857-9A8E-D3644D9459A9")]
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
internal partial interface ICoreWebView2Environment6 : ICoreWebView2Environment5
{
    ICoreWebView2PrintSettings CreatePrintSettings();
}
