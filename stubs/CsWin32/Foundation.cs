// Stand-in for the CsWin32-generated Win32 value types this part names (HRESULT, BOOL, RECT): plain values with the generator's conversions.
namespace Windows.Win32.Foundation
{
    internal readonly struct HRESULT(int value)
    {
        internal readonly int Value = value;

        internal bool Succeeded => Value >= 0;

        internal bool Failed => Value < 0;

        public static implicit operator int(HRESULT value) => value.Value;

        public static explicit operator HRESULT(int value) => new(value);
    }

    internal readonly struct BOOL(int value)
    {
        internal readonly int Value = value;

        public static implicit operator bool(BOOL value) => value.Value != 0;

        public static implicit operator BOOL(bool value) => new(value ? 1 : 0);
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
        WAIT_OBJECT_0 = 0,
        WAIT_ABANDONED = 0x80,
        WAIT_TIMEOUT = 0x102,
        WAIT_FAILED = 0xFFFFFFFF,
    }
}
