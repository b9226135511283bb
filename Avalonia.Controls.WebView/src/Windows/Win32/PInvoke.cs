using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.System.Memory;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.242+6450f6b19a.RR")]
internal static class PInvoke
{
    [DllImport("OLE32.dll", EntryPoint = "CoCreateInstance", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern unsafe HRESULT CoCreateInstance(Guid* rclsid, [Optional] IUnknown* pUnkOuter, CLSCTX dwClsContext, Guid* riid, void** ppv);

    [DllImport("KERNEL32.dll", EntryPoint = "CloseHandle", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL CloseHandle2(HANDLE hObject);

    [DllImport("KERNEL32.dll", EntryPoint = "WaitForSingleObject", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern WAIT_EVENT WaitForSingleObject2(HANDLE hHandle, uint dwMilliseconds);

    [DllImport("KERNEL32.dll", EntryPoint = "MapViewOfFile", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern MEMORY_MAPPED_VIEW_ADDRESS MapViewOfFile2(HANDLE hFileMappingObject, FILE_MAP dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, nuint dwNumberOfBytesToMap);

    [DllImport("KERNEL32.dll", EntryPoint = "UnmapViewOfFile", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL UnmapViewOfFile2(MEMORY_MAPPED_VIEW_ADDRESS lpBaseAddress);

    [DllImport("USER32.dll", EntryPoint = "GetWindowRect", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL GetWindowRect2(HWND hWnd, RECT* lpRect);

    [DllImport("USER32.dll", EntryPoint = "SetParent", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HWND SetParent2(HWND hWndChild, HWND hWndNewParent);

    [DllImport("USER32.dll", EntryPoint = "GetWindowLongW", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern int GetWindowLongW(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex);

    [DllImport("USER32.dll", EntryPoint = "SetWindowLongW", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern int SetWindowLongW(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex, int dwNewLong);

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL CloseHandle(HANDLE hObject)
    {
        Marshal.SetLastSystemError(0);
        BOOL result = CloseHandle2(hObject);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static WAIT_EVENT WaitForSingleObject(HANDLE hHandle, uint dwMilliseconds)
    {
        Marshal.SetLastSystemError(0);
        WAIT_EVENT result = WaitForSingleObject2(hHandle, dwMilliseconds);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static MEMORY_MAPPED_VIEW_ADDRESS MapViewOfFile(HANDLE hFileMappingObject, FILE_MAP dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, nuint dwNumberOfBytesToMap)
    {
        Marshal.SetLastSystemError(0);
        MEMORY_MAPPED_VIEW_ADDRESS result = MapViewOfFile2(hFileMappingObject, dwDesiredAccess, dwFileOffsetHigh, dwFileOffsetLow, dwNumberOfBytesToMap);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static BOOL UnmapViewOfFile(MEMORY_MAPPED_VIEW_ADDRESS lpBaseAddress)
    {
        Marshal.SetLastSystemError(0);
        BOOL result = UnmapViewOfFile2(lpBaseAddress);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return result;
    }

    internal static unsafe HRESULT CoCreateInstance<T>(in Guid rclsid, IUnknown* pUnkOuter, CLSCTX dwClsContext, out T* ppv)
        where T : unmanaged
    {
        Guid riid = typeof(T).GUID;
        HRESULT hr = CoCreateInstance(in rclsid, pUnkOuter, dwClsContext, in riid, out void* instance);
        ppv = (T*)instance;
        return hr;
    }

    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe HRESULT CoCreateInstance(in Guid rclsid, IUnknown* pUnkOuter, CLSCTX dwClsContext, in Guid riid, out void* ppv)
    {
        fixed (void** ppvLocal = &ppv)
        {
            fixed (Guid* riidLocal = &riid)
            {
                fixed (Guid* rclsidLocal = &rclsid)
                {
                    return CoCreateInstance(rclsidLocal, pUnkOuter, dwClsContext, riidLocal, ppvLocal);
                }
            }
        }
    }

    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetWindowRect(HWND hWnd, out RECT lpRect)
    {
        fixed (RECT* lpRectLocal = &lpRect)
        {
            return GetWindowRect(hWnd, lpRectLocal);
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe BOOL GetWindowRect(HWND hWnd, RECT* lpRect)
    {
        Marshal.SetLastSystemError(0);
        BOOL result = GetWindowRect2(hWnd, lpRect);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static HWND SetParent(HWND hWndChild, HWND hWndNewParent)
    {
        Marshal.SetLastSystemError(0);
        HWND result = SetParent2(hWndChild, hWndNewParent);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static int GetWindowLong(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex)
    {
        Marshal.SetLastSystemError(0);
        int result = GetWindowLongW(hWnd, nIndex);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static int SetWindowLong(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex, int dwNewLong)
    {
        Marshal.SetLastSystemError(0);
        int result = SetWindowLongW(hWnd, nIndex, dwNewLong);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return result;
    }
}
