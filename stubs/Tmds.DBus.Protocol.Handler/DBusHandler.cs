// Stand-in for Tmds.DBus.Protocol.DBusHandler, the D-Bus code generator's helper that the served
// Tmds.DBus.Protocol package lacks: only DBusMethod, which the handlers' FindMethodHandler returns.
using System;
using System.Threading.Tasks;

namespace Tmds.DBus.Protocol;

public static class DBusHandler
{
    /// <summary>
    /// A found method: its body and the handler object it runs on. The default value means that no
    /// method matched the request.
    /// </summary>
    public readonly struct DBusMethod
    {
        private readonly Func<object?, MethodContext, ValueTask>? _method;
        private readonly object? _handler;

        public DBusMethod(Func<object?, MethodContext, ValueTask> method, object? handler)
        {
            _method = method;
            _handler = handler;
        }

        public bool IsFound => _method is not null;

        public ValueTask InvokeAsync(MethodContext context) => _method!(_handler, context);
    }
}
