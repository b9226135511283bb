using System;
using MicroCom.Runtime;

namespace Avalonia.Native.Interop
{
    /// <summary>
    /// A string owned by the other side: Pointer is its UTF-8 bytes, Length their count.
    /// </summary>
    internal unsafe interface IAvnString : IUnknown
    {
        void* Pointer();
        int Length();
    }

    internal static unsafe class AvnStringExtensions
    {
        extension(IAvnString str)
        {
            /// <summary>
            /// The managed copy of the string; null when no string object or no bytes came back.
            /// </summary>
            public string String
            {
                get
                {
                    var bytes = str == null ? null : (byte*)str.Pointer();
                    return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes, str.Length());
                }
            }
        }
    }

    internal interface IAvnActionCallback : IUnknown
    {
        void Run();
    }

    internal interface IAvnTopLevel : IUnknown
    {
        IntPtr ObtainNSViewHandle();
        IntPtr ObtainNSViewHandleRetained();
    }

    internal interface IAvnWindowBase : IAvnTopLevel
    {
        IntPtr ObtainNSWindowHandle();
        IntPtr ObtainNSWindowHandleRetained();
    }

    internal interface IAvnStoreKit : IUnknown
    {
        void RequestPurchase(string purchaseId);
        void RestoreCompletedTransactions();
        int IsAuthorizedForPayments();
        int RequestMicrophoneAccess();
        int RequestCameraAccess();
        IAvnString AppStoreReceiptURL { get; }
        void SignInWithAppleID();
        int SignInWithBrowser(string url, string callbackScheme);
    }

    internal interface IAvnPurchaseTransaction : IUnknown
    {
        IAvnString ProductID { get; }
        IAvnString TransactionID { get; }
        IAvnString Error { get; }
        AvnPaymentTransactionState State { get; }
    }

    internal interface IAvnPlatformSettings : IUnknown
    {
        AvnPlatformThemeVariant PlatformTheme { get; }
        uint AccentColor { get; }
        void RegisterColorsChange(IAvnActionCallback callback);
    }

    internal interface IAvnPlatformRenderTimer : IUnknown
    {
        int RegisterTick(IAvnActionCallback callback);
        void Start();
        void Stop();
        int RunsInBackground();
    }

    internal interface IAvnPlatformBehaviorInhibition : IUnknown
    {
        void SetInhibitAppSleep(int inhibitAppSleep, string reason);
    }

    internal interface IAvnMetalRenderTarget : IUnknown
    {
        IAvnMetalRenderingSession BeginDrawing();
    }

    /// <summary>
    /// A frame being drawn with Metal; the managed side only hands it on.
    /// </summary>
    internal interface IAvnMetalRenderingSession : IUnknown
    {
    }
}
