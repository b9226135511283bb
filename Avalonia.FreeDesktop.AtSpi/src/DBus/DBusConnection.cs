using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Tmds.DBus.Protocol;
using Protocol = Tmds.DBus.Protocol;

namespace Avalonia.DBus;

/// <summary>
/// The bus connection the AT-SPI proxies and served objects run on. The wire work (transport,
/// authentication, framing, serials, match rules) is handed on to Tmds.DBus.Protocol; this class
/// turns messages into <see cref="DBusMessage"/> bodies and back, and serves registered objects
/// through the interop metadata.
/// </summary>
internal sealed class DBusConnection : IDBusConnection, IDisposable
{
    private const string PropertiesInterface = "org.freedesktop.DBus.Properties";
    private const string IntrospectableInterface = "org.freedesktop.DBus.Introspectable";
    private readonly Protocol.DBusConnection _connection;
    private readonly ConcurrentDictionary<string, object> _objects = new(StringComparer.Ordinal);

    private DBusConnection(Protocol.DBusConnection connection) => _connection = connection;

    /// <summary>
    /// Connects to the bus at <paramref name="address"/> (a D-Bus address such as
    /// "unix:path=/run/user/1000/bus").
    /// </summary>
    public static async Task<DBusConnection> ConnectAsync(string address)
    {
        var connection = new Protocol.DBusConnection(address);
        try
        {
            await connection.ConnectAsync().ConfigureAwait(false);
        }
        catch
        {
            connection.Dispose();
            throw;
        }
        return new DBusConnection(connection);
    }

    public string? UniqueName => _connection.UniqueName;

    public async Task<DBusMessage> CallMethodAsync(string? destination, DBusObjectPath path, string iface, string member, CancellationToken cancellationToken, params object[] args)
    {
        args ??= Array.Empty<object>();
        var signature = DBusSignature.Infer(args);
        MessageBuffer buffer;
        var writer = _connection.GetMessageWriter();
        try
        {
            writer.WriteMethodCallHeader(destination, path.Value, iface, member, signature.Length == 0 ? null : signature);
            WriteBody(ref writer, signature, args);
            buffer = writer.CreateMessage();
        }
        finally
        {
            writer.Dispose();
        }
        return await _connection.CallMethodAsync(buffer, (message, _) => ReadMessage(message), null).WaitAsync(cancellationToken).ConfigureAwait(false);
    }

    public async Task<IDisposable> SubscribeAsync(string? sender, DBusObjectPath path, string iface, string member, Func<DBusMessage, Task> handler, SynchronizationContext? context)
    {
        ArgumentNullException.ThrowIfNull(handler);
        var rule = new MatchRule { Type = MessageType.Signal, Sender = sender, Path = path.Value, Interface = iface, Member = member };
        // The handler is posted to the given context here rather than by the library, so that a
        // null context means "run at once on the receiving thread".
        return await _connection.AddMatchAsync(rule, (message, _) => ReadMessage(message), (Notification<DBusMessage> notification) =>
        {
            if (!notification.HasValue)
                return;
            var message = notification.Value;
            if (context != null)
                context.Post(_ => handler(message), null);
            else
                _ = handler(message);
        }, (SynchronizationContext?)null, ObserverFlags.None, null).ConfigureAwait(false);
    }

    /// <summary>
    /// Serves <paramref name="target"/> at <paramref name="path"/>: every registered interface it
    /// implements, with Introspectable and Properties. Disposing the result stops serving it.
    /// </summary>
    public IDisposable RegisterObject(DBusObjectPath path, object target)
    {
        ArgumentNullException.ThrowIfNull(target);
        if (!_objects.TryAdd(path.Value, target))
            throw new InvalidOperationException($"An object is already registered at {path}.");
        _connection.AddMethodHandler(new PathHandler(this, path.Value, target));
        return new Registration(this, path.Value);
    }

    public void Dispose() => _connection.Dispose();

