// Stand-in for the tray watcher service (org.kde.StatusNotifierWatcher).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace FreeDesktopServices;

/// <summary>The tray watcher: items register by service name or by object path on their own connection.</summary>
public sealed class WatcherPeer : Peer
{
    public const string Name = "org.kde.StatusNotifierWatcher", Path = "/StatusNotifierWatcher";
    private readonly List<string> _items = new();

    public static async Task<WatcherPeer> StartAsync(string address)
    {
        var peer = new WatcherPeer();
        await peer.StartAsync(address, Name, Path);
        return peer;
    }

    private Dictionary<string, VariantValue> Items()
    {
        lock (_items) return new() { ["RegisteredStatusNotifierItems"] = VariantValue.Array(_items.ToArray()) };
    }

    protected override bool Serve(MethodContext context, Message request)
    {
        if (context.IsPropertiesInterfaceRequest)
        {
            // Host registration is fixed true here, and no RegisterStatusNotifierHost is served.
            return ServeProperties(context, request, i => i != Name ? null : new(Items())
            {
                ["IsStatusNotifierHostRegistered"] = true,
                ["ProtocolVersion"] = 0,
            });
        }
        if (request.InterfaceAsString != Name || request.MemberAsString != "RegisterStatusNotifierItem" || request.SignatureAsString != "s")
        {
            return false;
        }
        var service = request.GetBodyReader().ReadString();
        if (service.StartsWith('/'))
        {
            service = request.SenderAsString + service;
        }
        // Unlike the real watcher, this stub keeps duplicate registrations and never drops an item
        // whose owner leaves the bus.
        lock (_items) _items.Add(service);
        Reply(context, null);
        Connection.EmitSignal(Path, Name, "StatusNotifierItemRegistered", "s", (ref MessageWriter w) => w.WriteString(service));
        Connection.EmitPropertiesChanged(Path, Name, Items());
        return true;
    }
}
