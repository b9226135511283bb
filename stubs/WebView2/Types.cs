// Stand-in for the WebView2 SDK's value types (COREWEBVIEW2_COLOR, tagPOINT) and the process-failed and move-focus enums, with the SDK's values.
namespace Avalonia.Controls.Win.WebView2.Interop;

internal struct COREWEBVIEW2_COLOR
{
    public byte A;
    public byte R;
    public byte G;
    public byte B;
}

internal struct tagPOINT
{
    public int x;
    public int y;
}

internal enum COREWEBVIEW2_PROCESS_FAILED_KIND
{
    COREWEBVIEW2_PROCESS_FAILED_KIND_BROWSER_PROCESS_EXITED,
    COREWEBVIEW2_PROCESS_FAILED_KIND_RENDER_PROCESS_EXITED,
    COREWEBVIEW2_PROCESS_FAILED_KIND_RENDER_PROCESS_UNRESPONSIVE,
}

internal enum COREWEBVIEW2_MOVE_FOCUS_REASON
{
    COREWEBVIEW2_MOVE_FOCUS_REASON_PROGRAMMATIC,
    COREWEBVIEW2_MOVE_FOCUS_REASON_NEXT,
    COREWEBVIEW2_MOVE_FOCUS_REASON_PREVIOUS,
}
