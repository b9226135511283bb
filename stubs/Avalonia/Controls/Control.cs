// Stand-in for the framework's Control (with what it inherits from StyledElement, Visual, Layoutable
// and InputElement): name, theme, data context inherited down the tree, layout settings, bounds set
// by Arrange, resources, visual children, focus and the KeyDown event.
using System;
using System.Collections.Generic;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Styling;

namespace Avalonia.Controls
{
    public class Control : AvaloniaObject
    {
        public static readonly StyledProperty<object?> DataContextProperty =
            AvaloniaProperty.Register<Control, object?>(nameof(DataContext), inherits: true);

        private static Control? s_focused;
        private readonly List<Control> _visualChildren = new();
        private ResourceDictionary? _resources;

        public object? DataContext
        {
            get => GetValue(DataContextProperty);
            set => SetValue(DataContextProperty, value);
        }

        public string? Name { get; set; }

        public ControlTheme? Theme { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        public Thickness Margin { get; set; }

        public double Height { get; set; } = double.NaN;

        public bool IsEnabled { get; set; } = true;

        public bool IsHitTestVisible { get; set; } = true;

        public bool IsFocused { get; private set; }

        /// <summary>The position and size given by the last <see cref="Arrange"/>, relative to the parent.</summary>
        public Rect Bounds { get; private set; }

        public ResourceDictionary Resources => _resources ??= new ResourceDictionary();

        public Control? Parent { get; private set; }

        public IReadOnlyList<Control> VisualChildren => _visualChildren;

        public event EventHandler? LayoutUpdated;

        public event EventHandler<KeyEventArgs>? KeyDown;

        public event EventHandler<VisualTreeAttachmentEventArgs>? AttachedToVisualTree;

        internal override AvaloniaObject? InheritanceParent => Parent;

        internal override object? BindingSource => DataContext;

        /// <summary>Places the control (the layout pass of the stand-in) and raises LayoutUpdated.</summary>
        public void Arrange(Rect rect)
        {
            Bounds = rect;
            LayoutUpdated?.Invoke(this, EventArgs.Empty);
        }

        public bool Focus()
        {
            if (s_focused != null)
                s_focused.IsFocused = false;
            s_focused = this;
            IsFocused = true;
            return true;
        }

        /// <summary>Delivers an input event to this control's handlers; key events go to KeyDown.</summary>
        public void RaiseEvent(RoutedEventArgs e)
        {
            if (e is KeyEventArgs keyEventArgs)
                KeyDown?.Invoke(this, keyEventArgs);
        }

        /// <summary>Looks the key up in this control's resources, then in its ancestors'.</summary>
        public bool TryFindResource(object key, out object? value)
        {
            for (var c = this; c != null; c = c.Parent)
            {
                if (c._resources != null && c._resources.TryGetValue(key, out value))
                    return true;
            }
            value = null;
            return false;
        }

        /// <summary>Tells this control and its descendants that they joined the visual tree of <paramref name="root"/>.</summary>
        internal void RaiseAttachedToVisualTree(Control root)
        {
            AttachedToVisualTree?.Invoke(this, new VisualTreeAttachmentEventArgs(root));
            foreach (var child in _visualChildren.ToArray())
                child.RaiseAttachedToVisualTree(root);
        }

        protected void AddVisualChild(Control child)
        {
            var oldDataContext = child.DataContext;
            child.Parent?._visualChildren.Remove(child);
            child.Parent = this;
            _visualChildren.Add(child);
            child.InheritedChanged(oldDataContext);
        }

        protected void RemoveVisualChild(Control child)
        {
            if (child.Parent != this)
                return;
            var oldDataContext = child.DataContext;
            _visualChildren.Remove(child);
            child.Parent = null;
            child.InheritedChanged(oldDataContext);
        }

        internal override void OnValueChanged(AvaloniaProperty property, object? oldValue)
        {
            if (property == DataContextProperty)
                UpdateBindings();
            if (property.Inherits)
            {
                foreach (var child in _visualChildren.ToArray())
                {
                    if (!child.IsSet(property))
                        child.RaiseChanged(property, oldValue);
                }
            }
        }

        private void InheritedChanged(object? oldDataContext)
        {
            if (!IsSet(DataContextProperty))
                RaiseChanged(DataContextProperty, oldDataContext);
        }
    }
}
