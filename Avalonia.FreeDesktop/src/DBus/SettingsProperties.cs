/*
 * Tracks the D-Bus properties read for a settings object, keeping two bit masks: one for
 * properties that received a value and one for properties reported as invalidated. ReadFrom fills
 * an empty instance through its setters, so each value also sets its bit. Readers then choose
 * between a getter that throws when unset, a nullable view and a changed flag.
 */
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBus;

internal sealed class SettingsProperties : IChangedSettingsProperties, INullableSettingsProperties, ISettingsProperties
{
    /// <summary>
    /// Records which properties hold a value; an unset property makes its strict getter throw.
    /// </summary>
    private uint _set;
    /// <summary>
    /// Records names from the invalidated list, which have no value.
    /// </summary>
    private uint _invalidated;

    /// <summary>
    /// None maps to 0, and any other value maps to one bit; for example, a value of 2 gives 1
    /// &lt;&lt; 1 = 2.
    /// </summary>
    private static uint Flag(SettingsProperty property) =>
        property == SettingsProperty.None ? 0u : (1u << (int)(property - 1));

    public SettingsProperties()
    {
    }

    [global::System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    private SettingsProperties(bool _)
    {
    }

    private const uint PropertiesAllSet = 1;

    /// <summary>
    /// Reading Version before any value arrived throws here instead of returning the default 0.
    /// </summary>
    private void EnsureSet(SettingsProperty property)
    {
        if (!HasFlag(_set, property))
        {
            throw new global::System.InvalidOperationException("Property is not set.");
        }
    }

    private uint _version;

    public required uint Version
    {
        get
        {
            EnsureSet(SettingsProperty.Version);
            return _version;
        }
        set
        {
            _version = value;
            _set |= Flag(SettingsProperty.Version);
        }
    }

    uint? INullableSettingsProperties.Version => IsSet(SettingsProperty.Version) ? _version : null;
    /// <summary>
    /// True when a value arrived in the dictionary or the name was listed as invalidated.
    /// </summary>
    bool IChangedSettingsProperties.HasVersionChanged => (IsSet(SettingsProperty.Version) || IsInvalidated(SettingsProperty.Version));
    SettingsProperties INullableSettingsProperties.EnsureAllPropertiesSet()
    {
        EnsureAllPropertiesSet();
        return this;
    }

    /// <summary>
    /// Both masks start at zero, and the SetsRequiredMembers constructor lets the required Version
    /// be omitted here.
    /// </summary>
    public static SettingsProperties CreateUninitialized()
    {
        return new SettingsProperties(false);
    }

    private bool HasFlag(uint flags, SettingsProperty property) => property != SettingsProperty.None && (flags & Flag(property)) != 0;

    public bool IsSet(SettingsProperty property) => HasFlag(_set, property);

    public bool IsInvalidated(SettingsProperty property) => HasFlag(_invalidated, property);

    /// <summary>
    /// None is skipped because it has no bit to record.
    /// </summary>
    public void SetInvalidated(SettingsProperty property)
    {
        if (property != SettingsProperty.None)
        {
            _invalidated |= Flag(property);
        }
    }

    public bool AreAllPropertiesSet()
    {
        // Requires exact equality with the mask, not a subset check.
        return _set == PropertiesAllSet;
    }

    public void EnsureAllPropertiesSet()
    {
        if (!AreAllPropertiesSet())
        {
            throw new global::Tmds.DBus.Protocol.DBusUnexpectedValueException($"Not all properties have been set (0x{_set:x}).");
        }
    }

    /// <summary>
    /// Reads the property dictionary and then, when withInvalidated is true, a string array of
    /// invalidated names; without that flag the array is left unread.
    /// </summary>
    public static SettingsProperties ReadFrom(ref Reader reader, bool withInvalidated)
    {
        SettingsProperties props = CreateUninitialized();
        ArrayEnd arrayEnd;
        arrayEnd = reader.ReadArrayStart(DBusType.Struct);
        while (reader.HasNext(arrayEnd))
        {
            switch (reader.ReadString())
            {
                case "version":
                    reader.ReadSignature("u"u8);
                    props.Version = reader.ReadUInt32();
                    break;
                default:
                    // Unrecognized property values are read and discarded, so later entries are
                    // still parsed at the right position.
                    reader.ReadVariantValue();
                    break;
            }
        }

        if (withInvalidated)
        {
            arrayEnd = reader.ReadArrayStart(DBusType.String);
            while (reader.HasNext(arrayEnd))
            {
                switch (reader.ReadString())
                {
                    case "version":
                        // Only version is recognized here, and any other invalidated name is read
                        // and ignored.
                        props._invalidated |= Flag(SettingsProperty.Version);
                        break;
                }
            }
        }
            
        
        return props;
    }
}
