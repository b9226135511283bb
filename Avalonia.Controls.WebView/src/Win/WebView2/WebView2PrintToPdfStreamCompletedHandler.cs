/*
 * Receives the WebView2 print-to-PDF completion callback and turns it into a task. A failing code
 * faults Result, and success completes Result with a managed stream wrapping the COM stream.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Threading.Tasks;
using Avalonia.Controls.Win.Interop;
using Avalonia.Controls.Win.WebView2.Interop;

namespace Avalonia.Controls.Win.WebView2
{
    [GeneratedComClass]
    internal partial class WebView2PrintToPdfStreamCompletedHandler :
        CallbackBase,
        ICoreWebView2PrintToPdfStreamCompletedHandler
    {
        public TaskCompletionSource<Stream?> Result { get; } = new();

        public void Invoke(int errorCode, IComStream result)
        {
            if (errorCode != 0)
            {
                // Any nonzero code counts as failure. For a code that GetExceptionForHR does not
                // map to an exception, such as a positive value, a Win32Exception carrying the raw
                // code is used instead.
                Result.SetException(Marshal.GetExceptionForHR(errorCode) ?? new Win32Exception(errorCode));
                return;
            }
            else
            {
                Result.SetResult(new DataStreamFromComStream(result));
            }
        }
    }
}
