/*
 * Event arguments that carry one read-only Point, set at construction, to handlers.
 */
using System;

namespace Avalonia.Controls
{
    public class PointEventArgs : EventArgs
    {
        public PointEventArgs(Point point)
        {
            Point = point;
        }

        public Point Point { get; }
    }
}
