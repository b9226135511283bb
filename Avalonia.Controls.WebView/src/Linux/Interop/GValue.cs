using System.Runtime.InteropServices;

namespace Avalonia.Controls.Linux.Interop;

/// <summary>
/// Mirrors GLib's GValue: the GType, then two 64-bit data words. The constructor stores a pointer
/// (an object, boxed or pointer value) in the first word.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct GValue
{
    public nint GType;
    public long Data0;
    public long Data1;

    public GValue(nint gtype, nint pointer)
    {
        GType = gtype;
        Data0 = pointer;
    }
}
