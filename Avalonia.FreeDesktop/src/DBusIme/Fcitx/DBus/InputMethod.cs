using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBusIme.Fcitx.DBus
{
    /// <summary>
    /// Proxy for the org.fcitx.Fcitx.InputMethod interface, as ObjectFactory creates it.
    /// </summary>
    sealed class InputMethod : DBusObject
    {
        public InputMethod(DBusConnection connection, string destination, ObjectPath path) : base (connection, destination, path)
        {
        }
    }
}
