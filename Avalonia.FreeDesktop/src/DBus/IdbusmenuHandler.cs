/*
 * Connects incoming D-Bus calls for the dbusmenu interface to an IdbusmenuHandler implementation
 * and writes their replies. FindMethodHandler matches each request on its member name and body
 * signature and returns a delegate, or a default DBusMethod when nothing matches. The menu-method
 * delegates read the body, await the handler, then serialize the result with a matching Reply
 * helper, except Event, which sends an empty reply. Properties-interface Get and GetAll calls are
 * wrapped in GetPropertyContext or GetAllPropertiesContext, which keep the MethodContext and
 * answer from an IdbusmenuProperties object or from explicit values.
 */
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBus
{
    /// <summary>
    /// The two Handle*PropertiesAsync methods receive a context whose Handle or Reply methods send
    /// the answer themselves, while the remaining methods return plain values that Helper
    /// serializes.
    /// </summary>
    internal interface IdbusmenuHandler
    {
#pragma warning disable
        ValueTask HandleGetPropertyAsync(GetPropertyContext context);
        ValueTask HandleGetAllPropertiesAsync(GetAllPropertiesContext context);
#pragma warning restore
        /// <summary>
        /// The tuple mirrors the reply signature "u(ia{sv}av)": a uint, then a struct of an item
        /// id, its property dictionary and an array of child variants.
        /// </summary>
        ValueTask<(uint, (int, System.Collections.Generic.Dictionary<string, Tmds.DBus.Protocol.VariantValue>, Tmds.DBus.Protocol.VariantValue[]))> GetLayoutAsync(int parentId, int recursionDepth, string[] propertyNames);
        ValueTask<(int, System.Collections.Generic.Dictionary<string, Tmds.DBus.Protocol.VariantValue>)[]> GetGroupPropertiesAsync(int[] ids, string[] propertyNames);
        ValueTask<Tmds.DBus.Protocol.VariantValue> GetPropertyAsync(int id, string name);
        ValueTask EventAsync(int id, string eventId, Tmds.DBus.Protocol.VariantValue data, uint timestamp);
        /// <summary>
        /// The returned ids are written as an "ai" array by ReplyEventGroup.
        /// </summary>
        ValueTask<int[]> EventGroupAsync((int, string, Tmds.DBus.Protocol.VariantValue, uint)[] events);
        ValueTask<bool> AboutToShowAsync(int id);
        /// <summary>
        /// The two arrays are written one after the other, Item1 first, as the "aiai" reply.
        /// </summary>
        ValueTask<(int[], int[])> AboutToShowGroupAsync(int[] ids);

        internal static class Helper
        {
            /// <summary>
            /// Each name gives the number of its dbusmenuProperty member, which
            /// GetPropertyContext.Handle switches on. Names are compared case-sensitively, so
            /// "version" maps to 0.
            /// </summary>
            public static int GetPropertyValue(string propertyName) => propertyName switch
            {
                "Version" => (int)dbusmenuProperty.Version,
                "TextDirection" => (int)dbusmenuProperty.TextDirection,
                "Status" => (int)dbusmenuProperty.Status,
                "IconThemePath" => (int)dbusmenuProperty.IconThemePath,
                _ => (int)dbusmenuProperty.UnknownProperty,
            };
            /// <summary>
            /// Both member name and signature must match: a "GetLayout" call with any signature
            /// other than "iias" falls through to default, as does a Properties "Set" call. The
            /// handler object is passed to DBusMethod as state and cast back to IdbusmenuHandler
            /// inside each lambda, so the lambdas capture nothing.
            /// </summary>
            public static Tmds.DBus.Protocol.DBusHandler.DBusMethod FindMethodHandler(object handler, Tmds.DBus.Protocol.MethodContext context)
            {
                var request = context.Request;
                // Properties-interface requests are checked first and only ever resolve to Get or
                // GetAll, so a Properties call never reaches the menu-method table below.
                if (context.IsPropertiesInterfaceRequest)
                {
                    return (request.MemberAsString, request.SignatureAsString) switch
                    {
                        ("Get", "ss") => new DBusHandler.DBusMethod((o, c) => ((IdbusmenuHandler)o).HandleGetPropertyAsync(new GetPropertyContext(c)), handler),
#pragma warning disable
                        ("GetAll", "s") => new DBusHandler.DBusMethod((o, c) => ((IdbusmenuHandler)o).HandleGetAllPropertiesAsync(new GetAllPropertiesContext(c)), handler),
#pragma warning restore
                        _ => default,
                    };
                }

                return (request.MemberAsString, request.SignatureAsString) switch
                {
                    ("GetLayout", "iias") => new DBusHandler.DBusMethod((o, c) => HandleGetLayoutAsync((IdbusmenuHandler)o, c), handler),
                    ("GetGroupProperties", "aias") => new DBusHandler.DBusMethod((o, c) => HandleGetGroupPropertiesAsync((IdbusmenuHandler)o, c), handler),
                    ("GetProperty", "is") => new DBusHandler.DBusMethod((o, c) => HandleGetPropertyAsync((IdbusmenuHandler)o, c), handler),
                    ("Event", "isvu") => new DBusHandler.DBusMethod((o, c) => HandleEventAsync((IdbusmenuHandler)o, c), handler),
                    ("EventGroup", "a(isvu)") => new DBusHandler.DBusMethod((o, c) => HandleEventGroupAsync((IdbusmenuHandler)o, c), handler),
                    ("AboutToShow", "i") => new DBusHandler.DBusMethod((o, c) => HandleAboutToShowAsync((IdbusmenuHandler)o, c), handler),
                    ("AboutToShowGroup", "ai") => new DBusHandler.DBusMethod((o, c) => HandleAboutToShowGroupAsync((IdbusmenuHandler)o, c), handler),
                    _ => default,
                };
            }
            /// <summary>
            /// Decodes the "iias" body into parent id, recursion depth and property names before
            /// calling the handler. If the handler throws, the exception leaves this method before
            /// any reply is written. ConfigureAwait(false) lets the reply be sent on whichever
            /// thread completes the handler's task.
            /// </summary>
            async static private ValueTask HandleGetLayoutAsync(IdbusmenuHandler handler, Tmds.DBus.Protocol.MethodContext context)
            {
                var (parentId, recursionDepth, propertyNames) = MessageBodyReaders.Read_iias(context.Request);
                var result = await handler.GetLayoutAsync(parentId, recursionDepth, propertyNames).ConfigureAwait(false);
                ReplyGetLayout(context, result);
            }
            async static private ValueTask HandleGetGroupPropertiesAsync(IdbusmenuHandler handler, Tmds.DBus.Protocol.MethodContext context)
            {
                var (ids, propertyNames) = MessageBodyReaders.Read_aias(context.Request);
                var result = await handler.GetGroupPropertiesAsync(ids, propertyNames).ConfigureAwait(false);
                ReplyGetGroupProperties(context, result);
            }
            async static private ValueTask HandleGetPropertyAsync(IdbusmenuHandler handler, Tmds.DBus.Protocol.MethodContext context)
            {
                var (id, name) = MessageBodyReaders.Read_is(context.Request);
                var result = await handler.GetPropertyAsync(id, name).ConfigureAwait(false);
                ReplyGetProperty(context, result);
            }
            async static private ValueTask HandleEventAsync(IdbusmenuHandler handler, Tmds.DBus.Protocol.MethodContext context)
            {
                var (id, eventId, data, timestamp) = MessageBodyReaders.Read_isvu(context.Request);
                await handler.EventAsync(id, eventId, data, timestamp).ConfigureAwait(false);
                // Event returns nothing, so a reply writer with a null signature produces an
                // empty-bodied reply that only acknowledges the call.
                context.Reply(context.CreateReplyWriter(null).CreateMessage());
            }
            async static private ValueTask HandleEventGroupAsync(IdbusmenuHandler handler, Tmds.DBus.Protocol.MethodContext context)
            {
                // Reads the "a(isvu)" body as an array of (id, event id, data, timestamp) tuples,
                // the same shape EventGroupAsync accepts.
                var events = MessageBodyReaders.Read_arisvuz(context.Request);
                var result = await handler.EventGroupAsync(events).ConfigureAwait(false);
                ReplyEventGroup(context, result);
            }
            async static private ValueTask HandleAboutToShowAsync(IdbusmenuHandler handler, Tmds.DBus.Protocol.MethodContext context)
            {
                var id = MessageBodyReaders.Read_i(context.Request);
                var result = await handler.AboutToShowAsync(id).ConfigureAwait(false);
                ReplyAboutToShow(context, result);
            }
            async static private ValueTask HandleAboutToShowGroupAsync(IdbusmenuHandler handler, Tmds.DBus.Protocol.MethodContext context)
            {
                var ids = MessageBodyReaders.Read_ai(context.Request);
                var result = await handler.AboutToShowGroupAsync(ids).ConfigureAwait(false);
                ReplyAboutToShowGroup(context, result);
            }
            /// <summary>
            /// The signature passed to CreateReplyWriter must describe exactly what follows: the
            /// uint revision first, then the struct written by Write_riaesvavz.
            /// </summary>
            internal static void ReplyGetLayout(Tmds.DBus.Protocol.MethodContext context, (uint, (int, System.Collections.Generic.Dictionary<string, Tmds.DBus.Protocol.VariantValue>, Tmds.DBus.Protocol.VariantValue[])) result)
            {
                var writer = context.CreateReplyWriter("u(ia{sv}av)");
                writer.WriteUInt32(result.Item1);
                MessageWriterExtensions.Write_riaesvavz(ref writer, result.Item2);
                context.Reply(writer.CreateMessage());
            }

            /// <summary>
            /// Each (id, properties) pair becomes one "(ia{sv})" struct in the reply array.
            /// </summary>
            internal static void ReplyGetGroupProperties(Tmds.DBus.Protocol.MethodContext context, (int, System.Collections.Generic.Dictionary<string, Tmds.DBus.Protocol.VariantValue>)[] result)
            {
                var writer = context.CreateReplyWriter("a(ia{sv})");
                MessageWriterExtensions.Write_ariaesvz(ref writer, result);
                context.Reply(writer.CreateMessage());
            }

            /// <summary>
            /// The result is already a VariantValue, so it is written as-is under the "v"
            /// signature.
            /// </summary>
            internal static void ReplyGetProperty(Tmds.DBus.Protocol.MethodContext context, Tmds.DBus.Protocol.VariantValue result)
            {
                var writer = context.CreateReplyWriter("v");
                writer.WriteVariant(result);
                context.Reply(writer.CreateMessage());
            }

            internal static void ReplyEventGroup(Tmds.DBus.Protocol.MethodContext context, int[] result)
            {
                var writer = context.CreateReplyWriter("ai");
                writer.WriteArray(result);
                context.Reply(writer.CreateMessage());
            }

            internal static void ReplyAboutToShow(Tmds.DBus.Protocol.MethodContext context, bool result)
            {
                var writer = context.CreateReplyWriter("b");
                writer.WriteBool(result);
                context.Reply(writer.CreateMessage());
            }

            internal static void ReplyAboutToShowGroup(Tmds.DBus.Protocol.MethodContext context, (int[], int[]) result)
            {
                var writer = context.CreateReplyWriter("aiai");
                writer.WriteArray(result.Item1);
                writer.WriteArray(result.Item2);
                context.Reply(writer.CreateMessage());
            }
        }

        /// <summary>
        /// Holds the request for a Properties Get call and the property already decoded from its
        /// body, so an implementation can switch on Property or call Handle.
        /// </summary>
        public readonly struct GetPropertyContext : System.IDisposable
        {
            public Tmds.DBus.Protocol.MethodContext MethodContext { get; }
            public dbusmenuProperty Property { get; }
            public GetPropertyContext(Tmds.DBus.Protocol.MethodContext methodContext)
            {
                MethodContext = methodContext;
                var request = methodContext.Request;
                var reader = request.GetBodyReader();
                // The "ss" body starts with the interface name; reading and discarding it moves
                // the reader to the property name.
                reader.ReadStringAsSpan();
                // Names not known to GetPropertyValue become UnknownProperty, which Handle answers
                // with an error reply.
                Property = (dbusmenuProperty)IdbusmenuHandler.Helper.GetPropertyValue(reader.ReadString());
            }
            /// <summary>
            /// Disposing the context disposes the wrapped MethodContext, so no reply should be sent
            /// afterwards.
            /// </summary>
            public void Dispose()
            {
                MethodContext.Dispose();
            }
            /// <summary>
            /// Each Reply method wraps its value in a variant whose inner signature fits the
            /// property: u for Version, s for TextDirection and Status, as for IconThemePath.
            /// </summary>
            public void ReplyVersion(uint value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_u(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }
            public void ReplyTextDirection(string value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_s(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }
            public void ReplyStatus(string value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_s(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }
            public void ReplyIconThemePath(string[] value)
            {
                var writer = MethodContext.CreateReplyWriter("v");
                MessageWriterExtensions.Write_v_as(ref writer, value);
                MethodContext.Reply(writer.CreateMessage());
            }
            public void ReplyErrorUnknownProperty()
            {
                // Property is an enum, so the message holds the enum member's name; for an
                // unrecognised request that is UnknownProperty, not the name the caller sent.
                MethodContext.ReplyError("org.freedesktop.DBus.Error.UnknownProperty", $"Unknown property: {Property}");
            }
            /// <summary>
            /// Sends exactly one reply, either the property value or the error, and returns an
            /// already-completed ValueTask because all writing is synchronous.
            /// </summary>
            public ValueTask Handle(IdbusmenuProperties properties)
            {
                switch (Property)
                {
                    case dbusmenuProperty.Version:
                        ReplyVersion(properties.Version);
                        break;
                    case dbusmenuProperty.TextDirection:
                        ReplyTextDirection(properties.TextDirection);
                        break;
                    case dbusmenuProperty.Status:
                        ReplyStatus(properties.Status);
                        break;
                    case dbusmenuProperty.IconThemePath:
                        ReplyIconThemePath(properties.IconThemePath);
                        break;
                    default:
                        ReplyErrorUnknownProperty();
                        break;
                }
                return default;
            }
        }
        /// <summary>
        /// Wraps a Properties GetAll call; the interface-name argument in the body is not read.
        /// </summary>
        public readonly struct GetAllPropertiesContext : System.IDisposable
        {
            public Tmds.DBus.Protocol.MethodContext MethodContext { get; }
            public GetAllPropertiesContext(Tmds.DBus.Protocol.MethodContext methodContext)
            {
                MethodContext = methodContext;
            }
            public void Dispose()
            {
                MethodContext.Dispose();
            }
            /// <summary>
            /// Writes all four properties in a fixed order as one "a{sv}" dictionary, each entry a
            /// name string followed by a variant.
            /// </summary>
            public ValueTask Handle(IdbusmenuProperties properties)
            {
                var writer = MethodContext.CreateReplyWriter("a{sv}");
                // The marker returned here is passed to WriteDictionaryEnd so the writer can close
                // the array it opened.
                var dictionaryStart = writer.WriteDictionaryStart();
                writer.WriteDictionaryEntryStart();
                writer.WriteString("Version");
                MessageWriterExtensions.Write_v_u(ref writer, properties.Version);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("TextDirection");
                MessageWriterExtensions.Write_v_s(ref writer, properties.TextDirection);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("Status");
                MessageWriterExtensions.Write_v_s(ref writer, properties.Status);
                writer.WriteDictionaryEntryStart();
                writer.WriteString("IconThemePath");
                MessageWriterExtensions.Write_v_as(ref writer, properties.IconThemePath);
                writer.WriteDictionaryEnd(dictionaryStart);
                MethodContext.Reply(writer.CreateMessage());
                return default;
            }
#pragma warning disable
            /// <summary>
            /// Sends only the values that were supplied; for example Handle(status: "active")
            /// replies with a one-entry dictionary holding Status, and a call with no arguments
            /// replies with an empty dictionary. Version is nullable so that 0 can still be sent as
            /// a real value.
            /// </summary>
            public ValueTask Handle(string[] iconThemePath = null, string status = null, string textDirection = null, uint? version = default)
            {
                var writer = MethodContext.CreateReplyWriter("a{sv}");
                var dictionaryStart = writer.WriteDictionaryStart();
                // Entries are written in the order Version, TextDirection, Status, IconThemePath,
                // whatever the order of the parameters.
                if (version.HasValue)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("Version");
                    MessageWriterExtensions.Write_v_u(ref writer, version.Value);
                }
                if (textDirection is not null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("TextDirection");
                    MessageWriterExtensions.Write_v_s(ref writer, textDirection);
                }
                if (status is not null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("Status");
                    MessageWriterExtensions.Write_v_s(ref writer, status);
                }
                if (iconThemePath is not null)
                {
                    writer.WriteDictionaryEntryStart();
                    writer.WriteString("IconThemePath");
                    MessageWriterExtensions.Write_v_as(ref writer, iconThemePath);
                }
                // The dictionary is closed even when no entry was written, so the reply is always
                // a valid, possibly empty, "a{sv}".
                writer.WriteDictionaryEnd(dictionaryStart);
                MethodContext.Reply(writer.CreateMessage());
                return default;
            }
#pragma warning restore
        }
    }
}
