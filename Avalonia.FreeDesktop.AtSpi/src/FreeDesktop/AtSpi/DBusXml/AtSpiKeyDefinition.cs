#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.DBus;

namespace Avalonia.FreeDesktop.AtSpi.DBusXml;

/// <summary>
/// D-Bus structure: '(iisi)'.
/// </summary>
internal sealed record AtSpiKeyDefinition(int KeyCode, int KeySym, string KeyString, int Unused)
    : IDBusStructConvertible
{
    /// <summary>
    /// The D-Bus type signature for this structure.
    /// </summary>
    public const string Signature = "(iisi)";

    /// <summary>
    /// Converts a D-Bus structure to an instance of this type.
    /// </summary>
    /// <param name="value">The D-Bus structure.</param>
    /// <returns>An instance of this type.</returns>
    /// <exception cref="ArgumentNullException">If <paramref name="value"/> is <see langword="null"/>.</exception>
    public static AtSpiKeyDefinition FromDbusStruct(DBusStruct value)
    {
        if (value is null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        // Fields are read by position in signature order (iisi), so index 2 is the key string. A
        // cast throws if an element holds another type; it does not convert.
        return new AtSpiKeyDefinition(
            (int)value[0],
            (int)value[1],
            (string)value[2],
            (int)value[3]
        );
    }

    /// <summary>
    /// Converts this type to a D-Bus structure.
    /// </summary>
    /// <returns>The D-Bus structure.</returns>
    public DBusStruct ToDbusStruct()
    {
        // The argument order is the order on the wire. It must stay in step with Signature and
        // with FromDbusStruct.
        return new DBusStruct(
            KeyCode,
            KeySym,
            KeyString,
            Unused
        );
    }

    /// <summary>
    /// Converts a D-Bus array containing structures to an instance of this type.
    /// </summary>
    /// <param name="value">The D-Bus structure array.</param>
    /// <returns>An instance of this type.</returns>
    /// <exception cref="ArgumentNullException">If <paramref name="value"/> is <see langword="null"/>.</exception>
    public static List<AtSpiKeyDefinition> FromDbusArray(List<DBusStruct> value)
    {
        if (value is null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        // This builds a new list. An empty array gives an empty list, and a null element throws
        // through FromDbusStruct.
        return new(value.Select(item => FromDbusStruct(item)));
    }

    /// <summary>
    /// Converts this type to a D-Bus array containing structures.
    /// </summary>
    /// <returns>The D-Bus structure array.</returns>
    /// <exception cref="ArgumentNullException">If <paramref name="value"/> is <see langword="null"/>.</exception>
    public static List<DBusStruct> ToDbusArray(List<AtSpiKeyDefinition> value)
    {
        if (value is null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        // This builds a new list in input order. An empty list gives an empty array.
        return new(value.Select(item => item.ToDbusStruct()));
    }
}
