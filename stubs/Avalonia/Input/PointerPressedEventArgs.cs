// Stand-in for the framework's PointerPressedEventArgs: a press at a point given relative to the
// control it was raised on; GetPosition turns it into another control's coordinates through the
// controls' bounds.
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace Avalonia.Input
{
    public class PointerPressedEventArgs(Control source, Point position) : RoutedEventArgs
    {
        public Point GetPosition(Control? relativeTo)
        {
            var root = Offset(source);
            var target = relativeTo == null ? default : Offset(relativeTo);
            return new Point(position.X + root.X - target.X, position.Y + root.Y - target.Y);
        }

        private static Point Offset(Control control)
        {
            double x = 0, y = 0;
            for (var c = control; c != null; c = c.Parent)
            {
                x += c.Bounds.X;
                y += c.Bounds.Y;
            }
            return new Point(x, y);
        }
    }
}
