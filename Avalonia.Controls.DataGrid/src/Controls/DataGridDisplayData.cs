/*
 * Maps slots to the grid's displayed controls in a sorted dictionary, so Rows comes out in
 * ascending slot order; LoadRows clears it and refills it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Avalonia.Controls
{
    /// <summary>
    /// Keeps the elements the grid displays, by slot.
    /// </summary>
    internal class DataGridDisplayData
    {
        private readonly SortedDictionary<int, Control> _elements = new SortedDictionary<int, Control>();

        /// <summary>
        /// Non-row elements are skipped, and ToList hands back a copy of the current rows.
        /// </summary>
        internal IReadOnlyList<DataGridRow> Rows => _elements.Values.OfType<DataGridRow>().ToList();

        internal Control GetDisplayedElement(int slot) => _elements.TryGetValue(slot, out var element) ? element : null;

        /// <summary>
        /// The indexer replaces any element already in the slot instead of throwing.
        /// </summary>
        internal void LoadScrollingSlot(int slot, Control element) => _elements[slot] = element;

        internal void ClearElements() => _elements.Clear();
    }
}
