// Stand-in for the framework's KeyModifiers: the modifier keys held during an input event.
using System;

namespace Avalonia.Input
{
    [Flags]
    public enum KeyModifiers
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4,
        Meta = 8,
    }
}
