/*
 * Managed declarations for the libdbus C API: Cdecl callback delegate types that libdbus invokes,
 * enums whose numeric values cross the native boundary, and structs laid out to match their native
 * counterparts field for field. Struct slots that hold C function pointers are typed nint, so a
 * delegate stored there must first be turned into a native pointer and kept reachable for as long
 * as libdbus may call it. Enum values must equal the C constants exactly, and struct fields must
 * keep their order, count and pointer size, because native code reads them by offset.
 */
#nullable enable

using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Avalonia.DBus.Native;
using Avalonia.DBus.Platform;

namespace Avalonia.DBus.Native;

/// <summary>
/// Callback that wakes a single waiter blocked on the given condition variable; Cdecl matches the C
/// calling convention libdbus uses for all callbacks in this file.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusCondVarWakeOneFunction(DBusCondVar* cond);

/// <summary>
/// Values are implicit and sequential (0, 1, 2), so inserting or reordering members would shift
/// them away from the libdbus constants.
/// </summary>
internal enum DBusDispatchStatus : uint
{
    DBUS_DISPATCH_DATA_REMAINS = 0,
    DBUS_DISPATCH_COMPLETE,
    DBUS_DISPATCH_NEED_MEMORY,
}

/// <summary>
/// Called by libdbus when a connection's dispatch status changes; DATA_REMAINS signals that queued
/// messages still need dispatching.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusDispatchStatusFunction(DBusConnection* connection, DBusDispatchStatus new_status, void* data);

/// <summary>
/// Releases the user data pointer handed to libdbus alongside a callback, once libdbus no longer
/// needs it.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusFreeFunction(void* data);

/// <summary>
/// Same signature as DBusObjectPathMessageFunction; kept as a separate type so filter handlers and
/// per-path handlers are not interchanged.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate DBusHandlerResult DBusHandleMessageFunction(DBusConnection* connection, DBusMessage* message, void* user_data);

/// <summary>
/// Returned to libdbus from message handlers: HANDLED = 0 stops further processing, NOT_YET_HANDLED
/// = 1 lets libdbus try other handlers, NEED_MEMORY = 2.
/// </summary>
internal enum DBusHandlerResult : uint
{
    DBUS_HANDLER_RESULT_HANDLED = 0,
    DBUS_HANDLER_RESULT_NOT_YET_HANDLED,
    DBUS_HANDLER_RESULT_NEED_MEMORY,
}

