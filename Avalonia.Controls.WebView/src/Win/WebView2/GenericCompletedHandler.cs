using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Avalonia.Controls.Win.WebView2
{
    /// <summary>
    /// Base of the managed callbacks handed to WebView2.
    /// </summary>
    internal abstract class CallbackBase
    {
    }

    /// <summary>
    /// Completes Result when WebView2 invokes the callback: a zero HRESULT gives the result, any other
    /// faults the task.
    /// </summary>
    internal class GenericCompletedHandler<T> : CallbackBase
    {
        public TaskCompletionSource<T> Result { get; } = new();

        public void Invoke(int errorCode, T result)
        {
            // GetExceptionForHR returns null for non-negative codes such as S_FALSE.
            if (errorCode != 0)
                Result.SetException(Marshal.GetExceptionForHR(errorCode) ?? new Win32Exception(errorCode));
            else
                Result.SetResult(result);
        }
    }
}
