/*
 * Parameterless callback that a managed object implements, so that native code can run it through
 * a dispatcher queue by calling Invoke.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Avalonia.Controls.Win.Interop
{
    [GeneratedComInterface(Options = ComInterfaceOptions.ManagedObjectWrapper)]
    [global::System.Runtime.InteropServices.Guid("603E88E4-A338-4FFE-A457-A5CFB9CEB899")]
    internal partial interface IDispatcherQueueHandler
    {
        void Invoke();
    }
}
