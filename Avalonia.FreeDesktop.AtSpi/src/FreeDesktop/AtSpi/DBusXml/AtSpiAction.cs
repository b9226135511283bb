using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.DBus;

namespace Avalonia.FreeDesktop.AtSpi.DBusXml;

/// <summary>
/// Describes an action available on an accessible object.
/// </summary>
internal sealed record AtSpiAction(
    string LocalizedName,
    string LocalizedDescription,
    string KeyBinding) : IDBusStructConvertible
{
    /// <summary>
    /// D-Bus signature of three strings: name, description, then key binding. It must match the
    /// indices read and written below.
    /// </summary>
    public const string Signature = "(sss)";

    /// <summary>
    /// Gets localized name of the action.
    /// </summary>
    public string LocalizedName { get; init; } = LocalizedName;

    /// <summary>
    /// Gets localized description of the action.
    /// </summary>
    public string LocalizedDescription { get; init; } = LocalizedDescription;

    /// <summary>
    /// Gets unlocalized key bindings associated with this action.
    /// </summary>
    public string KeyBinding { get; init; } = KeyBinding;

    public static AtSpiAction FromDbusStruct(DBusStruct value)
    {
        ArgumentNullException.ThrowIfNull(value);
        // A null element casts to a null string without error. An element of any other type throws
        // InvalidCastException.
        return new AtSpiAction(
            (string)value[0],
            (string)value[1],
            (string)value[2]);
    }

    public DBusStruct ToDbusStruct()
    {
        return new DBusStruct(new object[]
        {
        LocalizedName,
        LocalizedDescription,
        KeyBinding
        });
    }

    public static List<AtSpiAction> FromDbusArray(List<DBusStruct> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        return new List<AtSpiAction>(value.Select(item => FromDbusStruct(item)));
    }

    public static List<DBusStruct> ToDbusArray(List<AtSpiAction> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // A null entry throws NullReferenceException here, because the result is built eagerly.
        return new List<DBusStruct>(value.Select(item => item.ToDbusStruct()));
    }
}
