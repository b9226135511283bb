// Stand-in for the Fcitx 5 input method service (org.fcitx.Fcitx5).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace FreeDesktopServices;

/// <summary>The Fcitx 5 input method: CreateInputContext makes a context with a path and a 16-byte id.</summary>
public sealed class FcitxPeer : Peer
{
    public const string Name = "org.fcitx.Fcitx5", Path = "/org/freedesktop/portal/inputmethod";
    public List<(string Path, byte[] Id, Dictionary<string, string> Args)> Contexts { get; } = new();

    public static async Task<FcitxPeer> StartAsync(string address)
    {
        var peer = new FcitxPeer();
        await peer.StartAsync(address, Name, Path);
        return peer;
    }

    protected override bool Serve(MethodContext context, Message request)
    {
        if (request.InterfaceAsString != "org.fcitx.Fcitx.InputMethod1" || request.MemberAsString != "CreateInputContext" || request.SignatureAsString != "a(ss)")
        {
            return false;
        }
        var reader = request.GetBodyReader();
        var args = new Dictionary<string, string>();
        var end = reader.ReadArrayStart(DBusType.Struct);
        while (reader.HasNext(end))
        {
            reader.AlignStruct();
            args[reader.ReadString()] = reader.ReadString();
        }
        // Only the path and id are made. Nothing is served at the new context path, unlike Fcitx
        // 5, whose contexts take FocusIn, ProcessKeyEvent and similar calls.
        var created = ($"/org/freedesktop/portal/inputcontext/{Contexts.Count + 1}", Guid.NewGuid().ToByteArray(), args);
        Contexts.Add(created);
        Reply(context, "oay", (ref MessageWriter w) =>
        {
            w.WriteObjectPath(created.Item1);
            w.WriteArray(created.Item2);
        });
        return true;
    }
}
