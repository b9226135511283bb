// Stand-in for the CsWin32-generated Win32 value types this part names (HRESULT, BOOL, RECT, WAIT_EVENT): plain values, with the one member read (HRESULT.Succeeded).
namespace Windows.Win32.Foundation
{
    internal readonly struct HRESULT(int value)
    {
        internal readonly int Value = value;

        internal bool Succeeded => Value >= 0;
    }

    internal readonly struct BOOL(int value)
    {
        internal readonly int Value = value;
    }

    internal struct RECT
    {
        internal int left;
        internal int top;
        internal int right;
        internal int bottom;
    }

    internal enum WAIT_EVENT : uint
    {
    }
}
