/*
 * Extends the environment COM interface with one call that builds a web resource request, for
 * source-generated interop that only wraps native objects for managed callers.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView2.Interop;

[Guid("41F3632B-5EF4-404F-AD82-2D606C5A9A21")]
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper)]
internal partial interface ICoreWebView2Environment2 : ICoreWebView2Environment
{
    /// <summary>
    /// The request comes back as a raw pointer, so no managed wrapper is created for it.
    /// </summary>
    nint CreateWebResourceRequest(
        [MarshalAs(UnmanagedType.LPWStr)] string uri, [MarshalAs(UnmanagedType.LPWStr)] string Method, [MarshalAs(UnmanagedType.Interface)] IStream postData, [MarshalAs(UnmanagedType.LPWStr)] string Headers);
}
