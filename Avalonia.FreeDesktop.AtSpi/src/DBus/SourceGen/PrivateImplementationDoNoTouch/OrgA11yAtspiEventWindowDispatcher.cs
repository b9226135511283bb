/*
 * Answers every D-Bus call aimed at the window event interface with an error: UnknownInterface
 * when the target lacks the interface, otherwise UnknownMethod, since no method name is matched.
 */
using System;
using System.Threading.Tasks;
using Avalonia.FreeDesktop.AtSpi.DBusXml;

namespace Avalonia.DBus.SourceGen.PrivateImplementationDoNoTouch;

internal sealed class OrgA11yAtspiEventWindowDispatcher : IDBusInterfaceCallDispatcher
{
    private OrgA11yAtspiEventWindowDispatcher()
    {
    }

    /// <summary>
    /// One shared, stateless instance; the private constructor makes this the only way to get one.
    /// </summary>
    internal static OrgA11yAtspiEventWindowDispatcher Instance { get; } = new OrgA11yAtspiEventWindowDispatcher();

    public async Task<DBusMessage?> Handle(IDBusConnection connection, object target, DBusMessage message)
    {
        // The message is checked before the connection, so when both are null the exception names
        // the message.
        ArgumentNullException.ThrowIfNull(message);
        ArgumentNullException.ThrowIfNull(connection);
        if (target is not Avalonia.FreeDesktop.AtSpi.DBusXml.IOrgA11yAtspiEventWindow)
            return message.CreateError("org.freedesktop.DBus.Error.UnknownInterface", "Target does not implement interface org.a11y.atspi.Event.Window.");
        return message.CreateError("org.freedesktop.DBus.Error.UnknownMethod", "Unknown method");
    }
}
