/*
 * Wraps the desktop portal settings interface over D-Bus as typed async calls and signal
 * subscriptions, using the connection, destination and path held by the DBusObject base. Each
 * method call builds a message with the connection's writer: the header comes first, then the
 * arguments in the order the signature lists them. The message is sent through CallMethodAsync,
 * and the reply is decoded by a static reader from MessageBodyReaders or SettingsProperties.
 * Property reads go through the standard Properties interface, with the settings interface name as
 * the first argument. The simpler watch overloads forward to the flag-taking ones and carry the
 * user's handler as notification state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBus;

internal sealed class Settings : DBusObject
{
    /// <summary>
    /// Used both as the interface in method headers and as the argument that names the target
    /// interface in Properties Get and GetAll calls.
    /// </summary>
    public const string DBusInterfaceName = "org.freedesktop.portal.Settings";
    public Settings(DBusConnection connection, string destination, ObjectPath path) : base(connection, destination, path) { }
    /// <summary>
    /// Sends ReadAll with the namespace array as its only argument. The reply is decoded as a
    /// dictionary keyed by namespace, each entry mapping keys to variant values.
    /// </summary>
    public Task<Dictionary<string, Dictionary<string, VariantValue>>> ReadAllAsync(string[] namespaces)
    {
        // The local function runs before CallMethodAsync, so the message is fully built when it is
        // sent; the static reader ignores the state argument.
        return Connection.CallMethodAsync(CreateReadAllMessage(), static (Message m, object? s) => (MessageBodyReaders.Read_aesaesv(m)), this);
        MessageBuffer CreateReadAllMessage()
        {
            var writer = Connection.GetMessageWriter();
            // The signature "as" must match what is written after the header: exactly one array of
            // strings.
            writer.WriteMethodCallHeader(
                destination: Destination,
                path: Path,
                @interface: DBusInterfaceName,
                member: "ReadAll",
                signature: "as");
            writer.WriteArray(namespaces);
            return writer.CreateMessage();
        }
    }
    /// <summary>
    /// Same argument layout as ReadOneAsync ("ss": namespace then key). Only the member name
    /// differs, and both decode a single variant.
    /// </summary>
    public Task<VariantValue> ReadAsync(string @namespace, string key)
    {
        return Connection.CallMethodAsync(CreateReadMessage(), static (Message m, object? s) => (MessageBodyReaders.Read_v(m)), this);
        MessageBuffer CreateReadMessage()
        {
            var writer = Connection.GetMessageWriter();
            writer.WriteMethodCallHeader(
                destination: Destination,
                path: Path,
                @interface: DBusInterfaceName,
                member: "Read",
                signature: "ss");
            // The namespace must be written before the key to match the "ss" order declared in the
            // header.
            writer.WriteString(@namespace);
            writer.WriteString(key);
            return writer.CreateMessage();
        }
    }
    public Task<VariantValue> ReadOneAsync(string @namespace, string key)
    {
        return Connection.CallMethodAsync(CreateReadOneMessage(), static (Message m, object? s) => (MessageBodyReaders.Read_v(m)), this);
        MessageBuffer CreateReadOneMessage()
        {
            var writer = Connection.GetMessageWriter();
            writer.WriteMethodCallHeader(
                destination: Destination,
                path: Path,
                @interface: DBusInterfaceName,
                member: "ReadOne",
                signature: "ss");
            writer.WriteString(@namespace);
            writer.WriteString(key);
            return writer.CreateMessage();
        }
    }
    /// <summary>
    /// Passes the handler itself as notification state, so the static lambda needs no closure. It
    /// casts State back and invokes the handler with just the (namespace, key, value) tuple.
    /// </summary>
    public ValueTask<IDisposable> WatchSettingChangedAsync(Action<(string, string, VariantValue)> handler, bool emitOnCapturedContext = true) => WatchSettingChangedAsync(
        static n =>
        {
            ((Action<(string, string, VariantValue)>)n.State!)(n.Value);
        },
        ObserverFlags.None, emitOnCapturedContext, handler);
    public ValueTask<IDisposable> WatchSettingChangedAsync(Func<(string, string, VariantValue), ValueTask> handler, bool emitOnCapturedContext = true) => WatchSettingChangedAsync(
        static n =>
        {
            return ((Func<(string, string, VariantValue), ValueTask>)n.State!)(n.Value);
        },
        ObserverFlags.None, emitOnCapturedContext, handler);
    /// <summary>
    /// Subscribes to the SettingChanged signal and decodes each message body as two strings
    /// followed by a variant. The subscription is returned as an IDisposable.
    /// </summary>
    public ValueTask<IDisposable> WatchSettingChangedAsync(Action<Notification<(string, string, VariantValue)>> handler, ObserverFlags flags, bool emitOnCapturedContext = true, object? state = null)
    => Connection.WatchSignalAsync(
        Destination,
        Path,
        DBusInterfaceName,
        "SettingChanged",
        static (Message m, object? s) => MessageBodyReaders.Read_ssv(m),
        handler,
        flags,
        emitOnCapturedContext,
        state);
    public ValueTask<IDisposable> WatchSettingChangedAsync(Func<Notification<(string, string, VariantValue)>, ValueTask> handler, ObserverFlags flags, bool emitOnCapturedContext = true, object? state = null)
    => Connection.WatchSignalAsync(
        Destination,
        Path,
        DBusInterfaceName,
        "SettingChanged",
        static (Message m, object? s) => MessageBodyReaders.Read_ssv(m),
        handler,
        flags,
        emitOnCapturedContext,
        state);
    /// <summary>
    /// Reads the "version" property through Properties.Get. The reply is a variant, which Read_v_u
    /// unwraps to an unsigned integer.
    /// </summary>
    public Task<uint> GetVersionAsync()
        => Connection.CallMethodAsync(
            CreateGetPropertyMessage("version"),
            static (Message message, object? _) => MessageBodyReaders.Read_v_u(message),
            this
        );
    /// <summary>
    /// Writes the owning interface name and then the property name, matching the "ss" signature.
    /// </summary>
    private MessageBuffer CreateGetPropertyMessage(string property)
    {
        var writer = Connection.GetMessageWriter();
        writer.WriteMethodCallHeader(
            destination: Destination,
            path: Path,
            @interface: "org.freedesktop.DBus.Properties",
            member: "Get",
            signature: "ss");
        writer.WriteString(DBusInterfaceName);
        writer.WriteString(property);
        return writer.CreateMessage();
    }
    /// <summary>
    /// This method and GetNullablePropertiesAsync send the same GetAll request and parse it with
    /// SettingsProperties.ReadFrom; they differ only in the type the caller receives.
    /// </summary>
    public Task<SettingsProperties> GetPropertiesAsync()
        => Connection.CallMethodAsync(
            CreateGetAllPropertiesMessage(),
            static (Message message, object? s) => ReadSettingsProperties(message),
            this
        );
    public Task<INullableSettingsProperties> GetNullablePropertiesAsync()
        => Connection.CallMethodAsync(
            CreateGetAllPropertiesMessage(),
            static (Message message, object? s) => ReadNullableSettingsProperties(message),
            this
        );
    /// <summary>
    /// As with the SettingChanged overloads, the handler travels as state and receives only the
    /// decoded value.
    /// </summary>
    public ValueTask<IDisposable> WatchPropertiesChangedAsync(Action<IChangedSettingsProperties> handler, bool emitOnCapturedContext = true)
        => WatchPropertiesChangedAsync(
            static n =>
            {
                ((Action<IChangedSettingsProperties>)n.State!)(n.Value);
            },
            ObserverFlags.None, emitOnCapturedContext, handler);
    public ValueTask<IDisposable> WatchPropertiesChangedAsync(Func<IChangedSettingsProperties, ValueTask> handler, bool emitOnCapturedContext = true)
        => WatchPropertiesChangedAsync(
            static n =>
            {
                return ((Func<IChangedSettingsProperties, ValueTask>)n.State!)(n.Value);
            },
            ObserverFlags.None, emitOnCapturedContext, handler);
    /// <summary>
    /// Watches property-change notifications for this object, filtered to DBusInterfaceName, and
    /// decodes each one with ReadChangedPropertiesNotification.
    /// </summary>
    public ValueTask<IDisposable> WatchPropertiesChangedAsync(Action<Notification<IChangedSettingsProperties>> handler, ObserverFlags flags, bool emitOnCapturedContext = true, object? state = null)
        => Connection.WatchPropertiesChangedAsync(
            Destination,
            Path,
            DBusInterfaceName,
            static (Message m, object? s) => ReadChangedPropertiesNotification(m),
            handler,
            flags,
            emitOnCapturedContext,
            state
        );
    public ValueTask<IDisposable> WatchPropertiesChangedAsync(Func<Notification<IChangedSettingsProperties>, ValueTask> handler, ObserverFlags flags, bool emitOnCapturedContext = true, object? state = null)
        => Connection.WatchPropertiesChangedAsync(
            Destination,
            Path,
            DBusInterfaceName,
            static (Message m, object? s) => ReadChangedPropertiesNotification(m),
            handler,
            flags,
            emitOnCapturedContext,
            state
        );
    /// <summary>
    /// GetAll takes only the interface name and returns every property of that interface as a
    /// name-to-variant map.
    /// </summary>
    private MessageBuffer CreateGetAllPropertiesMessage()
    {
        var writer = Connection.GetMessageWriter();
        writer.WriteMethodCallHeader(
            destination: Destination,
            path: Path,
            @interface: "org.freedesktop.DBus.Properties",
            member: "GetAll",
            signature: "s"
        );
        writer.WriteString(DBusInterfaceName);
        return writer.CreateMessage();
    }
    internal static SettingsProperties ReadSettingsProperties(Message message)
    {
        var reader = message.GetBodyReader();
        // withInvalidated is false because a GetAll reply has no trailing array of invalidated
        // names.
        return SettingsProperties.ReadFrom(ref reader, withInvalidated: false);
    }
    internal static INullableSettingsProperties ReadNullableSettingsProperties(Message message)
    {
        var reader = message.GetBodyReader();
        // The parse is identical to ReadSettingsProperties; only the declared return type differs.
        return SettingsProperties.ReadFrom(ref reader, withInvalidated: false);
    }
    internal static IChangedSettingsProperties ReadChangedPropertiesNotification(Message message)
    {
        var reader = message.GetBodyReader();
        // The change body starts with the interface name. Skipping it puts the reader on the
        // changed-properties map, and the invalidated names that follow are read because
        // withInvalidated is true.
        _ = reader.ReadString();
        return SettingsProperties.ReadFrom(ref reader, withInvalidated: true);
    }
}
