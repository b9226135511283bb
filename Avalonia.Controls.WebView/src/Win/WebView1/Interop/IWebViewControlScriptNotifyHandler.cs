/*
 * Handler for WebView1 script notifications, implemented in managed code and wrapped so that the
 * native control can call it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView1.Interop
{
    [GeneratedComInterface(Options = ComInterfaceOptions.ManagedObjectWrapper)]
    [global::System.Runtime.InteropServices.Guid("ee8b81d3-bbc2-55b0-877b-6ba86e3ad899")]
    internal partial interface IWebViewControlScriptNotifyHandler
    {
        /// <summary>
        /// sender arrives as a raw pointer, while args arrive as a typed COM interface.
        /// </summary>
        void Invoke(nint sender, global::Avalonia.Controls.Win.WebView1.Interop.IWebViewControlScriptNotifyEventArgs args);
    }
}
