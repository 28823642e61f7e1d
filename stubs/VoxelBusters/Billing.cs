// Stand-in for VoxelBusters Native Plugins billing (VoxelBusters.NativePlugins): an unpaid store: products come from NPSettings, every purchase fails, restore finds nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED }
    public enum eBillingTransactionVerificationState { SUCCESS, FAILED }

    [Serializable]
    public class BillingProduct
    {
        public string Name { get; set; }
        public string ProductIdentifier { get; set; }
        public float Price { get; set; }
        public string LocalizedPrice { get; set; }
        public string CurrencyCode { get; set; }
        public string DeveloperPayload { get; set; }
    }

    [Serializable]
    public class BillingTransaction
    {
        public string ProductIdentifier { get; set; }
        public eBillingTransactionState TransactionState { get; set; }
        public eBillingTransactionVerificationState VerificationState { get; set; }
        public DateTime TransactionDateUTC { get; set; }
        public DateTime TransactionDateLocal { get; set; }
        public string TransactionIdentifier { get; set; }
        public string TransactionReceipt { get; set; }
        public string Error { get; set; }
    }

    public class Billing
    {
        public static event Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        static int transactions;

        public void RequestForBillingProducts(List<BillingProduct> products)
        {
            // The given products come back unchanged and at once, and a null list comes back as an
            // empty array, while the plugin asks the store for details such as localized prices.
            DidFinishRequestForBillingProductsEvent?.Invoke((products ?? new List<BillingProduct>()).ToArray(), null);
        }

        /// <summary>
        /// This is always false, while the plugin reports products already bought as true.
        /// </summary>
        public bool IsProductPurchased(BillingProduct product) => false;

        public void BuyProduct(BillingProduct product)
        {
            string id = product?.ProductIdentifier;
            EngineHost.Log("STORE: purchase " + id + " failed (no payment here)");
            DidFinishProductPurchaseEvent?.Invoke(Transaction(id, eBillingTransactionState.FAILED, eBillingTransactionVerificationState.FAILED, "Payment not available"));
        }

        public void RestorePurchases()
        {
            EngineHost.Log("STORE: restore purchases: none");
            DidFinishRestoringPurchasesEvent?.Invoke(new BillingTransaction[0], null);
        }

        // For tests only: the store reports a completed, verified purchase of productId.
        public void TestFinishPurchase(string productId)
        {
            EngineHost.Log("STORE: purchase " + productId + " completed");
            DidFinishProductPurchaseEvent?.Invoke(Transaction(productId, eBillingTransactionState.PURCHASED, eBillingTransactionVerificationState.SUCCESS, null));
        }

        static BillingTransaction Transaction(string productId, eBillingTransactionState state, eBillingTransactionVerificationState verification, string error)
        {
            // Ids and receipts come from this counter, not from a store.
            transactions++;
            var now = DateTime.UtcNow;
            return new BillingTransaction
            {
                ProductIdentifier = productId,
                TransactionState = state,
                VerificationState = verification,
                TransactionDateUTC = now,
                TransactionDateLocal = now.ToLocalTime(),
                TransactionIdentifier = state == eBillingTransactionState.PURCHASED ? "transaction-" + transactions : null,
                TransactionReceipt = state == eBillingTransactionState.PURCHASED ? "receipt-" + transactions : null,
                Error = error,
            };
        }
    }
}
