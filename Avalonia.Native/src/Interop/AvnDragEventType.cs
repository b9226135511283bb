/*
 * Names the stage of a drag operation an event reports, from Enter through Drop.
 */
using MicroCom.Runtime;
using Avalonia.Native.Interop;

namespace Avalonia.Native.Interop
{
    internal enum AvnDragEventType
    {
        Enter = 0,
        Over = 1,
        Leave = 2,
        Drop = 3
    }
}
