/*
 * Mirrors a WPE pointer event: a motion or a button change at integer X and Y, carrying button
 * state and modifier bits.
 */
namespace Avalonia.Controls.Linux.Interop;

internal struct WpeInputPointerEvent
{
    public WpeInputPointerEventType Type;
    public uint Time;
    public int X;
    public int Y;
    public uint Button;
    public uint State;
    public uint Modifiers;
}

internal enum WpeInputPointerEventType
{
    Null,
    Motion,
    Button,
}
