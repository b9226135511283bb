/*
 * Converts an AT-SPI rectangle to and from a four-int D-Bus struct in the order x, y, width,
 * height, for single values and for lists that keep their element order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.DBus;

namespace Avalonia.FreeDesktop.AtSpi.DBusXml;

/// <summary>
/// A rectangle as AT-SPI sends extents: x, y, width and height.
/// </summary>
internal sealed record AtSpiRect(
    int X,
    int Y,
    int Width,
    int Height) : IDBusStructConvertible
{
    /// <summary>
    /// Four int32 fields; indices 0 to 3 in both conversions follow this order, so swapping two of
    /// them would swap those values on the wire.
    /// </summary>
    public const string Signature = "(iiii)";

    public int X { get; init; } = X;

    public int Y { get; init; } = Y;

    public int Width { get; init; } = Width;

    public int Height { get; init; } = Height;

    public static AtSpiRect FromDbusStruct(DBusStruct value)
    {
        ArgumentNullException.ThrowIfNull(value);
        // Each slot must hold a boxed int; unboxing to int throws InvalidCastException for any
        // other type, even another integer type such as uint.
        return new AtSpiRect(
            (int)value[0],
            (int)value[1],
            (int)value[2],
            (int)value[3]);
    }

    public DBusStruct ToDbusStruct()
    {
        return new DBusStruct(new object[]
        {
        X,
        Y,
        Width,
        Height
        });
    }

    public static List<AtSpiRect> FromDbusArray(List<DBusStruct> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        return new List<AtSpiRect>(value.Select(item => FromDbusStruct(item)));
    }

    /// <summary>
    /// A null element throws NullReferenceException.
    /// </summary>
    public static List<DBusStruct> ToDbusArray(List<AtSpiRect> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        return new List<DBusStruct>(value.Select(item => item.ToDbusStruct()));
    }
}
