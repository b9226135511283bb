using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBusIme.Fcitx.DBus
{
    /// <summary>
    /// Proxy for the org.fcitx.Fcitx.InputContext1 interface, as ObjectFactory creates it.
    /// </summary>
    sealed class InputContext1 : DBusObject
    {
        public InputContext1(DBusConnection connection, string destination, ObjectPath path) : base (connection, destination, path)
        {
        }
    }
}
