/*
 * Serves D-Bus calls aimed at org.a11y.atspi.Event.Mouse and writes that interface's introspection
 * text. The shared dispatcher first requires that the target implements the mouse interface, then
 * looks up the member name. With no cases in the switch, each call that gets past the type check
 * ends in an UnknownMethod error. The metadata class returns that same dispatcher, lists three
 * signals (Abs, Rel and Button), and exposes no properties.
 */
using System;
using System.Buffers.Binary;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Avalonia.DBus;

namespace Avalonia.DBus.SourceGen.PrivateImplementationDoNoTouch
{
    internal sealed class OrgA11yAtspiEventMouseDispatcher : IDBusInterfaceCallDispatcher
    {
        private OrgA11yAtspiEventMouseDispatcher()
        {
        }

        /// <summary>
        /// The private constructor leaves this as the sole instance. It holds no fields, so one
        /// object serves every connection and target.
        /// </summary>
        internal static OrgA11yAtspiEventMouseDispatcher Instance { get; } = new();

        public async Task<DBusMessage?> Handle(IDBusConnection connection, object target, DBusMessage message)
        {
            // Message is checked before connection, so when both are null the exception names
            // message.
            ArgumentNullException.ThrowIfNull(message);
            ArgumentNullException.ThrowIfNull(connection);

            // Null targets fail this pattern too and get the UnknownInterface error.
            if (target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventMouse concrete)
            {
                return message.CreateError("org.freedesktop.DBus.Error.UnknownInterface", "Target does not implement interface org.a11y.atspi.Event.Mouse.");
            }

            // A null member becomes the empty string and falls through to UnknownMethod.
            var member = message.Member ?? string.Empty;

            switch (member)
            {
            }

            return message.CreateError("org.freedesktop.DBus.Error.UnknownMethod", "Unknown method");
        }

    }

    internal static class OrgA11yAtspiEventMouseHandlerMetadata
    {
        internal const string InterfaceName = "org.a11y.atspi.Event.Mouse";

        internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiEventMouseDispatcher.Instance;

        internal static void WriteIntrospectionXml(StringBuilder sb, string indent)
        {
            // Computed once and reused by every signal. For an indent of four spaces, signal lines
            // start at six and arg lines, which add two literal spaces, start at eight.
            var memberIndent = indent + "  ";
            sb.Append(indent).Append("<interface name=\"").Append(InterfaceName).AppendLine("\">");
            // Abs and Rel share one argument list: an unnamed string, integers x and y, an unnamed
            // variant, and the properties map from string to variant.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Abs").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("x").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("y").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Rel has the same five arguments as Abs; only the signal name differs.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Rel").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("x").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("y").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Button differs from Abs and Rel by naming every argument except the variant: detail,
            // mouse_x, mouse_y and properties.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Button").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" name=\"").Append("detail").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("mouse_x").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("mouse_y").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Closes with the outer indent so it lines up with the opening interface line.
            sb.Append(indent).AppendLine("</interface>");
        }

        private static DBusVariant? TryGetProperty(object target, string propertyName)
        {
            ArgumentNullException.ThrowIfNull(propertyName);

            return null;
        }

        internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
        {
            ArgumentNullException.ThrowIfNull(propertyName);

            // The trailing && false makes this false for any target or property name.
            return target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventMouse concrete && false;
        }

        internal static System.Collections.Generic.IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target)
        {
            // Each call builds a fresh empty map with ordinal keys, so the interface reports no
            // properties.
            var result = new System.Collections.Generic.Dictionary<string, DBusVariant>(StringComparer.Ordinal);
            return result;
        }
    }
}
