// Stand-in for the framework's ItemsControl: a control showing a list of items.
using System.Collections;
using Avalonia.Controls.Primitives;

namespace Avalonia.Controls
{
    public class ItemsControl : TemplatedControl
    {
        public IEnumerable? ItemsSource { get; set; }
    }
}
