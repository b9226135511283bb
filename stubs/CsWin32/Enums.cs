// Stand-in for the CsWin32-generated enums this part names (CLSCTX, FILE_MAP, WINDOW_LONG_PTR_INDEX), with the one value it reads (GWL_EXSTYLE).
namespace Windows.Win32.System.Com
{
    [global::System.Flags]
    internal enum CLSCTX : uint
    {
    }
}

namespace Windows.Win32.System.Memory
{
    [global::System.Flags]
    internal enum FILE_MAP : uint
    {
    }
}

namespace Windows.Win32.UI.WindowsAndMessaging
{
    internal enum WINDOW_LONG_PTR_INDEX
    {
        GWL_EXSTYLE = -20,
    }
}
