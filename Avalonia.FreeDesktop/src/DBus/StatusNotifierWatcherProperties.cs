/*
 * Holds a StatusNotifierWatcher's three D-Bus properties, with bit masks recording which values
 * were supplied and which were reported invalidated. ReadFrom parses a name-to-variant property
 * list, optionally followed by an array of invalidated names. It assigns each value through its
 * property setter, which marks the matching bit in _set. The same object then serves three views:
 * the required properties throw on unset values, the nullable interface yields null for them, and
 * the changed interface reports a property as changed if it was set or invalidated.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBus;

internal sealed class StatusNotifierWatcherProperties : IChangedStatusNotifierWatcherProperties, INullableStatusNotifierWatcherProperties, IStatusNotifierWatcherProperties
{
    /// <summary>
    /// Mask of the low three bits. AreAllPropertiesSet compares _set with it for equality, so each
    /// of the three setters must have run.
    /// </summary>
    private const uint AllPropertiesSet = 7u;

    /// <summary>
    /// Maps enum value n to bit n-1, so value 1 gives 0b001 and value 3 gives 0b100. None maps to
    /// 0, so it never marks or matches anything.
    /// </summary>
    private static uint Flag(StatusNotifierWatcherProperty property)
        => property != StatusNotifierWatcherProperty.None ? 1u << ((int)property - 1) : 0u;

    /// <summary>
    /// Bits of the properties that have been assigned a value; setters add bits and nothing clears
    /// them.
    /// </summary>
    private uint _set;
    /// <summary>
    /// Bits of the properties named in the invalidated list of a change notification.
    /// </summary>
    private uint _invalidated;
    private string[] _registeredStatusNotifierItems = default!;
    private bool _isStatusNotifierHostRegistered = default!;
    private int _protocolVersion = default!;

    public StatusNotifierWatcherProperties() { }

    /// <summary>
    /// SetsRequiredMembers lets CreateUninitialized construct an instance without assigning the
    /// required properties; the bool parameter only distinguishes this overload.
    /// </summary>
    [SetsRequiredMembers]
    private StatusNotifierWatcherProperties(bool _) { }

    private void EnsureSet(StatusNotifierWatcherProperty property)
    {
        if (!HasFlag(_set, property))
        {
            throw new InvalidOperationException("Property is not set.");
        }
    }

    /// <summary>
    /// The getter throws InvalidOperationException until the setter has run, so reading a property
    /// absent from the parsed message fails instead of returning the field's default.
    /// </summary>
    public required string[] RegisteredStatusNotifierItems
    {
        get
        {
            EnsureSet(StatusNotifierWatcherProperty.RegisteredStatusNotifierItems);
            return _registeredStatusNotifierItems;
        }
        set
        {
            _registeredStatusNotifierItems = value;
            _set |= Flag(StatusNotifierWatcherProperty.RegisteredStatusNotifierItems);
        }
    }

    public required bool IsStatusNotifierHostRegistered
    {
        get
        {
            EnsureSet(StatusNotifierWatcherProperty.IsStatusNotifierHostRegistered);
            return _isStatusNotifierHostRegistered;
        }
        set
        {
            _isStatusNotifierHostRegistered = value;
            _set |= Flag(StatusNotifierWatcherProperty.IsStatusNotifierHostRegistered);
        }
    }

    public required int ProtocolVersion
    {
        get
        {
            EnsureSet(StatusNotifierWatcherProperty.ProtocolVersion);
            return _protocolVersion;
        }
        set
        {
            _protocolVersion = value;
            _set |= Flag(StatusNotifierWatcherProperty.ProtocolVersion);
        }
    }

    /// <summary>
    /// In the nullable view, null marks a property that was not supplied.
    /// </summary>
    string[]? INullableStatusNotifierWatcherProperties.RegisteredStatusNotifierItems
        => IsSet(StatusNotifierWatcherProperty.RegisteredStatusNotifierItems) ? _registeredStatusNotifierItems : null;

    bool? INullableStatusNotifierWatcherProperties.IsStatusNotifierHostRegistered
        => IsSet(StatusNotifierWatcherProperty.IsStatusNotifierHostRegistered) ? _isStatusNotifierHostRegistered : null;

    int? INullableStatusNotifierWatcherProperties.ProtocolVersion
        => IsSet(StatusNotifierWatcherProperty.ProtocolVersion) ? _protocolVersion : null;

    /// <summary>
    /// True when a new value arrived or the property was invalidated; an invalidated property
    /// carries no value but has still changed.
    /// </summary>
    bool IChangedStatusNotifierWatcherProperties.HasRegisteredStatusNotifierItemsChanged
        => IsSet(StatusNotifierWatcherProperty.RegisteredStatusNotifierItems) || IsInvalidated(StatusNotifierWatcherProperty.RegisteredStatusNotifierItems);

    bool IChangedStatusNotifierWatcherProperties.HasIsStatusNotifierHostRegisteredChanged
        => IsSet(StatusNotifierWatcherProperty.IsStatusNotifierHostRegistered) || IsInvalidated(StatusNotifierWatcherProperty.IsStatusNotifierHostRegistered);

    bool IChangedStatusNotifierWatcherProperties.HasProtocolVersionChanged
        => IsSet(StatusNotifierWatcherProperty.ProtocolVersion) || IsInvalidated(StatusNotifierWatcherProperty.ProtocolVersion);

    /// <summary>
    /// Returns this after the check, so a holder of the nullable view can obtain the full object
    /// once every property is present.
    /// </summary>
    StatusNotifierWatcherProperties INullableStatusNotifierWatcherProperties.EnsureAllPropertiesSet()
    {
        EnsureAllPropertiesSet();
        return this;
    }

    public static StatusNotifierWatcherProperties CreateUninitialized() => new StatusNotifierWatcherProperties(false);

    private bool HasFlag(uint flags, StatusNotifierWatcherProperty property)
        => property != StatusNotifierWatcherProperty.None && (flags & Flag(property)) != 0u;

    public bool IsSet(StatusNotifierWatcherProperty property) => HasFlag(_set, property);

    public bool IsInvalidated(StatusNotifierWatcherProperty property) => HasFlag(_invalidated, property);

    public void SetInvalidated(StatusNotifierWatcherProperty property)
    {
        if (property != StatusNotifierWatcherProperty.None)
        {
            _invalidated |= Flag(property);
        }
    }

    /// <summary>
    /// Requires exact equality, so any missing bit fails. For example, a _set of 5 (0b101) leaves
    /// one property unset, and EnsureAllPropertiesSet reports 0x5.
    /// </summary>
    public bool AreAllPropertiesSet() => _set == AllPropertiesSet;

    public void EnsureAllPropertiesSet()
    {
        if (!AreAllPropertiesSet())
        {
            throw new DBusUnexpectedValueException($"Not all properties have been set (0x{_set:x}).");
        }
    }

    public static StatusNotifierWatcherProperties ReadFrom(ref Reader reader, bool withInvalidated)
    {
        var properties = CreateUninitialized();
        // Each array element is a struct holding a name string followed by a variant. For known
        // names, the variant's signature is read with the expected type before the value itself.
        var arrayEnd = reader.ReadArrayStart(DBusType.Struct);
        while (reader.HasNext(arrayEnd))
        {
            var key = reader.ReadString();
            switch (key)
            {
                case "RegisteredStatusNotifierItems":
                    reader.ReadSignature("as"u8);
                    // A repeated key overwrites the earlier value; its set bit is already present.
                    properties.RegisteredStatusNotifierItems = reader.ReadArrayOfString();
                    break;
                case "IsStatusNotifierHostRegistered":
                    reader.ReadSignature("b"u8);
                    properties.IsStatusNotifierHostRegistered = reader.ReadBool();
                    break;
                case "ProtocolVersion":
                    reader.ReadSignature("i"u8);
                    properties.ProtocolVersion = reader.ReadInt32();
                    break;
                default:
                    // Values of unknown properties are read and discarded so the reader stays
                    // aligned on the next entry.
                    reader.ReadVariantValue();
                    break;
            }
        }
        // Change notifications append an array of property names that changed without carrying a
        // new value.
        if (withInvalidated)
        {
            var arrayEnd2 = reader.ReadArrayStart(DBusType.String);
            while (reader.HasNext(arrayEnd2))
            {
                var property = reader.ReadString();
                properties._invalidated = GetPropertiesSetForInvalidated(properties._invalidated, property);
            }
        }
        return properties;
    }

    /// <summary>
    /// ORs in the bit for a known property name, while unrecognized names add 0 and leave the mask
    /// unchanged. For example, a mask of 0b001 combined with "ProtocolVersion" yields 0b001 |
    /// Flag(ProtocolVersion).
    /// </summary>
    private static uint GetPropertiesSetForInvalidated(uint invalidatedProperties, string property)
    {
        var newInvalidatedProperties = property switch
        {
            "RegisteredStatusNotifierItems" => Flag(StatusNotifierWatcherProperty.RegisteredStatusNotifierItems),
            "IsStatusNotifierHostRegistered" => Flag(StatusNotifierWatcherProperty.IsStatusNotifierHostRegistered),
            "ProtocolVersion" => Flag(StatusNotifierWatcherProperty.ProtocolVersion),
            _ => 0u
        };
        return invalidatedProperties | newInvalidatedProperties;
    }
}