    /// <summary>
    /// Handles one call to a served object and returns the reply or error to send, or null for none.
    /// </summary>
    internal async Task<DBusMessage?> DispatchAsync(object target, string path, DBusMessage message)
    {
        var served = DBusInteropMetadataRegistry.GetHandlersFor(target);
        if (message.Interface == IntrospectableInterface && message.Member == "Introspect")
            return message.CreateReplyWithSignature("s", Introspect(path, served));
        if (message.Interface == PropertiesInterface)
            return DispatchProperties(target, served, message);
        var metadata = served.Find(m => m.InterfaceName == message.Interface);
        if (metadata == null)
            return message.CreateError("org.freedesktop.DBus.Error.UnknownInterface", $"Object {path} does not implement interface {message.Interface}.");
        return await metadata.CreateHandler!().Handle(this, target, message).ConfigureAwait(false);
    }

    private static DBusMessage DispatchProperties(object target, List<DBusInteropMetadata> served, DBusMessage message)
    {
        string iface, name = string.Empty;
        try
        {
            iface = (string)message.Body[0];
            if (message.Member is "Get" or "Set")
                name = (string)message.Body[1];
        }
        catch (Exception ex)
        {
            return message.CreateError("org.freedesktop.DBus.Error.InvalidArgs", ex.Message);
        }
        var metadata = served.Find(m => m.InterfaceName == iface);
        if (metadata == null)
            return message.CreateError("org.freedesktop.DBus.Error.UnknownInterface", $"No interface {iface} here.");
        var properties = metadata.GetAllPropertiesFactory!(target);
        switch (message.Member)
        {
            case "GetAll":
                return message.CreateReplyWithSignature("a{sv}", new Dictionary<string, DBusVariant>(properties));
            case "Get":
                return properties.TryGetValue(name, out var value)
                    ? message.CreateReplyWithSignature("v", value)
                    : message.CreateError("org.freedesktop.DBus.Error.UnknownProperty", $"No property {name} in {iface}.");
            case "Set":
                if (message.Body.Length < 3 || message.Body[2] is not DBusVariant newValue)
                    return message.CreateError("org.freedesktop.DBus.Error.InvalidArgs", "Set takes (s, s, v).");
                if (metadata.TrySetProperty!(target, name, newValue.Value))
                    return message.CreateReply();
                return properties.ContainsKey(name)
                    ? message.CreateError("org.freedesktop.DBus.Error.PropertyReadOnly", $"Property {name} of {iface} is not writable.")
                    : message.CreateError("org.freedesktop.DBus.Error.UnknownProperty", $"No property {name} in {iface}.");
            default:
                return message.CreateError("org.freedesktop.DBus.Error.UnknownMethod", "Unknown method");
        }
    }

    private string Introspect(string path, List<DBusInteropMetadata> served)
    {
        var sb = new StringBuilder();
        sb.AppendLine("<!DOCTYPE node PUBLIC \"-//freedesktop//DTD D-BUS Object Introspection 1.0//EN\" \"http://www.freedesktop.org/standards/dbus/1.0/introspect.dtd\">");
        sb.AppendLine("<node>");
        sb.AppendLine("  <interface name=\"org.freedesktop.DBus.Introspectable\">\n    <method name=\"Introspect\">\n      <arg type=\"s\" direction=\"out\"/>\n    </method>\n  </interface>");
        sb.AppendLine("  <interface name=\"org.freedesktop.DBus.Properties\">\n    <method name=\"Get\">\n      <arg type=\"s\" direction=\"in\"/>\n      <arg type=\"s\" direction=\"in\"/>\n      <arg type=\"v\" direction=\"out\"/>\n    </method>\n    <method name=\"GetAll\">\n      <arg type=\"s\" direction=\"in\"/>\n      <arg type=\"a{sv}\" direction=\"out\"/>\n    </method>\n    <method name=\"Set\">\n      <arg type=\"s\" direction=\"in\"/>\n      <arg type=\"s\" direction=\"in\"/>\n      <arg type=\"v\" direction=\"in\"/>\n    </method>\n  </interface>");
        foreach (var metadata in served)
            metadata.WriteIntrospectionXml!(sb, "  ");
        var prefix = path == "/" ? "/" : path + "/";
        foreach (var child in _objects.Keys)
        {
            if (child.StartsWith(prefix, StringComparison.Ordinal) && child.Length > prefix.Length && child.IndexOf('/', prefix.Length) < 0)
                sb.Append("  <node name=\"").Append(child, prefix.Length, child.Length - prefix.Length).AppendLine("\"/>");
        }
        return sb.AppendLine("</node>").ToString();
    }

