using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Windows.Win32.Foundation;

[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.242+6450f6b19a.RR")]
internal readonly unsafe struct HANDLE : IEquatable<HANDLE>
{
    internal readonly void* Value;

    internal HANDLE(void* value)
    {
        Value = value;
    }

    internal HANDLE(nint value) : this((void*)value)
    {
    }

    internal static HANDLE Null => default;

    internal bool IsNull => (nint)Value == 0;

    public static implicit operator void*(HANDLE value) => value.Value;

    public static explicit operator HANDLE(void* value) => new(value);

    public static bool operator ==(HANDLE left, HANDLE right) => (nint)left.Value == (nint)right.Value;

    public static bool operator !=(HANDLE left, HANDLE right) => !(left == right);

    public bool Equals(HANDLE other) => (nint)Value == (nint)other.Value;

    public override bool Equals(object? obj) => obj is HANDLE other && Equals(other);

    public override int GetHashCode() => (int)Value;

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator nint(HANDLE value) => (nint)value.Value;

    public static explicit operator HANDLE(nint value) => new(value.ToPointer());

    public static explicit operator HANDLE(nuint value) => new(value.ToPointer());
}

[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.242+6450f6b19a.RR")]
internal readonly unsafe struct HWND : IEquatable<HWND>
{
    internal readonly void* Value;

    internal HWND(void* value)
    {
        Value = value;
    }

    internal HWND(nint value) : this((void*)value)
    {
    }

    internal static HWND Null => default;

    internal bool IsNull => (nint)Value == 0;

    public static implicit operator void*(HWND value) => value.Value;

    public static explicit operator HWND(void* value) => new(value);

    public static bool operator ==(HWND left, HWND right) => (nint)left.Value == (nint)right.Value;

    public static bool operator !=(HWND left, HWND right) => !(left == right);

    public bool Equals(HWND other) => (nint)Value == (nint)other.Value;

    public override bool Equals(object? obj) => obj is HWND other && Equals(other);

    public override int GetHashCode() => (int)Value;

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator nint(HWND value) => (nint)value.Value;

    public static explicit operator HWND(nint value) => new(value.ToPointer());

    public static explicit operator HWND(nuint value) => new(value.ToPointer());

    public static implicit operator HANDLE(HWND value) => new(value.Value);
}
