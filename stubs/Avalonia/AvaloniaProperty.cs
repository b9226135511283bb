// Stand-in for the framework's AvaloniaProperty: a named property key with its value type, owner,
// per-owner defaults (see StyledProperty), value inheritance and default binding mode.
using System;
using Avalonia.Data;

namespace Avalonia
{
    public abstract class AvaloniaProperty
    {
        private protected AvaloniaProperty(string name, Type propertyType, Type ownerType, bool inherits, BindingMode defaultBindingMode)
        {
            Name = name;
            PropertyType = propertyType;
            OwnerType = ownerType;
            Inherits = inherits;
            DefaultBindingMode = defaultBindingMode;
        }

        public string Name { get; }

        public Type PropertyType { get; }

        public Type OwnerType { get; }

        /// <summary>An unset value is taken from the inheritance parent (as DataContext is).</summary>
        public bool Inherits { get; }

        /// <summary>The mode a binding with <see cref="BindingMode.Default"/> uses on this property.</summary>
        public BindingMode DefaultBindingMode { get; }

        internal abstract object? GetDefaultValueBoxed(Type ownerType);

        public static StyledProperty<TValue> Register<TOwner, TValue>(
            string name,
            TValue defaultValue = default!,
            bool inherits = false,
            BindingMode defaultBindingMode = BindingMode.OneWay)
            where TOwner : AvaloniaObject
        {
            return new StyledProperty<TValue>(name, typeof(TOwner), defaultValue, inherits, defaultBindingMode);
        }

        public override string ToString() => Name;
    }
}
