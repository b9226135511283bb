/*
 * Handler for WebView1 navigation-completed events, implemented in managed code and wrapped so
 * that the native control can call it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView1.Interop
{
    [GeneratedComInterface(Options = ComInterfaceOptions.ManagedObjectWrapper)]
    [global::System.Runtime.InteropServices.Guid("57a87c53-47a5-5864-9881-fd4c00f230a9")]
    internal partial interface IWebViewControlNavigationCompletedHandler
    {
        /// <summary>
        /// sender arrives as a raw pointer, while args arrive as a typed COM interface.
        /// </summary>
        void Invoke(nint sender, global::Avalonia.Controls.Win.WebView1.Interop.IWebViewControlNavigationCompletedEventArgs args);
    }
}
