/*
 * Serves D-Bus calls aimed at org.a11y.atspi.Event.Terminal and writes its introspection text. The
 * dispatcher only checks that the target implements the terminal interface. Since no member name
 * is matched, any call past that check gets UnknownMethod. The metadata class returns the shared
 * dispatcher and lists five change signals: LineChanged, ColumncountChanged, LinecountChanged,
 * ApplicationChanged and CharwidthChanged, all with the same five-argument layout. No property can
 * be set through it, and the full property map is empty.
 */
using System;
using System.Buffers.Binary;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Avalonia.DBus;

namespace Avalonia.DBus.SourceGen.PrivateImplementationDoNoTouch
{
    internal sealed class OrgA11yAtspiEventTerminalDispatcher : IDBusInterfaceCallDispatcher
    {
        private OrgA11yAtspiEventTerminalDispatcher()
        {
        }

        /// <summary>
        /// A single shared instance made by the static initializer. The constructor is private and
        /// the dispatcher holds no state.
        /// </summary>
        internal static OrgA11yAtspiEventTerminalDispatcher Instance { get; } = new();

        public async Task<DBusMessage?> Handle(IDBusConnection connection, object target, DBusMessage message)
        {
            // A null message or connection throws ArgumentNullException rather than returning an
            // error reply; message is tested first.
            ArgumentNullException.ThrowIfNull(message);
            ArgumentNullException.ThrowIfNull(connection);

            // This is tested before the member name, so a target of the wrong type, or a null one,
            // gets UnknownInterface whatever member the message names.
            if (target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventTerminal concrete)
            {
                return message.CreateError("org.freedesktop.DBus.Error.UnknownInterface", "Target does not implement interface org.a11y.atspi.Event.Terminal.");
            }

            // A null member is turned into the empty string so the switch gets a non-null value;
            // it then ends in UnknownMethod.
            var member = message.Member ?? string.Empty;

            switch (member)
            {
            }

            return message.CreateError("org.freedesktop.DBus.Error.UnknownMethod", "Unknown method");
        }

    }

    internal static class OrgA11yAtspiEventTerminalHandlerMetadata
    {
        internal const string InterfaceName = "org.a11y.atspi.Event.Terminal";

        internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiEventTerminalDispatcher.Instance;

        internal static void WriteIntrospectionXml(StringBuilder sb, string indent)
        {
            // With an empty indent, signals start at two spaces and their args at four, while the
            // interface line itself gets no padding.
            var memberIndent = indent + "  ";
            sb.Append(indent).Append("<interface name=\"").Append(InterfaceName).AppendLine("\">");
            // Unlike the mouse signals, no argument here except the final map carries a name.
            // Readers of this text therefore see only types: a string, two 32-bit integers, a
            // variant, and a string-to-variant map.
            sb.Append(memberIndent).Append("<signal name=\"").Append("LineChanged").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // ColumncountChanged repeats the LineChanged layout argument for argument.
            sb.Append(memberIndent).Append("<signal name=\"").Append("ColumncountChanged").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // LinecountChanged has the same layout. The signal name is emitted exactly as written
            // in the literal, so this casing is what introspection shows.
            sb.Append(memberIndent).Append("<signal name=\"").Append("LinecountChanged").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // ApplicationChanged keeps the shared signature of s, i, i, v and a{sv}.
            sb.Append(memberIndent).Append("<signal name=\"").Append("ApplicationChanged").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // CharwidthChanged is the last signal; its closing line must come before the interface
            // closes below.
            sb.Append(memberIndent).Append("<signal name=\"").Append("CharwidthChanged").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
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

            // Joined with false, this evaluates to false for every target and name, so no property
            // is ever set.
            return target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventTerminal concrete && false;
        }

        internal static System.Collections.Generic.IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target)
        {
            // A new empty map with ordinal key comparison is built per call; nothing is cached or
            // filled in.
            var result = new System.Collections.Generic.Dictionary<string, DBusVariant>(StringComparer.Ordinal);
            return result;
        }
    }
}
