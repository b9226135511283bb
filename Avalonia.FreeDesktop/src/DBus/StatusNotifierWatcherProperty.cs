namespace Avalonia.FreeDesktop.DBus;

/// <summary>
/// The properties of the org.kde.StatusNotifierWatcher interface, numbered as the bits of
/// StatusNotifierWatcherProperties take them; None has no bit.
/// </summary>
internal enum StatusNotifierWatcherProperty
{
    None,
    RegisteredStatusNotifierItems,
    IsStatusNotifierHostRegistered,
    ProtocolVersion,
}

internal interface IStatusNotifierWatcherProperties
{
    string[] RegisteredStatusNotifierItems { get; }
    bool IsStatusNotifierHostRegistered { get; }
    int ProtocolVersion { get; }
}

/// <summary>
/// The properties read from one reply; a property that the reply left out is null.
/// </summary>
internal interface INullableStatusNotifierWatcherProperties
{
    string[]? RegisteredStatusNotifierItems { get; }
    bool? IsStatusNotifierHostRegistered { get; }
    int? ProtocolVersion { get; }
    StatusNotifierWatcherProperties EnsureAllPropertiesSet();
}

/// <summary>
/// The properties of one PropertiesChanged signal: the values that came with it, and which
/// properties changed or were invalidated.
/// </summary>
internal interface IChangedStatusNotifierWatcherProperties : INullableStatusNotifierWatcherProperties
{
    bool HasRegisteredStatusNotifierItemsChanged { get; }
    bool HasIsStatusNotifierHostRegisteredChanged { get; }
    bool HasProtocolVersionChanged { get; }
}