    private sealed class PathHandler(DBusConnection owner, string path, object target) : IPathMethodHandler
    {
        public string Path => path;

        public bool HandlesChildPaths => false;

        public async ValueTask HandleMethodAsync(MethodContext context)
        {
            DBusMessage request;
            try
            {
                request = ReadMessage(context.Request);
            }
            catch (Exception ex)
            {
                context.ReplyError("org.freedesktop.DBus.Error.InvalidArgs", ex.Message);
                return;
            }
            try
            {
                var reply = await owner.DispatchAsync(target, path, request).ConfigureAwait(false);
                if (reply == null || context.NoReplyExpected)
                    return;
                if (reply.Type == DBusMessageType.Error)
                {
                    context.ReplyError(reply.ErrorName!, reply.Body.Length > 0 ? reply.Body[0] as string : null);
                    return;
                }
                var writer = context.CreateReplyWriter(reply.Signature.Length == 0 ? null! : reply.Signature);
                try
                {
                    WriteBody(ref writer, reply.Signature, reply.Body);
                    context.Reply(writer.CreateMessage());
                }
                finally
                {
                    writer.Dispose();
                }
            }
            catch (Exception ex)
            {
                // The served object's exception, or one from writing its reply, fails this call only:
                // escaping here would end the whole connection.
                if (!context.NoReplyExpected)
                    context.ReplyError("org.freedesktop.DBus.Error.Failed", ex.Message);
            }
        }
    }

    private sealed class Registration(DBusConnection owner, string path) : IDisposable
    {
        private int _disposed;

        public void Dispose()
        {
            if (Interlocked.Exchange(ref _disposed, 1) != 0)
                return;
            owner._connection.RemoveMethodHandler(path);
            owner._objects.TryRemove(path, out _);
        }
    }

    // Reading: every value gets the exact CLR type DBusSignature.ClrType names for its signature.

    internal static DBusMessage ReadMessage(Message message)
    {
        var signature = message.SignatureAsString ?? string.Empty;
        var types = DBusSignature.Split(signature);
        var body = new object[types.Count];
        var reader = message.GetBodyReader();
        for (int i = 0; i < types.Count; i++)
            body[i] = ReadValue(ref reader, types[i]);
        return new DBusMessage
        {
            Type = (DBusMessageType)message.MessageType,
            Serial = message.Serial,
            ReplySerial = message.ReplySerial ?? 0,
            Path = message.PathAsString,
            Interface = message.InterfaceAsString,
            Member = message.MemberAsString,
            ErrorName = message.ErrorNameAsString,
            Destination = message.DestinationAsString,
            Sender = message.SenderAsString,
            Signature = signature,
            Body = body,
        };
    }

    private static object ReadValue(ref Reader reader, string signature)
    {
        switch (signature[0])
        {
            case 'y': return reader.ReadByte();
            case 'b': return reader.ReadBool();
            case 'n': return reader.ReadInt16();
            case 'q': return reader.ReadUInt16();
            case 'i': return reader.ReadInt32();
            case 'u': return reader.ReadUInt32();
            case 'x': return reader.ReadInt64();
            case 't': return reader.ReadUInt64();
            case 'd': return reader.ReadDouble();
            case 's': return reader.ReadString();
            case 'o': return new DBusObjectPath(reader.ReadObjectPathAsString());
            case 'g': return reader.ReadSignatureAsString();
            case 'h': return (int)reader.ReadHandleRaw();
            case 'v':
            {
                var inner = reader.ReadSignatureAsString();
                return new DBusVariant(ReadValue(ref reader, inner), inner);
            }
            case '(':
            {
                reader.AlignStruct();
                var fields = DBusSignature.Split(signature.Substring(1, signature.Length - 2));
                var values = new object[fields.Count];
                for (int i = 0; i < fields.Count; i++)
                    values[i] = ReadValue(ref reader, fields[i]);
                return new DBusStruct(values);
            }
            case 'a' when signature[1] == '{':
            {
                var entry = DBusSignature.Split(signature.Substring(2, signature.Length - 3));
                var dictionary = (IDictionary)Activator.CreateInstance(DBusSignature.ClrType(signature))!;
                var end = reader.ReadDictionaryStart();
                while (reader.HasNext(end))
                {
                    reader.AlignStruct();
                    var key = ReadValue(ref reader, entry[0]);
                    dictionary[key] = ReadValue(ref reader, entry[1]);
                }
                return dictionary;
            }
            case 'a':
            {
                var element = signature.Substring(1);
                var list = (IList)Activator.CreateInstance(DBusSignature.ClrType(signature))!;
                var end = reader.ReadArrayStart((DBusType)element[0]);
                while (reader.HasNext(end))
                    list.Add(ReadValue(ref reader, element));
                return list;
            }
        }
        throw new NotSupportedException($"Unknown D-Bus type '{signature}'.");
    }

