// Stand-in for the framework's StyledProperty<T>: a typed property whose default can be overridden
// per owner type; AddOwner shares the same property with another owner.
using System;
using System.Collections.Generic;
using Avalonia.Data;

namespace Avalonia
{
    public class StyledProperty<TValue> : AvaloniaProperty
    {
        private readonly TValue _defaultValue;
        private readonly Dictionary<Type, TValue> _overrides = new();

        internal StyledProperty(string name, Type ownerType, TValue defaultValue, bool inherits, BindingMode defaultBindingMode)
            : base(name, typeof(TValue), ownerType, inherits, defaultBindingMode)
        {
            _defaultValue = defaultValue;
        }

        /// <summary>The property is shared: the new owner uses this very property object.</summary>
        public StyledProperty<TValue> AddOwner<TOwner>() where TOwner : AvaloniaObject => this;

        /// <summary>Objects of type <typeparamref name="T"/> and its subclasses get this default.</summary>
        public void OverrideDefaultValue<T>(TValue defaultValue) where T : AvaloniaObject
        {
            lock (_overrides)
            {
                _overrides[typeof(T)] = defaultValue;
            }
        }

        public TValue GetDefaultValue(Type type)
        {
            lock (_overrides)
            {
                for (var t = type; t != null; t = t.BaseType)
                {
                    if (_overrides.TryGetValue(t, out var value))
                        return value;
                }
            }
            return _defaultValue;
        }

        internal override object? GetDefaultValueBoxed(Type ownerType) => GetDefaultValue(ownerType);
    }
}
