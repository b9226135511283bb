/*
 * Calls the native SetInhibitAppSleep, with an int flag and a reason string, as the first slot
 * after the base interface slots; the vtable side registers the managed entry for that same slot.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using MicroCom.Runtime;

namespace Avalonia.Native.Interop.Impl
{
    internal unsafe partial class __MicroComIAvnPlatformBehaviorInhibitionProxy
    {
        /// <summary>
        /// The reason crosses as a NUL-terminated UTF-8 string; a null reason as a null pointer.
        /// </summary>
        public void SetInhibitAppSleep(int inhibitAppSleep, string reason)
        {
            // fixed pins the byte array only for this call, so the pointer stays valid only until
            // the native call returns.
            fixed (byte* pReason = reason == null ? null : Encoding.UTF8.GetBytes(reason + "\0"))
                ((delegate* unmanaged[Stdcall]<void*, int, byte*, void>)(*PPV)[base.VTableSize + 0])(PPV, inhibitAppSleep, pReason);
        }
    }

    internal unsafe partial class __MicroComIAvnPlatformBehaviorInhibitionVTable
    {
        public __MicroComIAvnPlatformBehaviorInhibitionVTable()
        {
            AddMethod((delegate* unmanaged[Stdcall]<void*, int, byte*, void>)&SetInhibitAppSleep);
        }
    }
}
