// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing store that answers on the next frame,
// unpaid, with every product available, and declines every purchase. Only a test may make it
// answer paid, by adding product ids to UnityPurchasing.OwnedForTests.
namespace UnityEngine.Purchasing {
    using System.Collections.Generic;

    public enum ProductType {
        NonConsumable
    }

    public enum PurchaseProcessingResult {
        Complete
    }

    public enum PurchaseFailureReason {
        PaymentDeclined
    }

    public enum InitializationFailureReason {
        PurchasingUnavailable
    }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider {
    }

    public class ProductDefinition {
        public string id;
        public string storeSpecificId;
    }

    public class Product {
        public ProductDefinition definition;
        public bool availableToPurchase;
        public bool hasReceipt;
    }

    public class ProductCollection {
        private readonly List<Product> _products = new List<Product>();

        internal void Add(Product product) {
            _products.Add(product);
        }

        public Product WithID(string id) {
            foreach (Product product in _products) {
                if (product.definition.id == id) {
                    return product;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule {
        public static StandardPurchasingModule Instance() {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder {
        internal readonly List<string> ProductIds = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) {
            return new ConfigurationBuilder();
        }

        public void AddProduct(string id, ProductType type) {
            ProductIds.Add(id);
        }
    }

    public static class UnityPurchasing {
        /// <summary>
        /// Product ids the store reports as bought (with a receipt). Only tests set it.
        /// </summary>
        public static readonly HashSet<string> OwnedForTests = new HashSet<string>();

        /// <summary>
        /// The store answers OnInitialized on a later frame, as the real one does.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            Debug.Log("Store: initializing");
            StoreAnswer answer = new GameObject("[UnityPurchasing]").AddComponent<StoreAnswer>();
            answer.Listener = listener;
            answer.ProductIds = builder.ProductIds;
        }
    }

    /// <summary>
    /// Answers the listener on its first Update, then destroys its GameObject.
    /// </summary>
    public class StoreAnswer : MonoBehaviour {
        internal IStoreListener Listener;
        internal List<string> ProductIds;

        private void Update() {
            StandInStore store = new StandInStore(Listener);
            bool paid = false;
            foreach (string id in ProductIds) {
                bool owned = UnityPurchasing.OwnedForTests.Contains(id);
                paid |= owned;
                store.products.Add(new Product {
                    definition = new ProductDefinition { id = id, storeSpecificId = id },
                    availableToPurchase = true,
                    hasReceipt = owned
                });
            }
            Debug.Log(paid ? "Store: initialized, paid" : "Store: initialized, unpaid");
            Listener.OnInitialized(store, store);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The store's controller and its (empty) extensions in one: every purchase is declined.
    /// </summary>
    internal class StandInStore : IStoreController, IExtensionProvider {
        private readonly IStoreListener _listener;
        private readonly ProductCollection _products = new ProductCollection();

        public StandInStore(IStoreListener listener) {
            _listener = listener;
        }

        public ProductCollection products {
            get { return _products; }
        }

        public void InitiatePurchase(Product product) {
            Debug.Log("Store: purchase declined");
            _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
