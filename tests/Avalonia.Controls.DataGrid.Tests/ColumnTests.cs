/*
 * Tests DataGrid column types against a grid of Item rows: numeric, progress bar, time picker,
 * toggle button and enum columns, plus item wrapper equality. Each test reads the control a column
 * produced for a displayed row. That control is the display element normally, and the editing
 * element once BeginEdit succeeds. The tests then check formatting, editor settings, and how edits
 * write to the item, survive a move of the current cell, or are undone by CancelEdit. Parallel
 * test runs are disabled, and every test sets the invariant culture so that formatted strings are
 * fixed.
 */
using System;
using System.Globalization;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.VisualTree;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Avalonia.DataGridTests
{
    /// <summary>
    /// The enum column lists these names in declaration order, so Green is index 1.
    /// </summary>
    public enum Shade { Red, Green, Blue }

    public class Item
    {
        public decimal Price { get; set; }
        public double Progress { get; set; }
        public TimeSpan Time { get; set; }
        public bool? Flag { get; set; }
        public Shade Shade { get; set; }
    }

    public class ColumnTests
    {
        /// <summary>
        /// With the invariant culture, N2 renders 1234.5 as "1,234.50" and the 12-hour clock uses
        /// "PM".
        /// </summary>
        public ColumnTests() => CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        /// <summary>
        /// The items become the grid's ItemsSource, and the column is its only column.
        /// </summary>
        private static DataGrid Grid(DataGridColumn column, params object[] items)
        {
            var grid = new DataGrid();
            grid.Columns.Add(column);
            grid.ItemsSource = items;
            return grid;
        }

        /// <summary>
        /// The slot is a displayed row index. The cell content is the display element, or the
        /// editing element while that row is in edit.
        /// </summary>
        private static Control Cell(DataGrid grid, int slot) =>
            grid.Columns[0].GetCellContent((DataGridRow)grid.DisplayData.GetDisplayedElement(slot));

        [Fact]
        public void Numeric_column_formats_right_aligned_and_edits_with_its_settings()
        {
            var theme = new ControlTheme();
            var column = new DataGridNumericColumn { Binding = new Binding("Price"), FormatString = "N2", Minimum = 0, Maximum = 5000, Increment = 0.5m };
            var item = new Item { Price = 1234.5m };
            var grid = new DataGrid();
            // The numeric column's text cell takes its theme from this resource key, which the
            // Same check on the theme confirms.
            grid.Resources["DataGridCellNumericTextBlockTheme"] = theme;
            grid.Columns.Add(column);
            grid.ItemsSource = new[] { item, DataGridCollectionView.NewItemPlaceholder };

            var text = (TextBlock)Cell(grid, 0);
            Assert.Equal("1,234.50", text.Text);
            Assert.Equal(TextAlignment.Right, text.TextAlignment);
            Assert.Same(theme, text.Theme);
            // The new-item placeholder row shows no text rather than a formatted zero.
            Assert.Null(((TextBlock)Cell(grid, 1)).Text);

            grid.SetCurrentCell(0, 0);
            Assert.True(grid.BeginEdit());
            var editor = (NumericUpDown)Cell(grid, 0);
            Assert.Equal((0m, 5000m, 0.5m, "N2"), (editor.Minimum, editor.Maximum, editor.Increment, editor.FormatString));
            Assert.True(editor.ShowButtonSpinner && editor.AllowSpin && editor.ClipValueToMinMax);
            Assert.Equal(1234.5m, editor.Value);
            var box = editor.FindDescendantOfType<TextBox>();
            // The selection covers all 8 characters of "1,234.50", and the box inside the editor
            // has focus.
            Assert.Equal((0, 8), (box.SelectionStart, box.SelectionEnd));
            Assert.True(box.IsFocused);

            // The editor writes each value to the item straight away, and changes to the column's
            // Maximum reach the open editor.
            editor.Value = 7m;
            Assert.Equal(7m, item.Price);
            column.Maximum = 10;
            Assert.Equal(10m, editor.Maximum);
            // Cancelling restores 1234.5 on the item and brings back the formatted text cell.
            Assert.True(grid.CancelEdit());
            Assert.Equal(1234.5m, item.Price);
            Assert.Equal("1,234.50", ((TextBlock)Cell(grid, 0)).Text);
        }

        [Fact]
        public void Moving_the_current_cell_keeps_the_edited_value()
        {
            var item = new Item { Price = 1m };
            var grid = Grid(new DataGridNumericColumn { Binding = new Binding("Price"), FormatString = "N2" }, item, new Item());

            grid.SetCurrentCell(0, 0);
            Assert.True(grid.BeginEdit());
            ((NumericUpDown)Cell(grid, 0)).Value = 7m;
            // Moving the current cell to row 1 commits the edit, so the item keeps 7 and displays
            // "7.00".
            grid.SetCurrentCell(0, 1);
            Assert.Equal(7m, item.Price);
            Assert.Equal("7.00", ((TextBlock)Cell(grid, 0)).Text);
        }

        [Fact]
        public void Progress_bar_column_is_read_only_and_shows_a_percentage()
        {
            var column = new DataGridProgressBarColumn { Binding = new Binding("Progress"), ShowProgressText = true, IsReadOnly = false };
            // Setting IsReadOnly to false is overridden, and the column stays read only, so
            // BeginEdit later returns false.
            Assert.True(column.IsReadOnly);
            var grid = Grid(column, new Item { Progress = 42.6 });

            var bar = (ProgressBar)Cell(grid, 0);
            Assert.Equal((0.0, 100.0, 42.6), (bar.Minimum, bar.Maximum, bar.Value));
            // The text shows the value rounded to a whole percent: 42.6 becomes "43%".
            Assert.Equal("43%", bar.ProgressText);
            // The bar's Height stays NaN until the column's Height is set, and then it follows
            // that value.
            Assert.True(double.IsNaN(bar.Height));
            column.Height = 8;
            Assert.Equal(8, bar.Height);

            grid.SetCurrentCell(0, 0);
            Assert.False(grid.BeginEdit());
        }

        [Theory]
        [InlineData("24HourClock", false, null, "13:05")]
        [InlineData("24HourClock", true, null, "13:05:30")]
        [InlineData("12HourClock", false, null, "1:05 PM")]
        [InlineData("12HourClock", true, null, "1:05:30 PM")]
        [InlineData("12HourClock", false, @"hh\.mm", "13.05")]
        public void Time_picker_column_formats_the_clock_and_cancel_restores(string clock, bool seconds, string format, string expected)
        {
            var item = new Item { Time = new TimeSpan(13, 5, 30) };
            var column = new DataGridTimePickerColumn { Binding = new Binding("Time"), ClockIdentifier = clock, UseSeconds = seconds, FormatString = format };
            var grid = Grid(column, item);
            Assert.Equal(expected, ((TextBlock)Cell(grid, 0)).Text);

            grid.SetCurrentCell(0, 0);
            grid.BeginEdit();
            var picker = (TimePicker)Cell(grid, 0);
            // The picker takes the item's time and the column's clock settings. It writes a new
            // time to the item at once, and CancelEdit restores 13:05:30.
            Assert.Equal((item.Time, clock, seconds), (picker.SelectedTime.Value, picker.ClockIdentifier, picker.UseSeconds));
            Assert.True(picker.IsFocused);
            picker.SelectedTime = TimeSpan.FromHours(1);
            Assert.Equal(TimeSpan.FromHours(1), item.Time);
            grid.CancelEdit();
            Assert.Equal(new TimeSpan(13, 5, 30), item.Time);
        }

        [Fact]
        public void Toggle_button_column_enables_the_current_cell_and_toggles_on_space_and_press()
        {
            var items = new[] { new Item { Flag = false }, new Item { Flag = true } };
            var column = new DataGridToggleButtonColumn { Binding = new Binding("Flag"), IsThreeState = true };
            var grid = Grid(column, items);
            ToggleButton Button(int slot) => (ToggleButton)Cell(grid, slot);
            // Buttons are disabled until their row holds the current cell.
            Assert.False(Button(0).IsEnabled || Button(1).IsEnabled);

            grid.SetCurrentCell(0, 1);
            Assert.True(Button(1).IsEnabled);
            // The enabled button is not hit-testable, so presses and Space are handled by the grid
            // rather than by the button.
            Assert.False(Button(1).IsHitTestVisible);
            var space = new KeyEventArgs { Key = Key.Space };
            grid.RaiseEvent(space);
            Assert.True(space.Handled);
            // The three-state cycle runs true, null, false and back to true, advancing one step
            // per Space.
            Assert.Null(items[1].Flag);
            grid.RaiseEvent(new KeyEventArgs { Key = Key.Space });
            Assert.False(items[1].Flag);
            grid.RaiseEvent(new KeyEventArgs { Key = Key.Space });
            Assert.True(items[1].Flag);

            grid.SetCurrentCell(0, 0);
            Assert.True(Button(0).IsEnabled);
            Assert.False(Button(1).IsEnabled);

            // The editor has no size yet: the press is hit-tested at its first layout.
            Assert.True(grid.BeginEdit(new PointerPressedEventArgs(grid, new Point(5, 5))));
            Assert.False(items[0].Flag);
            Button(0).Arrange(new Rect(0, 0, 20, 20));
            Assert.True(items[0].Flag);
            grid.CancelEdit();
            Assert.False(items[0].Flag);

            grid.BeginEdit(new PointerPressedEventArgs(grid, new Point(5, 5)));
            // Arranged at (10, 10), the point (5, 5) lies outside the button, so no toggle
            // happens.
            Button(0).Arrange(new Rect(10, 10, 20, 20));
            Assert.False(items[0].Flag);
            grid.CancelEdit();

            column.IsThreeState = false;
            // With two states, Space on row 0 flips false to true.
            grid.RaiseEvent(new KeyEventArgs { Key = Key.Space });
            Assert.True(items[0].Flag);

            grid.Columns.Remove(column);
            // Once the column is removed, Space toggles nothing.
            grid.RaiseEvent(new KeyEventArgs { Key = Key.Space });
            Assert.True(items[0].Flag);
        }

        [Fact]
        public void Toggle_button_column_enables_a_loaded_row_only_when_its_cell_is_current()
        {
            var column = new DataGridToggleButtonColumn { Binding = new Binding("Flag") };
            var grid = Grid(column, new Item());
            grid.Columns.Add(new DataGridNumericColumn { Binding = new Binding("Price") });
            // The current cell is in the numeric column. After ItemsSource is replaced, the new
            // row's toggle cell stays disabled because its cell is not the current one.
            grid.SetCurrentCell(1, 0);

            grid.ItemsSource = new[] { new Item() };
            Assert.False(Cell(grid, 0).IsEnabled);
        }

        [Fact]
        public void Toggle_button_column_refresh_rejects_other_elements()
        {
            // Refreshing a control that is not a toggle button throws, naming the "element"
            // parameter.
            var e = Assert.Throws<ArgumentException>(() => new DataGridToggleButtonColumn().RefreshCellContent(new TextBlock(), "Content"));
            Assert.Equal("element", e.ParamName);
        }

        [Fact]
        public void Enum_column_lists_the_names_bound_by_index_to_the_row()
        {
            var item = new Item { Shade = Shade.Green };
            var grid = Grid(new DataGridEnumColumn { Binding = new Binding("Shade") }, item);

            var combo = (ComboBox)Cell(grid, 0);
            // The combo lists the enum names, and its SelectedIndex follows the value's index both
            // ways. Green shows as index 1, and picking index 2 stores Blue.
            Assert.Equal(new[] { "Red", "Green", "Blue" }, combo.ItemsSource);
            Assert.Equal((1, "Green"), (combo.SelectedIndex, combo.SelectedItem));
            combo.SelectedIndex = 2;
            Assert.Equal(Shade.Blue, item.Shade);
        }

        [Fact]
        public void Item_wrappers_are_equal_only_for_the_same_instance()
        {
            var item = new object();
            // Equality is by reference of Item. The two boxed 5s are distinct objects and so are
            // unequal, while two empty wrappers are equal and hash to 0.
            Assert.Equal(new DataGridItemWrapper { Item = item }, new DataGridItemWrapper { Item = item });
            Assert.NotEqual(new DataGridItemWrapper { Item = 5 }, new DataGridItemWrapper { Item = 5 });
            Assert.Equal(new DataGridItemWrapper(), new DataGridItemWrapper());
            Assert.Equal(0, new DataGridItemWrapper().GetHashCode());
        }
    }
}
