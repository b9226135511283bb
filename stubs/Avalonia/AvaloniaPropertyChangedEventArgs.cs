// Stand-in for the framework's AvaloniaPropertyChangedEventArgs: which property of which object
// changed, from what to what.
using System;

namespace Avalonia
{
    public class AvaloniaPropertyChangedEventArgs(AvaloniaObject sender, AvaloniaProperty property, object? oldValue, object? newValue) : EventArgs
    {
        public AvaloniaObject Sender { get; } = sender;

        public AvaloniaProperty Property { get; } = property;

        public object? OldValue { get; } = oldValue;

        public object? NewValue { get; } = newValue;
    }
}
