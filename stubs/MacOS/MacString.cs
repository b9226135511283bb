// Stand-in for a string object of the macOS side (an NSString handed over as IAvnString): its
// NUL-terminated UTF-8 bytes in unmanaged memory.
using System;
using System.Runtime.InteropServices;
using System.Text;
using Avalonia.Native.Interop;

namespace MacOS.Stubs
{
    internal sealed unsafe class MacString(string value) : NativeObject, IAvnString
    {
        private readonly IntPtr _bytes = Marshal.StringToCoTaskMemUTF8(value);

        public static MacString Create(string value) => value == null ? null : new MacString(value);

        public void* Pointer() => (void*)_bytes;

        public int Length() => Encoding.UTF8.GetByteCount(value);

        ~MacString() => Marshal.FreeCoTaskMem(_bytes);
    }
}
