/*
 * Mirrors GDK event structures so that a native event pointer can be read from C#. GdkEvent
 * overlays every event variant at offset zero, so Type is read first to decide which view (motion,
 * button, scroll, crossing, key or focus) holds meaningful data. Each variant struct starts with
 * the same type, window and send_event prefix and uses the default sequential layout. Their field
 * order and field types therefore have to match the native declarations exactly. The enums supply
 * the modifier bit masks and scroll directions that those events carry.
 */
using System;
using System.Runtime.InteropServices;

namespace Avalonia.Controls.Gtk;

/// <summary>
/// Explicit layout with every field at offset 0 turns this into a C-style union, and its size is
/// that of the largest variant.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct GdkEvent
{
    /// <summary>
    /// Shares its bytes with the leading type field of every variant, so it can be read whatever
    /// kind of event arrived.
    /// </summary>
    [FieldOffset(0)]
    public GdkEventType Type;

    [FieldOffset(0)]
    public GdkEventAny any;
    [FieldOffset(0)]
    public GdkEventMotion motion;
    [FieldOffset(0)]
    public GdkEventButton button;
    [FieldOffset(0)]
    public GdkEventScroll scroll;
    [FieldOffset(0)]
    public GdkEventCrossing crossing;
    [FieldOffset(0)]
    public GdkEventKey key;
    [FieldOffset(0)]
    public GdkEventFocus focus_change;
}

internal struct GdkEventAny
{
    public GdkEventType type;
    public nint window;
    public sbyte send_event;
}

internal struct GdkEventButton
{
    public GdkEventType type;
    public nint window;
    public sbyte send_event;
    public uint time;
    public double x, y;
    public unsafe double* axes;
    public GdkModifierType state;
    public uint button;
    public nint device;
    public double x_root, y_root;
}

/// <summary>
/// Flags, so a state value is a bitwise OR of these masks and is tested with AND.
/// </summary>
[Flags]
internal enum GdkModifierType : uint
{
    GDK_NO_MODIFIER_MASK = 0,
    GDK_SHIFT_MASK = 1u << 0,
    GDK_LOCK_MASK = 1u << 1,
    GDK_CONTROL_MASK = 1u << 2,
    GDK_ALT_MASK = 1u << 3,
    GDK_BUTTON1_MASK = 1u << 8,
    GDK_BUTTON2_MASK = 1u << 9,
    GDK_BUTTON3_MASK = 1u << 10,
    GDK_BUTTON4_MASK = 1u << 11,
    GDK_BUTTON5_MASK = 1u << 12,
    GDK_META_MASK = 1u << 28,
    /// <summary>
    /// Combines the four low keyboard masks, 1|2|4|8 = 15. Masking a state with it drops the button
    /// bits 8 to 12 and the meta bit 28.
    /// </summary>
    ALL_ACCESS_MASK = GDK_SHIFT_MASK | GDK_LOCK_MASK |
        GDK_CONTROL_MASK | GDK_ALT_MASK,
}

internal struct GdkEventCrossing
{
    public GdkEventType type;
    public nint window;
    public sbyte send_event;
    public nint subwindow;
    public uint time;
    public double x, y;
    public double x_root, y_root;
    public int mode;
    public int detail;
    public int focus;
    public uint state;
}

internal struct GdkEventFocus
{
    public GdkEventType type;
    public nint window;
    public sbyte send_event;
    public short @in;
}

internal struct GdkEventKey
{
    public GdkEventType type;
    public nint window;
    public sbyte send_event;
    public uint time;
    public GdkModifierType state;
    public uint keyval;
    public int length;
    /// <summary>
    /// The leading underscore avoids the string keyword. This is a raw native byte pointer, paired
    /// with length above.
    /// </summary>
    public unsafe byte* _string;
    public ushort hardware_keycode;
    public byte group;
    public uint is_modifier;
}

internal struct GdkEventMotion
{
    public GdkEventType type;
    public nint window;
    public sbyte send_event;
    public uint time;
    public double x, y;
    public unsafe double* axes;
    public GdkModifierType state;
    public short is_hint;
    public nint device;
    public double x_root, y_root;
}

internal struct GdkEventScroll
{
    public GdkEventType type;
    public nint window;
    public sbyte send_event;
    public uint time;
    public double x, y;
    public GdkModifierType state;

    /// <summary>
    /// Read as a 4-byte int, because the enum has the default int backing.
    /// </summary>
    public GdkScrollDirection direction;
    public nint device;

    public double x_root, y_root;
    public double delta_x, delta_y;
    public uint is_stop;
}

/// <summary>
/// Values run from 0 to 4 in declaration order, so reordering them changes how native values are
/// read.
/// </summary>
internal enum GdkScrollDirection
{
    GDK_SCROLL_UP,
    GDK_SCROLL_DOWN,
    GDK_SCROLL_LEFT,
    GDK_SCROLL_RIGHT,
    GDK_SCROLL_SMOOTH,
}
