/*
 * Holds the D-Bus properties read for a file chooser object, and tracks for each property whether
 * a value arrived and whether the peer reported it as invalidated. ReadFrom builds an instance
 * from a property dictionary, optionally followed by a list of invalidated names. Callers read
 * values through the throwing getter, the nullable interface view or the changed-state view.
 */
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBus;

internal sealed class FileChooserProperties : IChangedFileChooserProperties, INullableFileChooserProperties, IFileChooserProperties
{
    /// <summary>
    /// Bit mask of properties that have received a value; each property setter adds its bit.
    /// </summary>
    private uint _set;
    /// <summary>
    /// Bit mask of properties named as invalidated; only ReadFrom and SetInvalidated add to it.
    /// </summary>
    private uint _invalidated;

    /// <summary>
    /// Shifts one left by the enum value minus one, so a value of 3 yields 1 &lt;&lt; 2 = 4, while
    /// None yields 0 and so matches no mask.
    /// </summary>
    private static uint Flag(FileChooserProperty property) =>
        property == FileChooserProperty.None ? 0u : (1u << (int)(property - 1));

    public FileChooserProperties()
    {
    }

    /// <summary>
    /// Used only by CreateUninitialized, so an instance can exist without an object initializer for
    /// the required Version; the bool parameter only tells the signatures apart.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    private FileChooserProperties(bool _)
    {
    }

    /// <summary>
    /// AreAllPropertiesSet compares _set with this mask for exact equality, so any missing or extra
    /// bit fails.
    /// </summary>
    private const uint PropertiesAllSet = 1;

    private void EnsureSet(FileChooserProperty property)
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
            EnsureSet(FileChooserProperty.Version);
            return _version;
        }
        set
        {
            _version = value;
            _set |= Flag(FileChooserProperty.Version);
        }
    }

    /// <summary>
    /// Returns null instead of throwing when no Version value arrived.
    /// </summary>
    uint? INullableFileChooserProperties.Version => IsSet(FileChooserProperty.Version) ? _version : null;
    /// <summary>
    /// Counts as changed when a new value arrived or when the name appeared in the invalidated
    /// list.
    /// </summary>
    bool IChangedFileChooserProperties.HasVersionChanged => (IsSet(FileChooserProperty.Version) || IsInvalidated(FileChooserProperty.Version));
    FileChooserProperties INullableFileChooserProperties.EnsureAllPropertiesSet()
    {
        EnsureAllPropertiesSet();
        return this;
    }

    public static FileChooserProperties CreateUninitialized()
    {
        return new FileChooserProperties(false);
    }

    private bool HasFlag(uint flags, FileChooserProperty property) => property != FileChooserProperty.None && (flags & Flag(property)) != 0;

    public bool IsSet(FileChooserProperty property) => HasFlag(_set, property);

    public bool IsInvalidated(FileChooserProperty property) => HasFlag(_invalidated, property);

    public void SetInvalidated(FileChooserProperty property)
    {
        if (property != FileChooserProperty.None)
        {
            _invalidated |= Flag(property);
        }
    }

    public bool AreAllPropertiesSet()
    {
        return _set == PropertiesAllSet;
    }

    public void EnsureAllPropertiesSet()
    {
        if (!AreAllPropertiesSet())
        {
            throw new global::Tmds.DBus.Protocol.DBusUnexpectedValueException($"Not all properties have been set (0x{_set:x}).");
        }
    }

    public static FileChooserProperties ReadFrom(ref Reader reader, bool withInvalidated)
    {
        FileChooserProperties props = CreateUninitialized();
        ArrayEnd arrayEnd;
        arrayEnd = reader.ReadArrayStart(DBusType.Struct);
        while (reader.HasNext(arrayEnd))
        {
            // Each entry is a name followed by a variant, and unknown names still have their
            // variant consumed so the reader stays aligned with the next entry.
            switch (reader.ReadString())
            {
                case "version":
                    // Reads the variant's signature, expected to be u, before the value itself.
                    reader.ReadSignature("u"u8);
                    // Going through the setter also records the bit in _set.
                    props.Version = reader.ReadUInt32();
                    break;
                default:
                    reader.ReadVariantValue();
                    break;
            }
        }

        if (withInvalidated)
        {
            // Invalidated entries are bare names with no values, and names other than version are
            // read and dropped.
            arrayEnd = reader.ReadArrayStart(DBusType.String);
            while (reader.HasNext(arrayEnd))
            {
                switch (reader.ReadString())
                {
                    case "version":
                        props._invalidated |= Flag(FileChooserProperty.Version);
                        break;
                }
            }
        }
            
        
        return props;
    }
}
