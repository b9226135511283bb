/*
 * Mirrors WPE axis (scroll) events, plus a 2D form that extends the base event.
 */
namespace Avalonia.Controls.Linux.Interop;

internal struct WpeInputAxisEvent
{
    public WpeInputAxisEventType Type;
    public uint Time;
    public int X;
    public int Y;
    public uint Axis;
    public int Value;
    public uint Modifiers;
}

internal struct WpeInputAxis2DEvent
{
    /// <summary>
    /// Base comes first, so a pointer to a 2D event also reads as a plain axis event.
    /// </summary>
    public WpeInputAxisEvent Base;
    public double XAxis;
    public double YAxis;
}

internal enum WpeInputAxisEventType
{
    Null,
    Motion,
    MotionSmooth,
    /// <summary>
    /// A flag bit ORed onto a type, for example MotionSmooth | Mask2D = 0x10002.
    /// </summary>
    Mask2D = 0x10000
}
