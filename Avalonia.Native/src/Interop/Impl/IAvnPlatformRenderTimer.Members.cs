/*
 * Exposes a native render timer: a callback is registered for ticks, then the timer is started,
 * stopped, and asked whether it runs in the background. The proxy reads slots 0 to 3 after the
 * base slots, in the order the vtable constructor adds them.
 */
using System;
using System.Runtime.InteropServices;
using MicroCom.Runtime;

namespace Avalonia.Native.Interop.Impl
{
    internal unsafe partial class __MicroComIAvnPlatformRenderTimerProxy
    {
        /// <summary>
        /// The callback crosses as its native pointer, and the int result is returned unchanged.
        /// </summary>
        public int RegisterTick(IAvnActionCallback callback) =>
            ((delegate* unmanaged[Stdcall]<void*, void*, int>)(*PPV)[base.VTableSize + 0])(PPV, MicroComRuntime.GetNativePointer(callback));

        public void Start() => ((delegate* unmanaged[Stdcall]<void*, void>)(*PPV)[base.VTableSize + 1])(PPV);

        public void Stop() => ((delegate* unmanaged[Stdcall]<void*, void>)(*PPV)[base.VTableSize + 2])(PPV);

        /// <summary>
        /// The answer comes back as an int, not a bool.
        /// </summary>
        public int RunsInBackground() => ((delegate* unmanaged[Stdcall]<void*, int>)(*PPV)[base.VTableSize + 3])(PPV);
    }

    internal unsafe partial class __MicroComIAvnPlatformRenderTimerVTable
    {
        public __MicroComIAvnPlatformRenderTimerVTable()
        {
            AddMethod((delegate* unmanaged[Stdcall]<void*, void*, int>)&RegisterTick);
            AddMethod((delegate* unmanaged[Stdcall]<void*, void>)&Start);
            AddMethod((delegate* unmanaged[Stdcall]<void*, void>)&Stop);
            AddMethod((delegate* unmanaged[Stdcall]<void*, int>)&RunsInBackground);
        }
    }
}
