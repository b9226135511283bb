// Stand-in for the DXGI (DirectX Graphics Infrastructure) structs Win32GraphicsAdapters reads: the
// adapter description (name and LUID) and the output description (monitor handle); only the
// fields read are declared.
using System.Runtime.CompilerServices;

namespace Avalonia.Win32.DirectX
{
    internal struct LUID
    {
        internal uint LowPart;
        internal int HighPart;

        public static explicit operator long(LUID luid) => ((long)luid.HighPart << 32) | luid.LowPart;
    }

    internal struct HMONITOR
    {
        internal nint Value;
    }

    [InlineArray(128)]
    internal struct __char_128
    {
        internal char FixedElementField;
    }

    internal struct DXGI_ADAPTER_DESC1
    {
        internal __char_128 Description;
        internal LUID AdapterLuid;
    }

    internal struct DXGI_OUTPUT_DESC
    {
        internal HMONITOR Monitor;
    }
}