[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusMutexFreeFunction(DBusMutex* mutex);

/// <summary>
/// Non-recursive lock and unlock return a C boolean as uint, unlike the recursive variants below,
/// which return nothing; the two signature sets must not be swapped.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate uint DBusMutexLockFunction(DBusMutex* mutex);

[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate DBusMutex* DBusMutexNewFunction();

[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate uint DBusMutexUnlockFunction(DBusMutex* mutex);

[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusNewConnectionFunction(DBusServer* server, DBusConnection* new_connection, void* data);

/// <summary>
/// Invoked for messages addressed to an object path registered with a DBusObjectPathVTable.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate DBusHandlerResult DBusObjectPathMessageFunction(DBusConnection* connection, DBusMessage* message, void* user_data);

/// <summary>
/// Invoked when an object path registration is removed, giving the handler a chance to release its
/// user data.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusObjectPathUnregisterFunction(DBusConnection* connection, void* user_data);

/// <summary>
/// Native vtable for object path registration: two callback pointers followed by four reserved
/// pointers.
/// </summary>
internal struct DBusObjectPathVTable
{
    /// <summary>
    /// Holds a native pointer to a DBusObjectPathUnregisterFunction, or zero when none is supplied.
    /// </summary>
    public nint unregister_function;
    public nint message_function;
    /// <summary>
    /// Reserved slots exist only so the struct size matches what libdbus reads; leave them zero.
    /// </summary>
    public nint dbus_internal_pad1;
    public nint dbus_internal_pad2;
    public nint dbus_internal_pad3;
    public nint dbus_internal_pad4;
}

/// <summary>
/// Called once a pending method call completes, whether by reply or by timeout.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusPendingCallNotifyFunction(DBusPendingCall* pending, void* user_data);

[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusRecursiveMutexFreeFunction(DBusMutex* mutex);

[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusRecursiveMutexLockFunction(DBusMutex* mutex);

[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate DBusMutex* DBusRecursiveMutexNewFunction();

[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusRecursiveMutexUnlockFunction(DBusMutex* mutex);

/// <summary>
/// Watch and timeout callbacks receive the data pointer that was registered with them, so one
/// handler can serve several connections.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusRemoveTimeoutFunction(DBusTimeout* timeout, void* data);
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusRemoveWatchFunction(DBusWatch* watch, void* data);

/// <summary>
/// Opaque iterator state sized to match the native struct; the dummy fields are never interpreted
/// on the managed side.
/// </summary>
internal struct DBusSignatureIter
{
    public unsafe void* dummy1;
    public unsafe void* dummy2;
    public uint dummy8;
    public int dummy12;
    public int dummy17;
}

/// <summary>
/// Table of thread primitives passed to libdbus; only slots whose bits are set in mask are expected
/// to be filled.
/// </summary>
internal struct DBusThreadFunctions
{
    /// <summary>
    /// Combination of DBusThreadFunctionsMask bits describing which of the following pointers are
    /// valid.
    /// </summary>
    public uint mask;
    /// <summary>
    /// Each slot holds a native function pointer for the matching delegate type, such as
    /// DBusMutexNewFunction for mutex_new.
    /// </summary>
    public nint mutex_new;
    public nint mutex_free;
    public nint mutex_lock;
    public nint mutex_unlock;
    public nint condvar_new;
    public nint condvar_free;
    public nint condvar_wait;
    public nint condvar_wait_timeout;
    public nint condvar_wake_one;
    public nint condvar_wake_all;
    public nint recursive_mutex_new;
    public nint recursive_mutex_free;
    public nint recursive_mutex_lock;
    public nint recursive_mutex_unlock;
    /// <summary>
    /// Trailing padding keeps the struct the same size as its native layout.
    /// </summary>
    public nint padding1;
    public nint padding2;
    public nint padding3;
    public nint padding4;
}

internal enum DBusThreadFunctionsMask : uint
{
    DBUS_THREAD_FUNCTIONS_MUTEX_NEW_MASK = 1 << 0,
    DBUS_THREAD_FUNCTIONS_MUTEX_FREE_MASK = 1 << 1,
    DBUS_THREAD_FUNCTIONS_MUTEX_LOCK_MASK = 1 << 2,
    DBUS_THREAD_FUNCTIONS_MUTEX_UNLOCK_MASK = 1 << 3,
    DBUS_THREAD_FUNCTIONS_CONDVAR_NEW_MASK = 1 << 4,
    DBUS_THREAD_FUNCTIONS_CONDVAR_FREE_MASK = 1 << 5,
    DBUS_THREAD_FUNCTIONS_CONDVAR_WAIT_MASK = 1 << 6,
    DBUS_THREAD_FUNCTIONS_CONDVAR_WAIT_TIMEOUT_MASK = 1 << 7,
    DBUS_THREAD_FUNCTIONS_CONDVAR_WAKE_ONE_MASK = 1 << 8,
    DBUS_THREAD_FUNCTIONS_CONDVAR_WAKE_ALL_MASK = 1 << 9,
    DBUS_THREAD_FUNCTIONS_RECURSIVE_MUTEX_NEW_MASK = 1 << 10,
    DBUS_THREAD_FUNCTIONS_RECURSIVE_MUTEX_FREE_MASK = 1 << 11,
    DBUS_THREAD_FUNCTIONS_RECURSIVE_MUTEX_LOCK_MASK = 1 << 12,
    DBUS_THREAD_FUNCTIONS_RECURSIVE_MUTEX_UNLOCK_MASK = 1 << 13,
    /// <summary>
    /// All fourteen bits 0 through 13 combined, which is 2^14 − 1 = 16383 (0x3FFF).
    /// </summary>
    DBUS_THREAD_FUNCTIONS_ALL_MASK = DBUS_THREAD_FUNCTIONS_MUTEX_NEW_MASK
    | DBUS_THREAD_FUNCTIONS_MUTEX_FREE_MASK
    | DBUS_THREAD_FUNCTIONS_MUTEX_LOCK_MASK
    | DBUS_THREAD_FUNCTIONS_MUTEX_UNLOCK_MASK
    | DBUS_THREAD_FUNCTIONS_CONDVAR_NEW_MASK
    | DBUS_THREAD_FUNCTIONS_CONDVAR_FREE_MASK
    | DBUS_THREAD_FUNCTIONS_CONDVAR_WAIT_MASK
    | DBUS_THREAD_FUNCTIONS_CONDVAR_WAIT_TIMEOUT_MASK
    | DBUS_THREAD_FUNCTIONS_CONDVAR_WAKE_ONE_MASK
    | DBUS_THREAD_FUNCTIONS_CONDVAR_WAKE_ALL_MASK
    | DBUS_THREAD_FUNCTIONS_RECURSIVE_MUTEX_NEW_MASK
    | DBUS_THREAD_FUNCTIONS_RECURSIVE_MUTEX_FREE_MASK
    | DBUS_THREAD_FUNCTIONS_RECURSIVE_MUTEX_LOCK_MASK
    | DBUS_THREAD_FUNCTIONS_RECURSIVE_MUTEX_UNLOCK_MASK,
}

/// <summary>
/// Called when a timeout is enabled or disabled, so the main loop can start or stop its timer.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusTimeoutToggledFunction(DBusTimeout* timeout, void* data);

[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusWakeupMainFunction(void* data);

/// <summary>
/// Flags combine, for example READABLE | HANGUP = 1 | 8 = 9.
/// </summary>
[System.FlagsAttribute]
internal enum DBusWatchFlags : uint
{
    DBUS_WATCH_READABLE = 1 << 0,
    DBUS_WATCH_WRITABLE = 1 << 1,
    DBUS_WATCH_ERROR = 1 << 2,
    DBUS_WATCH_HANGUP = 1 << 3,
}

/// <summary>
/// Called when a watch is enabled or disabled, so the poll set can add or drop its file descriptor.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal unsafe delegate void DBusWatchToggledFunction(DBusWatch* watch, void* data);

/// <summary>
/// A va_list represented as a single pointer-sized value.
/// </summary>
internal struct __va_list
{
    public nint _0;
}

internal struct __va_list_tag
{
    public nint _0;
}
