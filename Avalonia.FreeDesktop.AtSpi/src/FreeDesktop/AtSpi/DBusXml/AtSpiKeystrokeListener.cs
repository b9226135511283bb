#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.DBus;

namespace Avalonia.FreeDesktop.AtSpi.DBusXml;

/// <summary>
/// D-Bus structure: '(souua(iisi)u(bbb))'.
/// </summary>
internal sealed record AtSpiKeystrokeListener(string BusName, DBusObjectPath Path, uint Type, uint Types, List<AtSpiKeyDefinition> Keys, uint Mask, AtSpiEventMode Mode)
    : IDBusStructConvertible
{
    /// <summary>
    /// The D-Bus type signature for this structure.
    /// </summary>
    public const string Signature = "(souua(iisi)u(bbb))";

    /// <summary>
    /// Converts a D-Bus structure to an instance of this type.
    /// </summary>
    /// <param name="value">The D-Bus structure.</param>
    /// <returns>An instance of this type.</returns>
    /// <exception cref="ArgumentNullException">If <paramref name="value"/> is <see langword="null"/>.</exception>
    public static AtSpiKeystrokeListener FromDbusStruct(DBusStruct value)
    {
        if (value is null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        // Positions follow the signature. Index 4 is the a(iisi) key array, decoded item by item,
        // and index 6 is the (bbb) event mode. Each cast throws if the element holds another type.
        return new AtSpiKeystrokeListener(
            (string)value[0],
            (DBusObjectPath)value[1],
            (uint)value[2],
            (uint)value[3],
            new(((List<DBusStruct>)value[4]).Select(item => AtSpiKeyDefinition.FromDbusStruct(item))),
            (uint)value[5],
            AtSpiEventMode.FromDbusStruct((DBusStruct)value[6])
        );
    }

    /// <summary>
    /// Converts this type to a D-Bus structure.
    /// </summary>
    /// <returns>The D-Bus structure.</returns>
    public DBusStruct ToDbusStruct()
    {
        // The argument order must match Signature and FromDbusStruct. The keys go in as their
        // a(iisi) structures and the mode as its own nested (bbb) structure.
        return new DBusStruct(
            BusName,
            Path,
            Type,
            Types,
            AtSpiKeyDefinition.ToDbusArray(Keys),
            Mask,
            Mode.ToDbusStruct()
        );
    }

    /// <summary>
    /// Converts a D-Bus array containing structures to an instance of this type.
    /// </summary>
    /// <param name="value">The D-Bus structure array.</param>
    /// <returns>An instance of this type.</returns>
    /// <exception cref="ArgumentNullException">If <paramref name="value"/> is <see langword="null"/>.</exception>
    public static List<AtSpiKeystrokeListener> FromDbusArray(List<DBusStruct> value)
    {
        if (value is null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        // Each element goes through FromDbusStruct, so a null element throws. An empty array gives
        // an empty list.
        return new(value.Select(item => FromDbusStruct(item)));
    }

    /// <summary>
    /// Converts this type to a D-Bus array containing structures.
    /// </summary>
    /// <returns>The D-Bus structure array.</returns>
    /// <exception cref="ArgumentNullException">If <paramref name="value"/> is <see langword="null"/>.</exception>
    public static List<DBusStruct> ToDbusArray(List<AtSpiKeystrokeListener> value)
    {
        if (value is null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        // Input order is kept. An empty list gives an empty array.
        return new(value.Select(item => item.ToDbusStruct()));
    }
}
