// Stand-in for the framework's IStoreKit: the app-store and sign-in services of a platform (macOS StoreKit).
namespace Avalonia.Controls.Platform
{
    public interface IStoreKit
    {
        void RequestPurchase(string purchaseId);

        void RestoreCompletedTransactions();

        bool IsAuthorizedForPayments();

        bool RequestMicrophoneAccess();

        bool RequestCameraAccess();

        string GetAppStoreReceiptUrl();

        void SignInWithAppleID();

        void SignInWithBrowser(string url, string callbackScheme);
    }
}
