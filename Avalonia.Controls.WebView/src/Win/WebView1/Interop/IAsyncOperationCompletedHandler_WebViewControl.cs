/*
 * Completion callback for the async operation that creates a WebView1 control. A managed
 * implementation is wrapped so that native code can call it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView1.Interop
{
    [GeneratedComInterface(Options = ComInterfaceOptions.ManagedObjectWrapper)]
    [global::System.Runtime.InteropServices.Guid("d61963d6-806d-50a8-a81c-75d9356ad5d7")]
    internal partial interface IAsyncOperationCompletedHandler_WebViewControl
    {
        /// <summary>
        /// Only a Completed asyncStatus leaves a control to fetch from asyncInfo. Canceled and
        /// Error do not.
        /// </summary>
        void Invoke(global::Avalonia.Controls.Win.WebView1.Interop.IAsyncOperation_WebViewControl asyncInfo, global::Avalonia.Controls.Win.Interop.AsyncStatus asyncStatus);
    }
}
