// Stand-in for the framework's KeyEventArgs: the key of a key event.
using Avalonia.Interactivity;

namespace Avalonia.Input
{
    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; init; }
    }
}
