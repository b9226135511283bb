// Stand-in for the CsWin32-generated flag enums this part names (CLSCTX, FILE_MAP, WINDOW_LONG_PTR_INDEX), with the Win32 values.
namespace Windows.Win32.System.Com
{
    [global::System.Flags]
    internal enum CLSCTX : uint
    {
        CLSCTX_INPROC_SERVER = 0x1,
        CLSCTX_INPROC_HANDLER = 0x2,
        CLSCTX_LOCAL_SERVER = 0x4,
        CLSCTX_ALL = 0x17,
    }
}

namespace Windows.Win32.System.Memory
{
    [global::System.Flags]
    internal enum FILE_MAP : uint
    {
        FILE_MAP_WRITE = 0x2,
        FILE_MAP_READ = 0x4,
        FILE_MAP_ALL_ACCESS = 0xF001F,
    }
}

namespace Windows.Win32.UI.WindowsAndMessaging
{
    internal enum WINDOW_LONG_PTR_INDEX
    {
        GWL_EXSTYLE = -20,
        GWL_STYLE = -16,
    }
}
