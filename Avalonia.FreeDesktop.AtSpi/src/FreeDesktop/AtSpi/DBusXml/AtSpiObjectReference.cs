/*
 * Converts an AT-SPI object reference, made of a bus name and an object path, to and from a
 * two-field D-Bus struct, singly or as lists that keep their element order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.DBus;

namespace Avalonia.FreeDesktop.AtSpi.DBusXml;

/// <summary>
/// Names an accessible object: the bus name of the application that owns it and its object path.
/// </summary>
internal sealed record AtSpiObjectReference(
    string Service,
    DBusObjectPath Path) : IDBusStructConvertible
{
    /// <summary>
    /// Slot 0 is the string s and slot 1 the object path o; both conversions use this order.
    /// </summary>
    public const string Signature = "(so)";

    public string Service { get; init; } = Service;

    public DBusObjectPath Path { get; init; } = Path;

    public static AtSpiObjectReference FromDbusStruct(DBusStruct value)
    {
        ArgumentNullException.ThrowIfNull(value);
        // A slot of another type throws InvalidCastException.
        return new AtSpiObjectReference(
            (string)value[0],
            (DBusObjectPath)value[1]);
    }

    public DBusStruct ToDbusStruct()
    {
        return new DBusStruct(new object[]
        {
        Service,
        Path
        });
    }

    public static List<AtSpiObjectReference> FromDbusArray(List<DBusStruct> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // An empty list gives an empty list; a null element throws from FromDbusStruct.
        return new List<AtSpiObjectReference>(value.Select(item => FromDbusStruct(item)));
    }

    public static List<DBusStruct> ToDbusArray(List<AtSpiObjectReference> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        return new List<DBusStruct>(value.Select(item => item.ToDbusStruct()));
    }
}
