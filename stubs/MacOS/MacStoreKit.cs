// Stand-in for StoreKit on macOS (billing and sign-in are not rebuilt). It answers unpaid: payments
// are not authorised and every purchase ends Failed with an error, unless the caller itself sets
// PaymentsAuthorized. There is no App Store receipt, no camera or microphone, and no sign-in.
using System;
using System.Collections.Generic;
using Avalonia.Native.Interop;

namespace MacOS.Stubs
{
    internal sealed class MacStoreKit : NativeObject, IAvnStoreKit
    {
        public bool PaymentsAuthorized { get; set; }

        /// <summary>The transactions the store has reported, in order.</summary>
        public List<MacPurchaseTransaction> Transactions { get; } = new();

        public void RequestPurchase(string purchaseId)
        {
            Transactions.Add(PaymentsAuthorized
                ? new MacPurchaseTransaction(purchaseId, AvnPaymentTransactionState.Purchased, Guid.NewGuid().ToString("N"), null)
                : new MacPurchaseTransaction(purchaseId, AvnPaymentTransactionState.Failed, null, "Payments are not authorized on this device."));
        }

        public void RestoreCompletedTransactions()
        {
            foreach (var t in Transactions.ToArray())
            {
                if (t.StateValue == AvnPaymentTransactionState.Purchased)
                    Transactions.Add(new MacPurchaseTransaction(t.ProductId, AvnPaymentTransactionState.Restored, t.TransactionId, null));
            }
        }

        public int IsAuthorizedForPayments() => PaymentsAuthorized ? 1 : 0;

        public int RequestMicrophoneAccess() => 0;

        public int RequestCameraAccess() => 0;

        public IAvnString AppStoreReceiptURL => null;

        public void SignInWithAppleID()
        {
        }

        public int SignInWithBrowser(string url, string callbackScheme) => 0;
    }

    internal sealed class MacPurchaseTransaction(string productId, AvnPaymentTransactionState state, string transactionId, string error)
        : NativeObject, IAvnPurchaseTransaction
    {
        public string ProductId => productId;
        public string TransactionId => transactionId;
        public AvnPaymentTransactionState StateValue => state;

        public IAvnString ProductID => MacString.Create(productId);
        public IAvnString TransactionID => MacString.Create(transactionId);
        public IAvnString Error => MacString.Create(error);
        public AvnPaymentTransactionState State => state;
    }
}
