/*
 * Completion callback for a Windows Runtime async action. ManagedObjectWrapper lets a managed
 * implementation be handed to native code.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.Interop
{
    [GeneratedComInterface(Options = ComInterfaceOptions.ManagedObjectWrapper)]
    [global::System.Runtime.InteropServices.Guid("A4ED5C81-76C9-40BD-8BE6-B1D90FB20AE7")]
    internal partial interface IAsyncActionCompletedHandler
    {
        /// <summary>
        /// Called with the action and its final status, which is Completed, Canceled or Error.
        /// </summary>
        void Invoke(global::Avalonia.Controls.Win.Interop.IAsyncAction asyncInfo, global::Avalonia.Controls.Win.Interop.AsyncStatus asyncStatus);
    }
}