    // Writing: the signature drives the layout; values may be the CLR types reading gives, or any
    // IDBusStructConvertible, enumerable or dictionary of the right shape.

    private static void WriteBody(ref MessageWriter writer, string signature, object[] body)
    {
        var types = DBusSignature.Split(signature);
        if (types.Count != body.Length)
            throw new ArgumentException($"Signature '{signature}' has {types.Count} values, the body {body.Length}.");
        for (int i = 0; i < types.Count; i++)
            WriteValue(ref writer, types[i], body[i]);
    }

    private static void WriteValue(ref MessageWriter writer, string signature, object value)
    {
        ArgumentNullException.ThrowIfNull(value);
        var culture = CultureInfo.InvariantCulture;
        switch (signature[0])
        {
            case 'y': writer.WriteByte(Convert.ToByte(value, culture)); return;
            case 'b': writer.WriteBool((bool)value); return;
            case 'n': writer.WriteInt16(Convert.ToInt16(value, culture)); return;
            case 'q': writer.WriteUInt16(Convert.ToUInt16(value, culture)); return;
            case 'i': writer.WriteInt32(Convert.ToInt32(value, culture)); return;
            case 'u': writer.WriteUInt32(Convert.ToUInt32(value, culture)); return;
            case 'x': writer.WriteInt64(Convert.ToInt64(value, culture)); return;
            case 't': writer.WriteUInt64(Convert.ToUInt64(value, culture)); return;
            case 'd': writer.WriteDouble(Convert.ToDouble(value, culture)); return;
            case 's': writer.WriteString((string)value); return;
            case 'o': writer.WriteObjectPath(value is DBusObjectPath path ? path.Value : (string)value); return;
            case 'g': writer.WriteSignature((string)value); return;
            case 'v':
            {
                var variant = value as DBusVariant ?? new DBusVariant(value);
                writer.WriteSignature(variant.Signature);
                WriteValue(ref writer, variant.Signature, variant.Value);
                return;
            }
            case '(':
            {
                var fields = DBusSignature.Split(signature.Substring(1, signature.Length - 2));
                var values = value switch
                {
                    DBusStruct s => s,
                    IDBusStructConvertible c => c.ToDbusStruct(),
                    _ => throw new ArgumentException($"A {value.GetType()} cannot be written as {signature}."),
                };
                if (values.Count != fields.Count)
                    throw new ArgumentException($"Struct {signature} needs {fields.Count} fields, got {values.Count}.");
                writer.WriteStructureStart();
                for (int i = 0; i < fields.Count; i++)
                    WriteValue(ref writer, fields[i], values[i]);
                return;
            }
            case 'a' when signature[1] == '{':
            {
                var entry = DBusSignature.Split(signature.Substring(2, signature.Length - 3));
                var start = writer.WriteDictionaryStart();
                foreach (DictionaryEntry item in (IDictionary)value)
                {
                    writer.WriteDictionaryEntryStart();
                    WriteValue(ref writer, entry[0], item.Key);
                    WriteValue(ref writer, entry[1], item.Value!);
                }
                writer.WriteDictionaryEnd(start);
                return;
            }
            case 'a':
            {
                var element = signature.Substring(1);
                var start = writer.WriteArrayStart((DBusType)element[0]);
                foreach (var item in (IEnumerable)value)
                    WriteValue(ref writer, element, item);
                writer.WriteArrayEnd(start);
                return;
            }
        }
        throw new NotSupportedException($"Unknown D-Bus type '{signature}'.");
    }
}
