/*
 * Declares a source-generated COM interface extending ICoreWebView2_15 with three printing
 * methods: print, show print dialog, and print to PDF stream.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop;

[GeneratedComInterface( Options = ComInterfaceOptions.ComObjectWrapper ), Guid( "0EB34DC9-9F91-41E1-8639-95CD5943906B" )]
partial interface ICoreWebView2_16 : ICoreWebView2_15 {
    /// <summary>
    /// Declaration order fixes the vtable slots, so these methods must not be reordered or have
    /// members inserted between them.
    /// </summary>
    void Print( nint printSettings, nint handler );
    void ShowPrintUI( int printDialogKind);
    void PrintToPdfStream( ICoreWebView2PrintSettings printSettings, ICoreWebView2PrintToPdfStreamCompletedHandler handler);
}
