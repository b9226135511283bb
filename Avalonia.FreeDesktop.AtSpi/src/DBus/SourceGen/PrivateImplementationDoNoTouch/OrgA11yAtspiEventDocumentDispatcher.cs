/*
 * Dispatches D-Bus calls for org.a11y.atspi.Event.Document through one shared, stateless instance.
 * It throws on a null message or connection and answers a target lacking the document interface
 * with UnknownInterface. Because no member is matched, every other call gets UnknownMethod.
 */
using System;
using System.Buffers.Binary;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Avalonia.DBus;

namespace Avalonia.DBus.SourceGen.PrivateImplementationDoNoTouch
{
    internal sealed class OrgA11yAtspiEventDocumentDispatcher : IDBusInterfaceCallDispatcher
    {
        private OrgA11yAtspiEventDocumentDispatcher()
        {
        }

        internal static OrgA11yAtspiEventDocumentDispatcher Instance { get; } = new();

        public async Task<DBusMessage?> Handle(IDBusConnection connection, object target, DBusMessage message)
        {
            ArgumentNullException.ThrowIfNull(message);
            ArgumentNullException.ThrowIfNull(connection);

            if (target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventDocument concrete)
            {
                return message.CreateError("org.freedesktop.DBus.Error.UnknownInterface", "Target does not implement interface org.a11y.atspi.Event.Document.");
            }

            // A null member becomes the empty string and ends the same way.
            var member = message.Member ?? string.Empty;

            switch (member)
            {
            }

            return message.CreateError("org.freedesktop.DBus.Error.UnknownMethod", "Unknown method");
        }

    }
}
