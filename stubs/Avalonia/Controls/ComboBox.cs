// Stand-in for the framework's ComboBox: a drop-down list with one selected item.
using Avalonia.Controls.Primitives;

namespace Avalonia.Controls
{
    public class ComboBox : SelectingItemsControl
    {
    }
}
