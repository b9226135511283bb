/*
 * Describes the org.a11y.atspi.Event.Window interface to D-Bus. It names the interface, hands back
 * the dispatcher that serves its calls, and writes introspection text for its nineteen signals.
 * Every signal is written by the same seven appends: an opening signal line, five arg lines and a
 * closing line, all padded from one memberIndent. The first signal, PropertyChange, names its
 * leading string property; every later one leaves all but the final properties map unnamed.
 * Setting a property returns false and the full property map is empty.
 */
using System;
using System.Buffers.Binary;
using System.Runtime.CompilerServices;
using System.Text;
using Avalonia.DBus;

namespace Avalonia.DBus.SourceGen.PrivateImplementationDoNoTouch
{
    internal static class OrgA11yAtspiEventWindowHandlerMetadata
    {
        /// <summary>
        /// Written verbatim into the interface line below. D-Bus interface names are dot-separated
        /// identifiers, so this literal contains nothing that needs XML escaping.
        /// </summary>
        internal const string InterfaceName = "org.a11y.atspi.Event.Window";

        /// <summary>
        /// Hands out OrgA11yAtspiEventWindowDispatcher.Instance instead of constructing a handler
        /// here.
        /// </summary>
        internal static IDBusInterfaceCallDispatcher CreateHandler() => OrgA11yAtspiEventWindowDispatcher.Instance;

        internal static void WriteIntrospectionXml(StringBuilder sb, string indent)
        {
            // Built once and reused by all nineteen signals. With an indent of four spaces, signal
            // lines get six and arg lines, which add two literal spaces, get eight. Changing the
            // step here shifts every signal but not the interface lines, which use indent
            // directly.
            var memberIndent = indent + "  ";
            // AppendLine ends each line with Environment.NewLine, so the text's line endings
            // follow the platform. The caller's indent is the only padding before the interface
            // element.
            sb.Append(indent).Append("<interface name=\"").Append(InterfaceName).AppendLine("\">");
            // PropertyChange is the only Window signal whose first string argument has a name,
            // property. Its other args match the rest: two 32-bit integers, a variant, and the
            // string-to-variant map named properties.
            sb.Append(memberIndent).Append("<signal name=\"").Append("PropertyChange").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").Append(" name=\"").Append("property").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Minimize starts the run of signals with the plain layout: every argument is typed,
            // but only the map is named.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Minimize").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Maximize has the same signature, siiva{sv} when the five type codes are read in
            // order.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Maximize").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Restore: signal names go in unescaped, so a literal here must stay free of quotes,
            // ampersands and angle brackets to keep the text well formed.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Restore").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Close: each block closes its own signal line before the next opens. Dropping a
            // closing append would nest the next signal inside this one.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Close").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Create: signals appear in the output in code order, so moving a block moves it in
            // the introspection text.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Create").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Reparent uses the same four-types-plus-map argument list. A change to that layout
            // has to be made in each block separately, as nothing is shared between them.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Reparent").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // DesktopCreate: arg lines are memberIndent plus two literal spaces, which keeps args
            // one step inside their signal.
            sb.Append(memberIndent).Append("<signal name=\"").Append("DesktopCreate").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // DesktopDestroy has exactly the argument list of DesktopCreate.
            sb.Append(memberIndent).Append("<signal name=\"").Append("DesktopDestroy").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Destroy: a name attribute appears only where an Append of name= is written, which
            // here is just the final map.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Destroy").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Activate: the variant argument, type v, can hold any D-Bus value and is left
            // unnamed, like the string and integers before it.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Activate").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Deactivate follows Activate with the same five arguments.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Deactivate").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Raise: the integer args are type i, which D-Bus defines as signed 32-bit, not the
            // unsigned u.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Raise").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Lower has the same layout. The map type a{sv} is an array of dictionary entries with
            // string keys and variant values.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Lower").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Move has the same five arguments. The integers carry no names here, so nothing in
            // this text tells the two apart except their position.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Move").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Resize has an argument list identical to Move's.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Resize").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Shade has the same layout as every signal after PropertyChange.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Shade").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // uUshade is emitted with exactly this spelling and casing, as literal text.
            sb.Append(memberIndent).Append("<signal name=\"").Append("uUshade").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Restyle is the last signal; the interface closing line follows it directly.
            sb.Append(memberIndent).Append("<signal name=\"").Append("Restyle").AppendLine("\">");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("s").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("i").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("v").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).Append("  <arg type=\"").Append("a{sv}").Append("\"").Append(" name=\"").Append("properties").Append("\"").AppendLine("/>");
            sb.Append(memberIndent).AppendLine("</signal>");
            // Uses the outer indent, not memberIndent, so it lines up with the opening interface
            // line. Any signal added after this line would fall outside the interface.
            sb.Append(indent).AppendLine("</interface>");
        }

        private static DBusVariant? TryGetProperty(object target, string propertyName)
        {
            ArgumentNullException.ThrowIfNull(propertyName);

            return null;
        }

        internal static bool TrySetProperty(object target, string propertyName, object? propertyValue)
        {
            // A null property name throws before the result is computed, even though no name can
            // succeed.
            ArgumentNullException.ThrowIfNull(propertyName);

            // The trailing && false makes this false for every target and property name, so no
            // Window property can be set.
            return target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventWindow concrete && false;
        }

        internal static System.Collections.Generic.IReadOnlyDictionary<string, DBusVariant> GetAllProperties(object target)
        {
            // Every call returns a new, empty dictionary keyed with ordinal string comparison, so
            // callers can mutate it without affecting later calls.
            var result = new System.Collections.Generic.Dictionary<string, DBusVariant>(StringComparer.Ordinal);
            return result;
        }
    }
}
