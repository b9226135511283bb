namespace Avalonia.DBus.Native;

// Opaque libdbus handles named by the declarations in DbusMethods.cs. They are only ever used
// behind pointers, so they have no fields; declaring them here keeps DBusMessage* and
// DBusConnection* bound to the native handles rather than to the managed classes.
internal struct DBusConnection { }

internal struct DBusMessage { }

internal struct DBusWatch { }

internal struct DBusTimeout { }

internal struct DBusMutex { }

internal struct DBusCondVar { }

internal struct DBusServer { }

internal struct DBusPendingCall { }
