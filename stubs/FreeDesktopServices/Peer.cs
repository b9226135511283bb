// Stand-in base for the desktop D-Bus services: a service owns its bus name on the given bus and
// serves its object path; plus the small message helpers the services use.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace FreeDesktopServices;

/// <summary>Writes a message body.</summary>
public delegate void BodyWriter(ref MessageWriter writer);

/// <summary>Serves one object path (and, if asked, the paths below it) on a connection.</summary>
public sealed class PathHandler(string path, Func<MethodContext, ValueTask> handle, bool childPaths = false) : IPathMethodHandler
{
    public string Path => path;
    public bool HandlesChildPaths => childPaths;
    public ValueTask HandleMethodAsync(MethodContext context) => handle(context);
}

public static class Signals
{
    public static void EmitSignal(this DBusConnection connection, string path, string @interface, string member, string signature, BodyWriter body)
    {
        var writer = connection.GetMessageWriter();
        writer.WriteSignalHeader(null, path, @interface, member, signature);
        body(ref writer);
        connection.TrySendMessage(writer.CreateMessage());
    }

    /// <summary>PropertiesChanged with the changed a{sv} and the invalidated names.</summary>
    public static void EmitPropertiesChanged(this DBusConnection connection, string path, string @interface,
        Dictionary<string, VariantValue> changed, params string[] invalidated)
        => connection.EmitSignal(path, "org.freedesktop.DBus.Properties", "PropertiesChanged", "sa{sv}as", (ref MessageWriter w) =>
        {
            w.WriteString(@interface);
            w.WriteDictionary(changed);
            w.WriteArray(invalidated);
        });
}

/// <summary>A desktop service on its own connection.</summary>
public abstract class Peer : IDisposable
{
    protected DBusConnection Connection { get; private set; } = null!;

    protected async Task StartAsync(string address, string name, string path, bool childPaths = false)
    {
        Connection = new DBusConnection(address);
        await Connection.ConnectAsync();
        Connection.AddMethodHandler(new PathHandler(path, Handle, childPaths));
        await Connection.RequestNameAsync(name, RequestNameOptions.Default);
    }

    /// <summary>Serves one call; false gives UnknownMethod.</summary>
    protected abstract bool Serve(MethodContext context, Message request);

    private ValueTask Handle(MethodContext context)
    {
        if (!Serve(context, context.Request))
        {
            context.ReplyUnknownMethodError();
        }
        return default;
    }

    protected static void Reply(MethodContext context, string? signature, BodyWriter? body = null)
    {
        var writer = context.CreateReplyWriter(signature);
        body?.Invoke(ref writer);
        context.Reply(writer.CreateMessage());
    }

    /// <summary>Properties.Get and GetAll over <paramref name="all"/>, the properties of each interface.</summary>
    protected static bool ServeProperties(MethodContext context, Message request, Func<string, Dictionary<string, VariantValue>?> all)
    {
        var reader = request.GetBodyReader();
        var values = all(reader.ReadString());
        switch (request.MemberAsString, request.SignatureAsString)
        {
            case ("GetAll", "s"):
                Reply(context, "a{sv}", (ref MessageWriter w) => w.WriteDictionary(values ?? new()));
                return true;
            case ("Get", "ss"):
                if (values is not null && values.TryGetValue(reader.ReadString(), out var value))
                {
                    Reply(context, "v", (ref MessageWriter w) => w.WriteVariant(value));
                }
                else
                {
                    context.ReplyError("org.freedesktop.DBus.Error.UnknownProperty", "no such property");
                }
                return true;
        }
        return false;
    }

    public void Dispose() => Connection.Dispose();
}
