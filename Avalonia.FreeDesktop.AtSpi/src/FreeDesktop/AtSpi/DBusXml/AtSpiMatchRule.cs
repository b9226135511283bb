/*
 * Carries an AT-SPI Collection match rule across D-Bus as a nine-field struct and back.
 * FromDbusStruct reads the fields by position and ToDbusStruct writes them in the same order, so a
 * rule survives a round trip only while both follow Signature. The list helpers apply those two
 * methods to each element and keep the list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.DBus;

namespace Avalonia.FreeDesktop.AtSpi.DBusXml;

/// <summary>
/// The rule a Collection query matches objects against: states, attributes, roles and interfaces,
/// each with its match type, and whether the result is inverted.
/// </summary>
internal sealed record AtSpiMatchRule(
    List<int> States,
    int StateMatchType,
    Dictionary<string, string> Attributes,
    int AttributeMatchType,
    List<int> Roles,
    int RoleMatchType,
    List<string> Interfaces,
    int InterfaceMatchType,
    bool Invert) : IDBusStructConvertible
{
    /// <summary>
    /// Nine fields in order: ai states, i match type, a{ss} attributes, i, ai roles, i, as
    /// interfaces, i, b invert; the slot indices in both conversions must follow it.
    /// </summary>
    public const string Signature = "(aiia{ss}iaiiasib)";

    public List<int> States { get; init; } = States;

    public int StateMatchType { get; init; } = StateMatchType;

    public Dictionary<string, string> Attributes { get; init; } = Attributes;

    public int AttributeMatchType { get; init; } = AttributeMatchType;

    public List<int> Roles { get; init; } = Roles;

    public int RoleMatchType { get; init; } = RoleMatchType;

    public List<string> Interfaces { get; init; } = Interfaces;

    public int InterfaceMatchType { get; init; } = InterfaceMatchType;

    public bool Invert { get; init; } = Invert;

    public static AtSpiMatchRule FromDbusStruct(DBusStruct value)
    {
        ArgumentNullException.ThrowIfNull(value);
        // Each slot is cast to its field type, so a slot holding any other type throws
        // InvalidCastException.
        return new AtSpiMatchRule(
            (List<int>)value[0],
            (int)value[1],
            (Dictionary<string, string>)value[2],
            (int)value[3],
            (List<int>)value[4],
            (int)value[5],
            (List<string>)value[6],
            (int)value[7],
            (bool)value[8]);
    }

    public DBusStruct ToDbusStruct()
    {
        return new DBusStruct(new object[]
        {
        States,
        StateMatchType,
        Attributes,
        AttributeMatchType,
        Roles,
        RoleMatchType,
        Interfaces,
        InterfaceMatchType,
        Invert
        });
    }

    public static List<AtSpiMatchRule> FromDbusArray(List<DBusStruct> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // A null element throws from FromDbusStruct; an empty list gives an empty list.
        return new List<AtSpiMatchRule>(value.Select(item => FromDbusStruct(item)));
    }

    public static List<DBusStruct> ToDbusArray(List<AtSpiMatchRule> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // A null element throws NullReferenceException when ToDbusStruct is called on it.
        return new List<DBusStruct>(value.Select(item => item.ToDbusStruct()));
    }
}
