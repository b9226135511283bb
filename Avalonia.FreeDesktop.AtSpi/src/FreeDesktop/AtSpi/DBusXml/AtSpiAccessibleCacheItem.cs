/*
 * Converts an accessible object's cached properties to and from a positional D-Bus struct laid out
 * as the Signature constant describes. FromDbusStruct reads elements 0 to 9 by index, and
 * ToDbusStruct writes them in the same order, so both must stay in step with the signature. The
 * three object references are converted through AtSpiObjectReference. The array helpers apply the
 * single-item conversions to each element of a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.DBus;

namespace Avalonia.FreeDesktop.AtSpi.DBusXml;

/// <summary>
/// Cached properties for accessible objects
/// </summary>
internal sealed record AtSpiAccessibleCacheItem(
    AtSpiObjectReference Path,
    AtSpiObjectReference Application,
    AtSpiObjectReference Parent,
    int IndexInParent,
    int ChildCount,
    List<string> SupportedInterfaces,
    string Name,
    uint Role,
    string Description,
    List<uint> State) : IDBusStructConvertible
{
    /// <summary>
    /// Three (so) structs for path, application and parent, then two int32s, a string array, a
    /// string, a uint32, a string and a uint32 array.
    /// </summary>
    public const string Signature = "((so)(so)(so)iiassusau)";

    public AtSpiObjectReference Path { get; init; } = Path;

    public AtSpiObjectReference Application { get; init; } = Application;

    public AtSpiObjectReference Parent { get; init; } = Parent;

    public int IndexInParent { get; init; } = IndexInParent;

    public int ChildCount { get; init; } = ChildCount;

    public List<string> SupportedInterfaces { get; init; } = SupportedInterfaces;

    public string Name { get; init; } = Name;

    public uint Role { get; init; } = Role;

    public string Description { get; init; } = Description;

    public List<uint> State { get; init; } = State;

    public static AtSpiAccessibleCacheItem FromDbusStruct(DBusStruct value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // Each cast unboxes to an exact type, so a wrong element type throws InvalidCastException;
        // for example, a boxed uint at index 3 fails the int cast.
        return new AtSpiAccessibleCacheItem(
            AtSpiObjectReference.FromDbusStruct((DBusStruct)value[0]),
            AtSpiObjectReference.FromDbusStruct((DBusStruct)value[1]),
            AtSpiObjectReference.FromDbusStruct((DBusStruct)value[2]),
            (int)value[3],
            (int)value[4],
            (List<string>)value[5],
            (string)value[6],
            (uint)value[7],
            (string)value[8],
            (List<uint>)value[9]);
    }

    public DBusStruct ToDbusStruct()
    {
        // The element order here must mirror the indexes read in FromDbusStruct.
        return new DBusStruct(new object[]
        {
        Path.ToDbusStruct(),
        Application.ToDbusStruct(),
        Parent.ToDbusStruct(),
        IndexInParent,
        ChildCount,
        SupportedInterfaces,
        Name,
        Role,
        Description,
        State
        });
    }

    public static List<AtSpiAccessibleCacheItem> FromDbusArray(List<DBusStruct> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // An empty list gives an empty result; a null element throws ArgumentNullException from
        // FromDbusStruct.
        return new List<AtSpiAccessibleCacheItem>(value.Select(item => FromDbusStruct(item)));
    }

    public static List<DBusStruct> ToDbusArray(List<AtSpiAccessibleCacheItem> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        return new List<DBusStruct>(value.Select(item => item.ToDbusStruct()));
    }
}
