/*
 * Handler for WebView1 navigation-starting events, implemented in managed code and wrapped so that
 * the native control can call it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView1.Interop
{
    [GeneratedComInterface(Options = ComInterfaceOptions.ManagedObjectWrapper)]
    [global::System.Runtime.InteropServices.Guid("e92e0bcc-9ae9-5b9b-a684-83dd8ee57775")]
    internal partial interface IWebViewControlNavigationStartingHandler
    {
        /// <summary>
        /// sender arrives as a raw pointer, while args arrive as a typed COM interface.
        /// </summary>
        void Invoke(nint sender, global::Avalonia.Controls.Win.WebView1.Interop.IWebViewControlNavigationStartingEventArgs args);
    }
}
