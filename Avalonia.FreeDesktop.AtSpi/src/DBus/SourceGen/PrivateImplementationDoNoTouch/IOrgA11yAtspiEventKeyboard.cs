/*
 * Serves D-Bus calls aimed at org.a11y.atspi.Event.Keyboard and writes that interface's
 * introspection text. Calls reach one shared dispatcher. It answers targets of the wrong type with
 * UnknownInterface, and because its member switch has no cases, it answers every other call with
 * UnknownMethod. The metadata class returns that dispatcher, emits the single Modifiers signal,
 * and reports no properties: setting yields false and the full map is empty.
 */
using System;
using System.Buffers.Binary;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Avalonia.DBus;

namespace Avalonia.DBus.SourceGen.PrivateImplementationDoNoTouch
{
    internal sealed class OrgA11yAtspiEventKeyboardDispatcher : IDBusInterfaceCallDispatcher
    {
        private OrgA11yAtspiEventKeyboardDispatcher()
        {
        }

        internal static OrgA11yAtspiEventKeyboardDispatcher Instance { get; } = new();

        public async Task<DBusMessage?> Handle(IDBusConnection connection, object target, DBusMessage message)
        {
            ArgumentNullException.ThrowIfNull(message);
            ArgumentNullException.ThrowIfNull(connection);

            // A null target also fails this pattern test, so it gets the UnknownInterface reply
            // rather than an exception. The type is checked before the member name.
            if (target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventKeyboard concrete)
            {
                return message.CreateError("org.freedesktop.DBus.Error.UnknownInterface", "Target does not implement interface org.a11y.atspi.Event.Keyboard.");
            }

            // A missing member name becomes the empty string, which ends in the UnknownMethod
            // reply like any other name.
            var member = message.Member ?? string.Empty;

            switch (member)
            {
            }

            return message.CreateError("org.freedesktop.DBus.Error.UnknownMethod", "Unknown method");
        }

    }

    internal static class OrgA11yAtspiEventKeyboardHandlerMetadata
    {
        internal const string InterfaceName = "org.a11y.atspi.Event.Keyboard";

        internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiEventKeyboardDispatcher.Instance;

        internal static void WriteIntrospectionXml(StringBuilder sb, string indent)
        {
            // Signals go two spaces under the interface line and their args two spaces more, so an
            // indent of two spaces puts signals at four and args at six.
            var memberIndent = indent + "  ";
            sb.Append(indent).Append("<interface name=\"").Append(InterfaceName).AppendLine("\">");
            sb.Append(memberIndent).Append("<signal name=\"").Append("Modifiers").AppendLine("\">");
            // Arg types are D-Bus signature codes: s is a string, i a 32-bit integer, v a variant,
            // and a{sv} a map from string to variant. Only the two modifier integers and the map
            // get a name attribute.
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("previous_modifiers").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").Append(" name=\"").Append("current_modifiers").Append("\"").AppendLine("/>");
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

            // Joining the pattern test with false makes the result false for every target and
            // name, so no property is writable here.
            return target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventKeyboard concrete && false;
        }

        internal static System.Collections.Generic.IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target)
        {
            var result = new System.Collections.Generic.Dictionary<string, DBusVariant>(StringComparer.Ordinal);
            return result;
        }
    }
}
