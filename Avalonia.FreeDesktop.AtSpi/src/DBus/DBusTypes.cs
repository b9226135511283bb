using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Avalonia.DBus;

/// <summary>
/// A D-Bus object path. Kept as its own type so that the marshaller writes it with the "o" code
/// rather than as a plain string.
/// </summary>
internal readonly record struct DBusObjectPath(string Value)
{
    public override string ToString() => Value;
}

/// <summary>
/// A D-Bus variant: a value together with its own type signature. The one-argument constructor
/// works the signature out from the value's CLR type.
/// </summary>
internal sealed class DBusVariant
{
    public DBusVariant(object value)
        : this(value, DBusSignature.Infer(value))
    {
    }

    public DBusVariant(object value, string signature)
    {
        ArgumentNullException.ThrowIfNull(value);
        ArgumentNullException.ThrowIfNull(signature);
        Value = value;
        Signature = signature;
    }

    public object Value { get; }

    public string Signature { get; }
}

/// <summary>
/// A D-Bus struct: its fields by position, in wire order.
/// </summary>
internal sealed class DBusStruct : IReadOnlyList<object>
{
    private readonly object[] _fields;

    public DBusStruct(params object[] fields)
    {
        ArgumentNullException.ThrowIfNull(fields);
        _fields = fields;
    }

    public object this[int index] => _fields[index];

    public int Count => _fields.Length;

    public IEnumerator<object> GetEnumerator() => ((IEnumerable<object>)_fields).GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _fields.GetEnumerator();
}

/// <summary>
/// A record that travels as a D-Bus struct. Its signature is registered in
/// <see cref="DBusStructSignatureRegistry"/>, so lists of it can be written without a hint.
/// </summary>
internal interface IDBusStructConvertible
{
    DBusStruct ToDbusStruct();
}

/// <summary>
/// Serves the method calls of one D-Bus interface on a target object. Returns the reply or error
/// message to send, or null when nothing is to be sent.
/// </summary>
internal interface IDBusInterfaceCallDispatcher
{
    Task<DBusMessage?> Handle(IDBusConnection connection, object target, DBusMessage message);
}

/// <summary>
/// The calls the proxies make on a bus connection.
/// </summary>
internal interface IDBusConnection
{
    /// <summary>
    /// Sends a method call whose argument signature follows the CLR types of <paramref name="args"/>
    /// and returns the reply. An error reply is thrown as Tmds.DBus.Protocol's DBusErrorReplyException.
    /// </summary>
    Task<DBusMessage> CallMethodAsync(string? destination, DBusObjectPath path, string iface, string member, CancellationToken cancellationToken, params object[] args);

    /// <summary>
    /// Calls <paramref name="handler"/> for each matching signal, posted to
    /// <paramref name="context"/> when one is given. Disposing the result ends the subscription.
    /// </summary>
    Task<IDisposable> SubscribeAsync(string? sender, DBusObjectPath path, string iface, string member, Func<DBusMessage, Task> handler, SynchronizationContext? context);
}

internal enum DBusMessageType
{
    MethodCall = 1,
    MethodReturn = 2,
    Error = 3,
    Signal = 4,
}

/// <summary>
/// A D-Bus message as managed data. Body items have the CLR types that the signature gives:
/// boxed primitives, string, DBusObjectPath, DBusVariant, DBusStruct, List&lt;T&gt; for arrays and
/// Dictionary&lt;K, V&gt; for dictionaries.
/// </summary>
internal sealed class DBusMessage
{
    public DBusMessageType Type { get; init; } = DBusMessageType.MethodCall;
    public uint Serial { get; init; }
    public uint ReplySerial { get; init; }
    public string? Path { get; init; }
    public string? Interface { get; init; }
    public string? Member { get; init; }
    public string? ErrorName { get; init; }
    public string? Destination { get; init; }
    public string? Sender { get; init; }
    public string Signature { get; init; } = string.Empty;
    public object[] Body { get; init; } = Array.Empty<object>();

    public DBusMessage CreateReply() => CreateReplyWithSignature(string.Empty);

    public DBusMessage CreateReplyWithSignature(string signature, params object[] body) => new()
    {
        Type = DBusMessageType.MethodReturn,
        ReplySerial = Serial,
        Destination = Sender,
        Signature = signature,
        Body = body,
    };

    public DBusMessage CreateError(string errorName, string errorMessage) => new()
    {
        Type = DBusMessageType.Error,
        ReplySerial = Serial,
        Destination = Sender,
        ErrorName = errorName,
        Signature = "s",
        Body = new object[] { errorMessage },
    };
}

/// <summary>
/// One entry of the interop registry: a proxy class (CreateProxy) or a served interface (the four
/// handler delegates), keyed by its CLR type and its D-Bus interface name.
/// </summary>
internal sealed class DBusInteropMetadata
{
    public required Type ClrType { get; init; }
    public required string InterfaceName { get; init; }
    public Func<IDBusConnection, string?, DBusObjectPath, string, object>? CreateProxy { get; init; }
    public Func<IDBusInterfaceCallDispatcher>? CreateHandler { get; init; }
    public Func<object, string, object?, bool>? TrySetProperty { get; init; }
    public Func<object, IReadOnlyDictionary<string, DBusVariant>>? GetAllPropertiesFactory { get; init; }
    public Action<StringBuilder, string>? WriteIntrospectionXml { get; init; }
}

internal static class DBusInteropMetadataRegistry
{
    private static readonly object s_lock = new();
    private static readonly Dictionary<Type, DBusInteropMetadata> s_byType = new();
    private static readonly Dictionary<string, DBusInteropMetadata> s_byName = new(StringComparer.Ordinal);
    private static readonly List<DBusInteropMetadata> s_handlers = new();

    public static void Register(DBusInteropMetadata metadata)
    {
        ArgumentNullException.ThrowIfNull(metadata);
        lock (s_lock)
        {
            s_byType[metadata.ClrType] = metadata;
            // A served interface and a proxy may share a name; lookups by name serve, so the handler wins.
            if (metadata.CreateHandler != null || !s_byName.ContainsKey(metadata.InterfaceName))
                s_byName[metadata.InterfaceName] = metadata;
            if (metadata.CreateHandler != null)
                s_handlers.Add(metadata);
        }
    }

    public static bool TryGet(Type clrType, out DBusInteropMetadata metadata)
    {
        lock (s_lock)
            return s_byType.TryGetValue(clrType, out metadata!);
    }

    public static bool TryGet(string interfaceName, out DBusInteropMetadata metadata)
    {
        lock (s_lock)
            return s_byName.TryGetValue(interfaceName, out metadata!);
    }

    /// <summary>
    /// The served interfaces that <paramref name="target"/> implements, in registration order.
    /// </summary>
    public static List<DBusInteropMetadata> GetHandlersFor(object target)
    {
        lock (s_lock)
            return s_handlers.FindAll(m => m.ClrType.IsInstanceOfType(target));
    }
}

internal static class DBusStructSignatureRegistry
{
    private static readonly System.Collections.Concurrent.ConcurrentDictionary<Type, string> s_signatures = new();

    public static void Register(Type type, string signature)
    {
        ArgumentNullException.ThrowIfNull(type);
        ArgumentNullException.ThrowIfNull(signature);
        s_signatures[type] = signature;
    }

    public static bool TryGet(Type type, out string signature) => s_signatures.TryGetValue(type, out signature!);
}
