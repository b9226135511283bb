/*
 * Mirrors a WPE keyboard event, whose Modifiers field uses the WpeInputModifier bits.
 */
namespace Avalonia.Controls.Linux.Interop;

internal struct WpeInputKeyboardEvent
{
    public uint Time;
    public uint KeyCode;
    public uint HardwareKeyCode;
    public byte Pressed;
    public uint Modifiers;
}

/// <summary>
/// Bit flags that combine with OR, for example Control plus Shift gives 3.
/// </summary>
internal static class WpeInputModifier
{
    public const uint Control = 1 << 0;
    public const uint Shift = 1 << 1;
    public const uint Alt = 1 << 2;
    public const uint Meta = 1 << 3;
}
