/*
 * Converts an event mode of three flags between this record and a D-Bus struct, singly or as whole
 * lists. FromDbusStruct reads fields at positions 0, 1 and 2 in the same order ToDbusStruct writes
 * them, so a round trip keeps each flag in place. The list helpers apply these per element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.DBus;

namespace Avalonia.FreeDesktop.AtSpi.DBusXml;

internal sealed record AtSpiEventMode : IDBusStructConvertible
{
    /// <summary>
    /// Three booleans in one struct, ordered Synchronous, Preemptive, Global as both conversions
    /// expect.
    /// </summary>
    public const string Signature = "(bbb)";
    public AtSpiEventMode(bool Synchronous, bool Preemptive, bool Global)
    {
        this.Synchronous = Synchronous;
        this.Preemptive = Preemptive;
        this.Global = Global;
    }
    public bool Synchronous { get; init; }
    public bool Preemptive { get; init; }
    public bool Global { get; init; }
    public static AtSpiEventMode FromDbusStruct(DBusStruct value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }
        return new AtSpiEventMode((bool)value[0], (bool)value[1], (bool)value[2]);
    }
    public DBusStruct ToDbusStruct()
    {
        return new DBusStruct(Synchronous, Preemptive, Global);
    }
    public static List<AtSpiEventMode> FromDbusArray(List<DBusStruct> value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }
        // A null entry in the list reaches FromDbusStruct and throws ArgumentNullException there.
        return new List<AtSpiEventMode>(value.Select(item => FromDbusStruct(item)));
    }
    public static List<DBusStruct> ToDbusArray(List<AtSpiEventMode> value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }
        return new List<DBusStruct>(value.Select(item => item.ToDbusStruct()));
    }
    /// <summary>
    /// Unpacks the three flags positionally, in the constructor's order.
    /// </summary>
    public void Deconstruct(out bool Synchronous, out bool Preemptive, out bool Global)
    {
        Synchronous = this.Synchronous;
        Preemptive = this.Preemptive;
        Global = this.Global;
    }
}
