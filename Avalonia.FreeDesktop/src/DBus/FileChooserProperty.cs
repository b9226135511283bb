namespace Avalonia.FreeDesktop.DBus;

/// <summary>
/// The properties of the org.freedesktop.portal.FileChooser interface, numbered as the bits of
/// FileChooserProperties take them; None has no bit.
/// </summary>
internal enum FileChooserProperty
{
    None,
    Version,
}

internal interface IFileChooserProperties
{
    uint Version { get; }
}

/// <summary>
/// The properties read from one reply; a property that the reply left out is null.
/// </summary>
internal interface INullableFileChooserProperties
{
    uint? Version { get; }
    FileChooserProperties EnsureAllPropertiesSet();
}

/// <summary>
/// The properties of one PropertiesChanged signal: the values that came with it, and which
/// properties changed or were invalidated.
/// </summary>
internal interface IChangedFileChooserProperties : INullableFileChooserProperties
{
    bool HasVersionChanged { get; }
}
