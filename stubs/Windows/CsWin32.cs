// Stand-in for the CsWin32-generated Win32 types the GDI declarations of Avalonia.Win32 name (POINTL, the
// 32-character inline buffer); RECT comes from stubs/CsWin32/Foundation.cs.
using System.Runtime.CompilerServices;

namespace Windows.Win32.Foundation
{
    internal struct POINTL
    {
        internal int x;
        internal int y;
    }
}

namespace Windows.Win32.Graphics.Gdi
{
    [InlineArray(32)]
    internal struct __char_32
    {
        internal char FixedElementField;
    }
}
