/*
 * Handler for WebView1 new-window requests, implemented in managed code and wrapped so that the
 * native control can call it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView1.Interop
{
    [GeneratedComInterface(Options = ComInterfaceOptions.ManagedObjectWrapper)]
    [global::System.Runtime.InteropServices.Guid("317111df-10c6-559c-85a1-847eb0a1b2d5")]
    internal partial interface IWebViewControlNewWindowRequestedHandler
    {
        /// <summary>
        /// sender arrives as a raw pointer, while args arrive as a typed COM interface.
        /// </summary>
        void Invoke(nint sender, global::Avalonia.Controls.Win.WebView1.Interop.IWebViewControlNewWindowRequestedEventArgs args);
    }
}
