// Stand-in for the framework's Binding: a property path read from the target's data context by
// reflection, with converter, string format and mode; two-way bindings write target changes back.
using System;
using System.Globalization;
using System.Reflection;
using Avalonia.Data.Converters;

namespace Avalonia.Data
{
    public class Binding : BindingBase
    {
        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default)
        {
            Path = path;
            Mode = mode;
        }

        /// <summary>Dotted property path; empty or "." is the data context itself.</summary>
        public string Path { get; set; } = "";

        public BindingMode Mode { get; set; }

        /// <summary>A composite format ("{0:N2} kg") or a plain format for the value ("N2").</summary>
        public string? StringFormat { get; set; }

        public IValueConverter? Converter { get; set; }

        public object? ConverterParameter { get; set; }

        private BindingMode ModeFor(AvaloniaProperty target) => Mode == BindingMode.Default ? target.DefaultBindingMode : Mode;

        internal override bool IsRead(AvaloniaProperty target) => ModeFor(target) != BindingMode.OneWayToSource;

        /// <summary>
        /// There is no FallbackValue or TargetNullValue here. A failed read only returns false, and
        /// a null source value passes through as null.
        /// </summary>
        internal override bool TryRead(object? source, AvaloniaProperty target, out object? value)
        {
            value = null;
            if (!TryWalk(source, out var owner, out var property))
                return false;
            try
            {
                var v = property == null ? owner : property.GetValue(owner);
                if (Converter != null)
                    v = Converter.Convert(v, target.PropertyType, ConverterParameter, CultureInfo.CurrentCulture);
                if (StringFormat != null && target.PropertyType == typeof(string))
                    v = string.Format(CultureInfo.CurrentCulture, StringFormat.Contains('{') ? StringFormat : "{0:" + StringFormat + "}", v);
                value = ConvertTo(v, target.PropertyType);
                return true;
            }
            catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException or ArgumentException)
            {
                return false;
            }
        }

        internal override void WriteBack(object? source, AvaloniaProperty target, object? value)
        {
            if (ModeFor(target) is not (BindingMode.TwoWay or BindingMode.OneWayToSource)
                || !TryWalk(source, out var owner, out var property) || property == null || !property.CanWrite)
                return;
            if (Converter != null)
                value = Converter.ConvertBack(value, property.PropertyType, ConverterParameter, CultureInfo.CurrentCulture);
            property.SetValue(owner, ConvertTo(value, property.PropertyType));
        }

        private bool TryWalk(object? source, out object? owner, out PropertyInfo? property)
        {
            owner = source;
            property = null;
            if (source == null)
                return false;
            // Each segment must name a public CLR property found by reflection. Indexers such as
            // Items[0], element names (#name) and $parent, which Avalonia paths allow, make the
            // walk fail here.
            var parts = Path.Split('.', StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < parts.Length; i++)
            {
                property = owner!.GetType().GetProperty(parts[i]);
                if (property == null)
                    return false;
                if (i == parts.Length - 1)
                    break;
                owner = property.GetValue(owner);
                if (owner == null)
                    return false;
            }
            return true;
        }

        private static object? ConvertTo(object? value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(string))
                return System.Convert.ToString(value, CultureInfo.CurrentCulture);
            // A string value makes Enum.ToObject throw ArgumentException, so TryRead returns
            // false. Avalonia's default conversion parses enum names from strings.
            if (t.IsEnum)
                return Enum.ToObject(t, value);
            return System.Convert.ChangeType(value, t, CultureInfo.CurrentCulture);
        }
    }
}
