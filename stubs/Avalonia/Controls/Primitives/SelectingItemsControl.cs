// Stand-in for the framework's SelectingItemsControl: one selected item, kept in step with its
// index in the items.
using System.Linq;
using Avalonia.Data;

namespace Avalonia.Controls.Primitives
{
    public class SelectingItemsControl : ItemsControl
    {
        public static readonly StyledProperty<int> SelectedIndexProperty =
            AvaloniaProperty.Register<SelectingItemsControl, int>(nameof(SelectedIndex), -1, defaultBindingMode: BindingMode.TwoWay);

        public int SelectedIndex
        {
            get => GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>The item at SelectedIndex; an item that is not in the list clears the selection.</summary>
        public object? SelectedItem
        {
            get => SelectedIndex >= 0 ? ItemsSource?.Cast<object?>().ElementAtOrDefault(SelectedIndex) : null;
            set => SelectedIndex = ItemsSource?.Cast<object?>().ToList().IndexOf(value) ?? -1;
        }
    }
}
