using Avalonia.Data;

namespace Avalonia.Controls
{
    /// <summary>
    /// Represents a column whose cells show and edit one value of the row's item through a binding.
    /// </summary>
    public abstract class DataGridBoundColumn : DataGridColumn
    {
        /// <summary>
        /// Gets or sets the binding to the value of the row's item that the column shows.
        /// </summary>
        [AssignBinding]
        public virtual BindingBase Binding { get; set; }

        /// <summary>
        /// Gets or sets the property of the editing element that the column's Binding is bound to.
        /// </summary>
        protected AvaloniaProperty BindingTarget { get; set; }

        /// <summary>
        /// Creates the editing element before it is bound.
        /// </summary>
        protected abstract Control GenerateEditingElementDirect(DataGridCell cell, object dataItem);

        /// <summary>
        /// Creates the editing element and binds its BindingTarget to the column's Binding.
        /// </summary>
        protected override Control GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            var element = GenerateEditingElementDirect(cell, dataItem);
            if (element != null && Binding != null && BindingTarget != null)
            {
                element.Bind(BindingTarget, Binding);
            }
            return element;
        }
    }
}
