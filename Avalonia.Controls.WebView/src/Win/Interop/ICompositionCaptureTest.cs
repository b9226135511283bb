/*
 * Binds an existing native COM object (ComObjectWrapper) that renders a region of a composition
 * visual in the chosen pixel format. RenderVisual returns an HRESULT and passes back handles
 * through hMap and hEvent and a size through cbMap.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.Interop;

[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
[Guid("2056F1E3-7DC8-4D28-AD74-B817F3481BB9")]
internal partial interface ICompositionCaptureTest
{

    [PreserveSig]
    int RenderVisual(
        ICompositionVisual visual,
        uint offsetX,
        uint offsetY,
        uint width,
        uint height,
        global::Avalonia.Controls.Win.Interop.CompositionCaptureTestBitmapPixelFormat format,
        ref nint hMap,
        ref nint hEvent,
        out uint cbMap);

}
