/*
 * Holds one color as four byte channels: alpha first, then red, green and blue.
 */
using MicroCom.Runtime;
using Avalonia.Native.Interop;

namespace Avalonia.Native.Interop
{
    internal unsafe struct AvnColor
    {
        public byte Alpha;
        public byte Red;
        public byte Green;
        public byte Blue;
    }
}
