/*
 * Connects to Unity IAP and reports purchase state through two events. Initialize starts
 * purchasing once and registers every StoreItems id as non-consumable; Unity IAP then calls
 * OnInitialized or OnInitializeFailed. On success the controller is kept in static fields, and
 * owned products are detected from receipts: OnPurchaseOk fires if any item has one,
 * OnPurchaseFail otherwise. BuyNoAds buys the first item, and the ProcessPurchase and
 * OnPurchaseFailed callbacks raise the same two events, so listeners cannot tell which product
 * succeeded.
 */
namespace GarraLix {
    using System;
    using UnityEngine;
    using UnityEngine.Purchasing;

    public class StoreManager : MonoSingleton<StoreManager>, IStoreListener {
        /// <summary>
        /// Static, so the controller is shared by all instances of this component;
        /// IsStoreInitialized requires both fields to be set.
        /// </summary>
        private static IStoreController StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider StoreExtensionProvider;  // The store-specific Purchasing subsystems.
        private const string InitKey = "YOUR_STORE_PUBLIC_KEY";
        /// <summary>
        /// Order matters, because BuyNoAds buys index 0.
        /// </summary>
        public string[] StoreItems = { "no_ads", "semechki_premium", "no_energy" };

        public event EventHandler OnPurchaseOk = (c, e) => { };
        public event EventHandler OnPurchaseFail = (c, e) => { };

        private bool _initialized = false;
        private bool IsStoreInitialized {
            get { return StoreController != null && StoreExtensionProvider != null; }
        }

        public void Initialize() {
            if (_initialized) {
                return;
            }
            Debug.Log("02 StoreManager Initialize");
            // If a controller is already set from an earlier initialization, the IAP setup is
            // skipped.
            if (StoreController == null) {
                InitializePurchasing();
            }
            _initialized = true;
        }

        public void InitializePurchasing() {
            Debug.Log("Ads InitializePurchasing");
            if (IsStoreInitialized) {
                return;
            }
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            int total = StoreItems.Length;
            for (int i = 0; i != total; ++i) {
                builder.AddProduct(StoreItems[i], ProductType.NonConsumable);
            }
            // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed
            // on this object.
            UnityPurchasing.Initialize(this, builder);
        }

        public void BuyNoAds() {
            // If initialization has not completed, the purchase fails at once through
            // OnPurchaseFail.
            if (IsStoreInitialized) {
                Product product = StoreController.products.WithID(StoreItems[0]);
                // A missing or unavailable product also fails at once. Otherwise the outcome comes
                // later through ProcessPurchase or OnPurchaseFailed.
                if (product != null && product.availableToPurchase) {
                    Debug.Log(StringTools.Format("Ads Purchasing product asychronously: '{0}'", product.definition.id));
                    StoreController.InitiatePurchase(product);
                }
                else {
                    OnPurchaseFail.Invoke(this, EventArgs.Empty);
                    Debug.Log("Ads BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else {
                OnPurchaseFail.Invoke(this, EventArgs.Empty);
                Debug.Log("Ads BuyProductID FAIL. Not initialized.");
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
            Debug.Log("Ads ProcessPurchase " + args);

            Debug.Log("Purchase OK: " + args.purchasedProduct.definition.id);

            // Any listed id counts as success, and an unknown id raises OnPurchaseFail.
            bool found = false;
            int total = StoreItems.Length;
            for (int i = 0; i != total; ++i) {
                if (String.Equals(args.purchasedProduct.definition.id, StoreItems[i], StringComparison.Ordinal)) {
                    Debug.Log(String.Format("Ads ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                    found = true;
                    OnPurchaseOk.Invoke(this, EventArgs.Empty);
                    break;
                }
            }
            if (!found) {
                Debug.Log(String.Format("Ads ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                OnPurchaseFail.Invoke(this, EventArgs.Empty);
            }

            // Complete tells Unity IAP that processing of this transaction is finished, whether or
            // not the id matched.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
            Debug.Log(String.Format("Ads OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
            OnPurchaseFail.Invoke(this, EventArgs.Empty);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
            Debug.Log("Ads OnInitialized: PASS");
            // Overall Purchasing system, configured with products for this application.
            StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            StoreExtensionProvider = extensions;

            for (int i = 0; i != StoreItems.Length; ++i) {
                Product p = StoreController.products.WithID(StoreItems[i]);
                // Stops at the first item with a receipt, so OnPurchaseOk fires at most once per
                // initialization. If no item has a receipt, OnPurchaseFail fires instead.
                if (p != null && p.hasReceipt) {
                    Debug.Log(String.Format("Ads Initialize: Found. Product: '{0}'", StoreItems[i]));
                    OnPurchaseOk.Invoke(this, EventArgs.Empty);
                    return;
                }
            }
            OnPurchaseFail.Invoke(this, EventArgs.Empty);
        }

        public void OnInitializeFailed(InitializationFailureReason error) {
            Debug.Log("Ads OnInitializeFailed. Billing Not Supported " + error);
            // An initialization failure is reported through the same event listeners get for a
            // failed purchase.
            OnPurchaseFail.Invoke(this, EventArgs.Empty);
        }
    }
}
