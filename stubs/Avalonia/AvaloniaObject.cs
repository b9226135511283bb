// Stand-in for the framework's AvaloniaObject: a store of property values (get, set, clear,
// is-set), per-owner defaults, inherited values, bindings read from the data context and written
// back for two-way bindings, and change notification.
using System;
using System.Collections.Generic;
using Avalonia.Data;

namespace Avalonia
{
    public class AvaloniaObject
    {
        private readonly Dictionary<AvaloniaProperty, object?> _values = new();
        private Dictionary<AvaloniaProperty, BindingBase>? _bindings;
        private AvaloniaProperty? _updatingFromBinding;

        public event EventHandler<AvaloniaPropertyChangedEventArgs>? PropertyChanged;

        /// <summary>Where an unset inheriting property takes its value from (the parent control).</summary>
        internal virtual AvaloniaObject? InheritanceParent => null;

        /// <summary>The object bindings read from and write to (a control's DataContext).</summary>
        internal virtual object? BindingSource => null;

        public T GetValue<T>(StyledProperty<T> property) => (T)GetValue((AvaloniaProperty)property)!;

        public object? GetValue(AvaloniaProperty property)
        {
            if (_values.TryGetValue(property, out var value))
                return value;
            if (property.Inherits && InheritanceParent is { } parent)
                return parent.GetValue(property);
            return property.GetDefaultValueBoxed(GetType());
        }

        public void SetValue<T>(StyledProperty<T> property, T value) => SetValue((AvaloniaProperty)property, value);

        public void SetValue(AvaloniaProperty property, object? value)
        {
            var type = property.PropertyType;
            if (value == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(value))
                throw new ArgumentException($"Value '{value}' is not valid for property {property.Name} of type {type}.", nameof(value));

            var oldValue = GetValue(property);
            _values[property] = value;
            RaiseChanged(property, oldValue);

            if (_updatingFromBinding != property && _bindings != null && _bindings.TryGetValue(property, out var binding))
                binding.WriteBack(BindingSource, property, value);
        }

        /// <summary>Removes the local value and any binding on the property.</summary>
        public void ClearValue(AvaloniaProperty property)
        {
            _bindings?.Remove(property);
            var oldValue = GetValue(property);
            if (_values.Remove(property))
                RaiseChanged(property, oldValue);
        }

        public bool IsSet(AvaloniaProperty property) => _values.ContainsKey(property);

        public IDisposable Bind(AvaloniaProperty property, BindingBase binding)
        {
            (_bindings ??= new())[property] = binding;
            UpdateTarget(property, binding);
            return new BindingHandle(this, property, binding);
        }

        protected virtual void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
        }

        /// <summary>Called after every change; controls hand inherited values on from here.</summary>
        internal virtual void OnValueChanged(AvaloniaProperty property, object? oldValue)
        {
        }

        /// <summary>Reads every binding again, as after a change of the binding source.</summary>
        internal void UpdateBindings()
        {
            if (_bindings == null)
                return;
            foreach (var pair in new List<KeyValuePair<AvaloniaProperty, BindingBase>>(_bindings))
                UpdateTarget(pair.Key, pair.Value);
        }

        internal void RaiseChanged(AvaloniaProperty property, object? oldValue)
        {
            var newValue = GetValue(property);
            if (Equals(oldValue, newValue))
                return;
            var change = new AvaloniaPropertyChangedEventArgs(this, property, oldValue, newValue);
            OnPropertyChanged(change);
            PropertyChanged?.Invoke(this, change);
            OnValueChanged(property, oldValue);
        }

        private void UpdateTarget(AvaloniaProperty property, BindingBase binding)
        {
            if (!binding.IsRead(property))
                return;
            _updatingFromBinding = property;
            try
            {
                // A path that cannot be read or a value that cannot be converted leaves the
                // property at its default, as a binding error does.
                if (binding.TryRead(BindingSource, property, out var value))
                {
                    SetValue(property, value);
                }
                else
                {
                    var oldValue = GetValue(property);
                    if (_values.Remove(property))
                        RaiseChanged(property, oldValue);
                }
            }
            finally
            {
                _updatingFromBinding = null;
            }
        }

        private sealed class BindingHandle(AvaloniaObject target, AvaloniaProperty property, BindingBase binding) : IDisposable
        {
            public void Dispose()
            {
                if (target._bindings != null && target._bindings.TryGetValue(property, out var b) && b == binding)
                    target._bindings.Remove(property);
            }
        }
    }
}
