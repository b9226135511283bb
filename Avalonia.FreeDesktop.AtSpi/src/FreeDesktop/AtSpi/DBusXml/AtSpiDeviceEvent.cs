using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.DBus;

namespace Avalonia.FreeDesktop.AtSpi.DBusXml;

/// <summary>
/// <para>
/// Contains information about a single hardware or synthetic input event.
/// </para>
/// </summary>
internal sealed record AtSpiDeviceEvent(
    uint Type,
    int Id,
    uint HardwareCode,
    uint Modifiers,
    int Timestamp,
    string Text,
    bool IsText) : IDBusStructConvertible
{
    /// <summary>
    /// u type, i id, u hardware code, u modifiers, i timestamp, s text, b is-text. Indices 0–6
    /// below follow this order, so a reorder must change both methods and this string together.
    /// </summary>
    public const string Signature = "(uiuuisb)";

    /// <summary>
    /// <para>
    /// The type of this <see cref="AtSpiDeviceEvent"/>.
    /// </para>
    /// </summary>
    public uint Type { get; init; } = Type;

    /// <summary>
    /// <para>
    /// An implementation-dependent value used to identify the key, button, or other input element which triggered this event.
    /// </para>
    /// </summary>
    public int Id { get; init; } = Id;

    /// <summary>
    /// <para>
    /// The hardware keycode of this event.
    /// </para>
    /// </summary>
    public uint HardwareCode { get; init; } = HardwareCode;

    /// <summary>
    /// <para>
    /// A bitmask value representing other event modifiers, such as modifier keys, in this <see cref="AtSpiDeviceEvent"/>.
    /// </para>
    /// </summary>
    public uint Modifiers { get; init; } = Modifiers;

    /// <summary>
    /// Gets time in milliseconds relative to an unspecified reference.
    /// </summary>
    public int Timestamp { get; init; } = Timestamp;

    /// <summary>
    /// <para>
    /// A string representing the input character of this <see cref="AtSpiDeviceEvent"/>.
    /// </para>
    /// </summary>
    public string Text { get; init; } = Text;

    /// <summary>
    /// Gets true if the keyboard input represents text entry and the associated <see cref="Text"/> value is inserted at the focused caret position, false otherwise.
    /// </summary>
    public bool IsText { get; init; } = IsText;

    public static AtSpiDeviceEvent FromDbusStruct(DBusStruct value)
    {
        ArgumentNullException.ThrowIfNull(value);
        // Casts unbox exactly. An int32 sent where uint32 is expected throws InvalidCastException
        // rather than converting. Only Id and Timestamp are signed.
        return new AtSpiDeviceEvent(
            (uint)value[0],
            (int)value[1],
            (uint)value[2],
            (uint)value[3],
            (int)value[4],
            (string)value[5],
            (bool)value[6]);
    }

    /// <summary>
    /// Values are written unconverted. Timestamp is int32 milliseconds, so its largest value,
    /// 2,147,483,647 ms, is about 24.8 days.
    /// </summary>
    public DBusStruct ToDbusStruct()
    {
        return new DBusStruct(new object[]
        {
        Type,
        Id,
        HardwareCode,
        Modifiers,
        Timestamp,
        Text,
        IsText
        });
    }

    public static List<AtSpiDeviceEvent> FromDbusArray(List<DBusStruct> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // Built eagerly, so the first malformed element throws here. An empty input gives an empty
        // list.
        return new List<AtSpiDeviceEvent>(value.Select(item => FromDbusStruct(item)));
    }

    public static List<DBusStruct> ToDbusArray(List<AtSpiDeviceEvent> value)
    {
        ArgumentNullException.ThrowIfNull(value);

        return new List<DBusStruct>(value.Select(item => item.ToDbusStruct()));
    }
}
