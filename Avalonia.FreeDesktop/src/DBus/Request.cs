/*
 * Client proxy for a portal request object. CloseAsync sends a Close method call to that object.
 * The WatchResponseAsync overloads subscribe to its Response signal, whose body is decoded into a
 * uint response code and a dictionary of named variant results. Each subscription yields an
 * IDisposable that ends it.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBus;

internal sealed class Request : DBusObject
{
    public const string DBusInterfaceName = "org.freedesktop.portal.Request";

    public Request(DBusConnection connection, string destination, ObjectPath path) : base(connection, destination, path)
    {
    }
            
    /// <summary>
    /// A new Close message is built for each call, and the returned task tracks the method call.
    /// </summary>
    public Task CloseAsync()
    {
        return Connection.CallMethodAsync(CreateCloseMessage());
    }
            
    /// <summary>
    /// These overloads pass the handler as subscription state, and the lambda casts State back and
    /// invokes it with the notification's value, so the lambda captures nothing and the flags stay
    /// None.
    /// </summary>
    public ValueTask<IDisposable> WatchResponseAsync(Action<(uint Response, Dictionary<string, VariantValue> Results)> handler, bool emitOnCapturedContext = true)
        => WatchResponseAsync(n => ((Action<(uint Response, Dictionary<string, VariantValue> Results)>) n.State!).Invoke(n.Value), ObserverFlags.None, emitOnCapturedContext, handler);

    public ValueTask<IDisposable> WatchResponseAsync(Func<(uint Response, Dictionary<string, VariantValue> Results), ValueTask> handler, bool emitOnCapturedContext = true)
        => WatchResponseAsync(n => ((Func<(uint Response, Dictionary<string, VariantValue> Results), ValueTask>) n.State!).Invoke(n.Value), ObserverFlags.None, emitOnCapturedContext, handler);

    /// <summary>
    /// Each Response body is decoded with MessageBodyReaders.Read_uaesv into the tuple the handler
    /// receives, and the reader lambda ignores its second argument.
    /// </summary>
    public ValueTask<IDisposable> WatchResponseAsync(Action<Notification<(uint Response, Dictionary<string, VariantValue> Results)>> handler, ObserverFlags flags, bool emitOnCapturedContext = true, object? state = null)
        => Connection.WatchSignalAsync(Destination, Path, DBusInterfaceName, "Response", ( m, s) => MessageBodyReaders.Read_uaesv(m), handler, flags, emitOnCapturedContext, state);

    public ValueTask<IDisposable> WatchResponseAsync(Func<Notification<(uint Response, Dictionary<string, VariantValue> Results)>, ValueTask> handler, ObserverFlags flags, bool emitOnCapturedContext = true, object? state = null)
        => Connection.WatchSignalAsync(Destination, Path, DBusInterfaceName, "Response", ( m, s) => MessageBodyReaders.Read_uaesv(m), handler, flags, emitOnCapturedContext, state);
        
    /// <summary>
    /// Builds a call to Close with no arguments, addressed to this proxy's destination and path
    /// under the Request interface.
    /// </summary>
    private MessageBuffer CreateCloseMessage()
    {
        var writer = Connection.GetMessageWriter();
        writer.WriteMethodCallHeader(
            destination: Destination,
            path: Path,
            @interface: DBusInterfaceName,
            member: "Close"
        );
        return writer.CreateMessage();
    }
}
