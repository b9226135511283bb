using System.Runtime.InteropServices;
using Avalonia.Controls.Linux.Interop;

namespace Avalonia.Controls.Linux;

internal static partial class WpeRuntime
{
    /// <summary>
    /// Reads the message of a GError the caller owns and frees the error. A null error gives null.
    /// </summary>
    public static unsafe string? TakeErrorMessage(nint error)
    {
        if (error == nint.Zero)
            return null;
        var gerror = (GError*)error;
        var message = Marshal.PtrToStringUTF8(gerror->Message);
        WpeInterop.g_error_free(gerror);
        return message;
    }
}
