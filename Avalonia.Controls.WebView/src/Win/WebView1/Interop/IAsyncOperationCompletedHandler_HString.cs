/*
 * Completion callback for a Windows Runtime async operation that yields a string. A managed
 * implementation is wrapped so that native code can call it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.WebView1.Interop
{
    [GeneratedComInterface(Options = ComInterfaceOptions.ManagedObjectWrapper)]
    [global::System.Runtime.InteropServices.Guid("b79a741f-7fb5-50ae-9e99-911201ec3d41")]
    internal partial interface IAsyncOperationCompletedHandler_HString
    {
        /// <summary>
        /// Read the result from asyncInfo only when asyncStatus is Completed.
        /// </summary>
        void Invoke(global::Avalonia.Controls.Win.WebView1.Interop.IAsyncOperation_HString asyncInfo, global::Avalonia.Controls.Win.Interop.AsyncStatus asyncStatus);
    }
}
