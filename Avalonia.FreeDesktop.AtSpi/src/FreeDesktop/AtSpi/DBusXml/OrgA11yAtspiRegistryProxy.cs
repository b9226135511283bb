/*
 * Client proxy for an AT-SPI registry object on a D-Bus connection. Every call targets the
 * destination and object path fixed at construction, and the interface name defaults to
 * "org.a11y.atspi.Registry" unless one is given. Property reads go through the standard
 * org.freedesktop.DBus.Properties interface and are unpacked into a plain properties object by
 * ReadProperties. Registry methods forward their arguments unchanged. Each Watch method subscribes
 * to one signal and returns the IDisposable from SubscribeAsync.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

using Avalonia.DBus;

namespace Avalonia.FreeDesktop.AtSpi.DBusXml
{
    internal class OrgA11yAtspiRegistryProxy
    {
        private const string DefaultInterface = "org.a11y.atspi.Registry";
        private readonly string _interface;
        private readonly IDBusConnection _connection;
        private readonly string _destination;
        private readonly DBusObjectPath _path;
        
        public OrgA11yAtspiRegistryProxy(IDBusConnection connection, string destination, DBusObjectPath path)
            : this(connection, destination, path, DefaultInterface)
        {
        }
        /// <summary>
        /// The interface name is used for method calls and signal subscriptions, as the first
        /// argument to Properties Get/GetAll, and as the filter for PropertiesChanged.
        /// </summary>
        public OrgA11yAtspiRegistryProxy(IDBusConnection connection, string destination, DBusObjectPath path, string iface)
        {
            _connection = connection;
            _destination = destination;
            _path = path;
            _interface = iface;
        }


        public async Task<uint> GetVersionPropertyAsync()
        {
            // Properties.Get replies with one variant wrapping the value, so it is unwrapped
            // before the unboxing cast, which throws unless the value is a boxed uint.
            var message = await _connection.CallMethodAsync(_destination, _path, "org.freedesktop.DBus.Properties", "Get",CancellationToken.None,_interface, "version") ;
            return (uint)((DBusVariant)message.Body[0]).Value;
        }
        public async Task<OrgA11yAtspiRegistryProperties> GetAllPropertiesAsync()
        {
            var message = await _connection.CallMethodAsync(_destination, _path, "org.freedesktop.DBus.Properties", "GetAll",CancellationToken.None,_interface);
            return ReadProperties((Dictionary<string, DBusVariant>)message.Body[0]);
        }
        /// <summary>
        /// Only the "version" key is recognised and other keys are ignored; an absent key leaves
        /// its default. Example: {"version": 5} gives Version = 5 and changed = ["Version"], while
        /// an empty dictionary gives Version = 0 and no changes. The changed list holds C# property
        /// names, not D-Bus names.
        /// </summary>
        private static OrgA11yAtspiRegistryProperties ReadProperties(Dictionary<string, DBusVariant> values, List<string>? changed = null)
        {
            var ret = new OrgA11yAtspiRegistryProperties();
            foreach (var pair in values)
            {
                switch (pair.Key)
                {
                    case "version":
                        ret.Version = (uint)pair.Value.Value;
                        changed?.Add("Version");
                        break;
                }
            }
            return ret;
        }
        public Task<IDisposable> WatchPropertiesChangedAsync(Action<OrgA11yAtspiRegistryProperties,string[],string[]> handler, string sender, bool emitOnCapturedContext = true)
        {
            // With emitOnCapturedContext set, the SynchronizationContext current at subscription
            // time is handed to SubscribeAsync; otherwise null is passed.
            return _connection.SubscribeAsync(sender, _path, "org.freedesktop.DBus.Properties", "PropertiesChanged", message =>
            {
                // The PropertiesChanged body is (interface name, changed values, invalidated
                // names). Signals for other interfaces on the same path are dropped, using an
                // ordinal comparison.
                if (!string.Equals((string)message.Body[0],_interface,StringComparison.Ordinal))
                    return Task.CompletedTask;
                var changed = new List<string>();
                var values = ReadProperties((Dictionary<string, DBusVariant>)message.Body[1],changed);

                var invalidatedProps = (List<string>)message.Body[2];
                // The second handler argument holds the invalidated D-Bus names as sent, and the
                // third holds the C# names of the properties present in the signal.
                handler(values,invalidatedProps.ToArray(),changed.ToArray());
                return Task.CompletedTask;
            }, emitOnCapturedContext ? SynchronizationContext.Current : null);
        }

        /// <summary>
        /// Without an explicit sender, signals are matched against the proxy's own destination.
        /// </summary>
        public Task<IDisposable> WatchPropertiesChangedAsync(Action<OrgA11yAtspiRegistryProperties,string[],string[]> handler, bool emitOnCapturedContext = true) => WatchPropertiesChangedAsync(handler, _destination, emitOnCapturedContext);
        public async Task RegisterEventAsync(string @event, List<string> properties, string appBusName)
        {
            await _connection.CallMethodAsync(_destination, _path, _interface, "RegisterEvent", CancellationToken.None, @event, properties, appBusName);
        }
        public async Task DeregisterEventAsync(string @event)
        {
            await _connection.CallMethodAsync(_destination, _path, _interface, "DeregisterEvent", CancellationToken.None, @event);
        }
        public async Task<List<AtSpiEventListener>> GetRegisteredEventsAsync()
        {
            var message = await _connection.CallMethodAsync(_destination, _path, _interface, "GetRegisteredEvents", CancellationToken.None);
            // The reply body holds a list of structs, each converted by
            // AtSpiEventListener.FromDbusStruct in reply order.
            return new List<AtSpiEventListener>(((List<DBusStruct>)message.Body[0]).Select(item =>
            {
                return AtSpiEventListener.FromDbusStruct(item);
            }));
        }
 

        public Task<IDisposable> WatchEventListenerRegisteredAsync(Action<string,string,List<string>> handler, string sender, bool emitOnCapturedContext = true)
        {
            return _connection.SubscribeAsync(sender, _path, _interface, "EventListenerRegistered", message =>
            {
                var busName = (string)message.Body[0];
                // The object path is read as a plain string and passed to the handler as one.
                var path = (string)message.Body[1];

                var events = (List<string>)message.Body[2];
                handler(busName,path,events);
                return Task.CompletedTask;
            }, emitOnCapturedContext ? SynchronizationContext.Current : null);
        }

        public Task<IDisposable> WatchEventListenerRegisteredAsync(Action<string,string,List<string>> handler, bool emitOnCapturedContext = true) => WatchEventListenerRegisteredAsync(handler, _destination, emitOnCapturedContext);
        public Task<IDisposable> WatchEventListenerDeregisteredAsync(Action<string,string> handler, string sender, bool emitOnCapturedContext = true)
        {
            return _connection.SubscribeAsync(sender, _path, _interface, "EventListenerDeregistered", message =>
            {
                var busName = (string)message.Body[0];
                var path = (string)message.Body[1];
    
                handler(busName,path);
                return Task.CompletedTask;
            }, emitOnCapturedContext ? SynchronizationContext.Current : null);
        }

        public Task<IDisposable> WatchEventListenerDeregisteredAsync(Action<string,string> handler, bool emitOnCapturedContext = true) => WatchEventListenerDeregisteredAsync(handler, _destination, emitOnCapturedContext);

   
        /// <summary>
        /// Version stays 0 when a reply or signal does not carry it.
        /// </summary>
        public class OrgA11yAtspiRegistryProperties
        {
            public uint Version { get; set; }
        }
    }
 
}
