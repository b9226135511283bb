/*
 * Adds composition controller creation and pointer info creation, with these methods taking vtable
 * slots after those of the base interface.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop;

[Guid("80A22AE3-BE7C-4CE2-AFE1-5A50056CDEEB")]
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
internal partial interface ICoreWebView2Environment3 : ICoreWebView2Environment2
{
    void CreateCoreWebView2CompositionController(
        nint ParentWindow, [MarshalAs(UnmanagedType.Interface)] ICoreWebView2CreateCoreWebView2CompositionControllerCompletedHandler? handler);

    /// <summary>
    /// Returned as a raw pointer rather than a generated wrapper.
    /// </summary>
    nint CreateCoreWebView2PointerInfo();
}
