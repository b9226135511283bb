// Stand-in for the framework's VisualTreeAttachmentEventArgs: the root of the visual tree a control joined.
using System;
using Avalonia.Controls;

namespace Avalonia
{
    public class VisualTreeAttachmentEventArgs(Control root) : EventArgs
    {
        public Control Root { get; } = root;
    }
}
