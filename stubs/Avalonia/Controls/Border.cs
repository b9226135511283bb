// Stand-in for the framework's Border: a control that draws a background behind its one child.
using Avalonia.Media;

namespace Avalonia.Controls
{
    public class Border : Control
    {
        private Control? _child;

        public IBrush? Background { get; set; }

        public Control? Child
        {
            get => _child;
            set
            {
                if (_child != null)
                    RemoveVisualChild(_child);
                _child = value;
                if (value != null)
                    AddVisualChild(value);
            }
        }
    }
}
