/*
 * Windows Runtime async states, each pinned to an explicit native value.
 */
namespace Avalonia.Controls.Win.Interop
{
    internal enum AsyncStatus
    {
        Started = 0,
        Completed = 1,
        Canceled = 2,
        Error = 3
    }
}
