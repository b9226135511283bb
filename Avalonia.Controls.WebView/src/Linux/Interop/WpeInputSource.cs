/*
 * Distinguishes mouse, pen and keyboard as input sources. Mouse is zero.
 */
using Avalonia.Input;

namespace Avalonia.Controls.Linux.Interop;

internal enum WpeInputSource
{
    Mouse,
    Pen,
    Keyboard
}
