/*
 * Extension methods that turn a D-Bus service into fcitx proxy objects at a given object path,
 * each reusing the service's connection and its bus name as the call destination.
 */
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBusIme.Fcitx.DBus
{
    static class ObjectFactory
    {
        public static InputContext CreateInputContext(this DBusService service, ObjectPath path)
            => new InputContext(service.Connection, service.Name, path);
        
        public static InputMethod CreateInputMethod(this DBusService service, ObjectPath path)
            => new InputMethod(service.Connection, service.Name, path);
        
        /// <summary>
        /// InputContext1 and InputMethod1 are separate proxy types from InputContext and
        /// InputMethod; InputMethod1 calls the org.fcitx.Fcitx.InputMethod1 interface.
        /// </summary>
        public static InputContext1 CreateInputContext1(this DBusService service, ObjectPath path)
            => new InputContext1(service.Connection, service.Name, path);
        
        public static InputMethod1 CreateInputMethod1(this DBusService service, ObjectPath path)
            => new InputMethod1(service.Connection, service.Name, path);
    }
}
