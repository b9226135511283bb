/*
 * Converts an event listener record to and from a two-string D-Bus struct, with the listener
 * address at index 0 and the event name at index 1. The array helpers run the single-item
 * conversions over each element of a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.DBus;

namespace Avalonia.FreeDesktop.AtSpi.DBusXml;

/// <summary>
/// Represents an application event listener record.
/// </summary>
internal sealed record AtSpiEventListener(
    string ListenerAddress,
    string EventName) : IDBusStructConvertible
{
    public const string Signature = "(ss)";

    /// <summary>
    /// Gets string representation of the listener address.
    /// </summary>
    public string ListenerAddress { get; init; } = ListenerAddress;

    /// <summary>
    /// Gets the textual name of the event.
    /// </summary>
    public string EventName { get; init; } = EventName;

    public static AtSpiEventListener FromDbusStruct(DBusStruct value)
    {
        ArgumentNullException.ThrowIfNull(value);
        // A non-string element throws InvalidCastException, while a null element is accepted by
        // the string cast.
        return new AtSpiEventListener(
            (string)value[0],
            (string)value[1]);
    }

    public DBusStruct ToDbusStruct()
    {
        return new DBusStruct(new object[]
        {
        ListenerAddress,
        EventName
        });
    }

    public static List<AtSpiEventListener> FromDbusArray(List<DBusStruct> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // An empty list gives an empty result; a null element throws ArgumentNullException inside
        // FromDbusStruct.
        return new List<AtSpiEventListener>(value.Select(item => FromDbusStruct(item)));
    }

    public static List<DBusStruct> ToDbusArray(List<AtSpiEventListener> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        return new List<DBusStruct>(value.Select(item => item.ToDbusStruct()));
    }
}
