/*
 * Adapts the native store-kit interface to IStoreKit by forwarding each call to the wrapped
 * object. Integer results become booleans, and a null receipt URL string becomes an empty one.
 */
using Avalonia.Native.Interop;
using Avalonia.Controls.Platform;

namespace Avalonia.Native;

internal class StoreKit : IStoreKit
{
    /// <summary>
    /// Every member forwards through this object, set once in the constructor.
    /// </summary>
    private readonly IAvnStoreKit _storeKit;

    public StoreKit(IAvnStoreKit storeKit)
    {
        _storeKit = storeKit;
    }

    public void RequestPurchase(string purchaseId)
    {
        _storeKit.RequestPurchase(purchaseId);
    }

    public void RestoreCompletedTransactions()
    {
        _storeKit.RestoreCompletedTransactions();
    }

    public bool IsAuthorizedForPayments()
    {
        // Any nonzero native result counts as true: 1 or -1 give true, 0 gives false.
        return _storeKit.IsAuthorizedForPayments() != 0;
    }

    public bool RequestMicrophoneAccess()
    {
        return _storeKit.RequestMicrophoneAccess() != 0;
    }

    public bool RequestCameraAccess()
    {
        return _storeKit.RequestCameraAccess() != 0;
    }

    public string GetAppStoreReceiptUrl()
    {
        // Falls back to string.Empty when the native String is null, so this never returns null.
        return _storeKit.AppStoreReceiptURL.String ?? string.Empty;
    }

    public void SignInWithAppleID()
    {
        _storeKit.SignInWithAppleID();
    }

    public void SignInWithBrowser(string url, string callbackScheme)
    {
        _storeKit.SignInWithBrowser(url, callbackScheme);
    }
}
