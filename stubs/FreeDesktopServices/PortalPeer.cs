// Stand-in for the desktop portal service (org.freedesktop.portal.Desktop): Settings, FileChooser
// and Request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace FreeDesktopServices;

/// <summary>
/// The desktop portal: Settings (a store of namespaced values), FileChooser (OpenFile opens a
/// Request, answered by <see cref="Pick"/>) and the Request objects themselves.
/// </summary>
public sealed class PortalPeer : Peer
{
    public const string Name = "org.freedesktop.portal.Desktop", Path = "/org/freedesktop/portal/desktop";
    public const string SettingsInterface = "org.freedesktop.portal.Settings", FileChooserInterface = "org.freedesktop.portal.FileChooser";
    private const string RequestInterface = "org.freedesktop.portal.Request";

    private readonly Dictionary<string, Dictionary<string, VariantValue>> _settings = new();
    private readonly Dictionary<string, uint> _versions = new() { [SettingsInterface] = 2, [FileChooserInterface] = 4 };
    private readonly HashSet<string> _openRequests = new();
    private int _requests;

    public static async Task<PortalPeer> StartAsync(string address)
    {
        var peer = new PortalPeer();
        // Serving every path below /org/freedesktop/portal lets request handles under the desktop
        // path answer Close. Only Settings, FileChooser and Request are served, so the real
        // portal's many other interfaces, such as OpenURI and Notification, give UnknownMethod
        // here.
        await peer.StartAsync(address, Name, "/org/freedesktop/portal", childPaths: true);
        return peer;
    }

    public bool IsOpen(string request) { lock (_openRequests) return _openRequests.Contains(request); }

    /// <summary>Stores a setting and announces it with SettingChanged.</summary>
    public void Set(string @namespace, string key, VariantValue value)
    {
        lock (_settings)
        {
            if (!_settings.TryGetValue(@namespace, out var values))
            {
                _settings[@namespace] = values = new();
            }
            values[key] = value;
        }
        Connection.EmitSignal(Path, SettingsInterface, "SettingChanged", "ssv", (ref MessageWriter w) =>
        {
            w.WriteString(@namespace);
            w.WriteString(key);
            w.WriteVariant(value);
        });
    }

    /// <summary>A new interface version, sent as a value or only as an invalidation.</summary>
    public void SetVersion(string @interface, uint version, bool invalidateOnly = false)
    {
        lock (_versions) _versions[@interface] = version;
        if (invalidateOnly)
        {
            Connection.EmitPropertiesChanged(Path, @interface, new(), "version");
        }
        else
        {
            Connection.EmitPropertiesChanged(Path, @interface, new() { ["version"] = version });
        }
    }

    /// <summary>The user picks files: the open request answers with Response(0, {uris}) and ends.</summary>
    public bool Pick(string request, params string[] uris)
    {
        lock (_openRequests)
        {
            if (!_openRequests.Remove(request))
            {
                return false;
            }
        }
        Connection.EmitSignal(request, RequestInterface, "Response", "ua{sv}", (ref MessageWriter w) =>
        {
            // Response code 0 means success, and this stub never answers with a cancel or other
            // code. The results carry only uris, without the current_filter or choices the real
            // portal may add.
            w.WriteUInt32(0);
            w.WriteDictionary(new Dictionary<string, VariantValue> { ["uris"] = VariantValue.Array(uris) });
        });
        return true;
    }

    protected override bool Serve(MethodContext context, Message request)
    {
        var path = request.PathAsString!;
        if (path != Path)
        {
            // A request handle: Close ends it.
            lock (_openRequests)
            {
                if (request.InterfaceAsString != RequestInterface || request.MemberAsString != "Close" || !_openRequests.Remove(path))
                {
                    return false;
                }
            }
            Reply(context, null);
            return true;
        }
        if (context.IsPropertiesInterfaceRequest)
        {
            return ServeProperties(context, request, i =>
            {
                lock (_versions) return _versions.TryGetValue(i, out var v) ? new() { ["version"] = v } : null;
            });
        }
        var reader = request.GetBodyReader();
        switch (request.InterfaceAsString, request.MemberAsString, request.SignatureAsString)
        {
            case (SettingsInterface, "ReadAll", "as"):
                var namespaces = reader.ReadArrayOfString();
                Reply(context, "a{sa{sv}}", (ref MessageWriter w) =>
                {
                    var start = w.WriteDictionaryStart();
                    lock (_settings)
                    {
                        foreach (var (group, values) in _settings)
                        {
                            if (namespaces.Length == 0 || namespaces.Any(n => n == group || n.EndsWith('*') && group.StartsWith(n[..^1])))
                            {
                                w.WriteDictionaryEntryStart();
                                w.WriteString(group);
                                w.WriteDictionary(values);
                            }
                        }
                    }
                    w.WriteDictionaryEnd(start);
                });
                return true;
            case (SettingsInterface, "Read" or "ReadOne", "ss"):
                var (ns, name, found) = (reader.ReadString(), reader.ReadString(), default(VariantValue));
                lock (_settings)
                {
                    if (!_settings.TryGetValue(ns, out var values) || !values.TryGetValue(name, out found))
                    {
                        context.ReplyError("org.freedesktop.portal.Error.NotFound", "Requested setting not found");
                        return true;
                    }
                }
                // The older Read wraps the value in one more variant.
                var value = request.MemberAsString == "Read" ? VariantValue.Variant(found) : found;
                Reply(context, "v", (ref MessageWriter w) => w.WriteVariant(value));
                return true;
            // No dialog appears. The parent window, the title and every option but handle_token
            // are ignored, unlike the real portal, which honours options such as multiple and
            // filters. The request stays open until Pick or Close.
            case (FileChooserInterface, "OpenFile", "ssa{sv}"):
                reader.ReadString();
                reader.ReadString();
                var options = reader.ReadDictionaryOfStringToVariantValue();
                var token = options.TryGetValue("handle_token", out var t) ? t.GetString() : $"r{++_requests}";
                var handle = $"{Path}/request/{request.SenderAsString![1..].Replace('.', '_')}/{token}";
                lock (_openRequests) _openRequests.Add(handle);
                Reply(context, "o", (ref MessageWriter w) => w.WriteObjectPath(handle));
                return true;
        }
        return false;
    }
}
