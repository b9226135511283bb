using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBusIme.Fcitx.DBus
{
    /// <summary>
    /// Proxy for the org.fcitx.Fcitx.InputContext interface, as ObjectFactory creates it.
    /// </summary>
    sealed class InputContext : DBusObject
    {
        public InputContext(DBusConnection connection, string destination, ObjectPath path) : base (connection, destination, path)
        {
        }
    }
}
