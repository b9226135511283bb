/*
 * Plain float vectors laid out like the Windows Runtime numerics types. EventRegistrationToken
 * wraps a 64-bit value with 8-byte packing; it is returned when a handler is added and is later
 * used to remove that handler.
 */
using System.Runtime.InteropServices;

namespace Avalonia.Controls.Win.Interop
{
    internal struct winrtVector3
    {
        public float X;
        public float Y;
        public float Z;
    }

    internal struct winrtVector2
    {
        public float X;
        public float Y;
    }
}

namespace Avalonia.Controls.Win
{
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    internal struct EventRegistrationToken
    {
        public long value;
    }
}
