using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Windows.Win32.System.Memory;

[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.242+6450f6b19a.RR")]
internal readonly unsafe struct MEMORY_MAPPED_VIEW_ADDRESS : IEquatable<MEMORY_MAPPED_VIEW_ADDRESS>
{
    internal readonly void* Value;

    internal MEMORY_MAPPED_VIEW_ADDRESS(void* value)
    {
        Value = value;
    }

    internal MEMORY_MAPPED_VIEW_ADDRESS(nint value) : this((void*)value)
    {
    }

    internal static MEMORY_MAPPED_VIEW_ADDRESS Null => default;

    internal bool IsNull => (nint)Value == 0;

    public static implicit operator void*(MEMORY_MAPPED_VIEW_ADDRESS value) => value.Value;

    public static explicit operator MEMORY_MAPPED_VIEW_ADDRESS(void* value) => new(value);

    public static bool operator ==(MEMORY_MAPPED_VIEW_ADDRESS left, MEMORY_MAPPED_VIEW_ADDRESS right) => (nint)left.Value == (nint)right.Value;

    public static bool operator !=(MEMORY_MAPPED_VIEW_ADDRESS left, MEMORY_MAPPED_VIEW_ADDRESS right) => !(left == right);

    public bool Equals(MEMORY_MAPPED_VIEW_ADDRESS other) => (nint)Value == (nint)other.Value;

    public override bool Equals(object? obj) => obj is MEMORY_MAPPED_VIEW_ADDRESS other && Equals(other);

    public override int GetHashCode() => (int)Value;

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator nint(MEMORY_MAPPED_VIEW_ADDRESS value) => (nint)value.Value;

    public static explicit operator MEMORY_MAPPED_VIEW_ADDRESS(nint value) => new(value.ToPointer());

    public static explicit operator MEMORY_MAPPED_VIEW_ADDRESS(nuint value) => new(value.ToPointer());
}
