// Stand-in for the framework's RoutedEventArgs: the base of input event data, with Handled.
using System;

namespace Avalonia.Interactivity
{
    public class RoutedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
