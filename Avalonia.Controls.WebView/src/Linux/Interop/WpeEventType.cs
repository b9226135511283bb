/*
 * Pointer, scroll and keyboard event kinds. None is zero, which is the default value.
 */
namespace Avalonia.Controls.Linux.Interop;

internal enum WpeEventType
{
    None,
    PointerDown,
    PointerUp,
    PointerMove,
    PointerEnter,
    PointerLeave,
    Scroll,
    KeyboardKeyDown,
    KeyboardKeyUp,
}
