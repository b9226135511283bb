namespace Avalonia.FreeDesktop.DBus;

/// <summary>
/// The properties of the org.freedesktop.portal.Settings interface, numbered as the bits of
/// SettingsProperties take them; None has no bit.
/// </summary>
internal enum SettingsProperty
{
    None,
    Version,
}

internal interface ISettingsProperties
{
    uint Version { get; }
}

/// <summary>
/// The properties read from one reply; a property that the reply left out is null.
/// </summary>
internal interface INullableSettingsProperties
{
    uint? Version { get; }
    SettingsProperties EnsureAllPropertiesSet();
}

/// <summary>
/// The properties of one PropertiesChanged signal: the values that came with it, and which
/// properties changed or were invalidated.
/// </summary>
internal interface IChangedSettingsProperties : INullableSettingsProperties
{
    bool HasVersionChanged { get; }
}
