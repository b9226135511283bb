/*
 * Drag-and-drop effects whose non-zero values are distinct bits, so Copy | Move gives 3.
 */
using MicroCom.Runtime;
using Avalonia.Native.Interop;

namespace Avalonia.Native.Interop
{
    internal enum AvnDragDropEffects
    {
        None = 0,
        Copy = 1,
        Move = 2,
        Link = 4
    }
}
