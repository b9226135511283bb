/*
 * How a menu item shows toggle state; the underlying type is explicitly int.
 */
using MicroCom.Runtime;
using Avalonia.Native.Interop;

namespace Avalonia.Native.Interop
{
    internal enum AvnMenuItemToggleType : int
    {
        None = 0,
        CheckMark = 1,
        Radio = 2
    };
}
