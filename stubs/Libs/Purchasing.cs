// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing: it never takes money. Initialize answers at once with the
// configured products; every purchase answers unpaid (OnPurchaseFailed, PaymentDeclined) unless a test's own call has set
// StandInBilling.payNextPurchase, which lets exactly one purchase through ProcessPurchase.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class StandInBilling
    {
        public static bool payNextPurchase;
    }

    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }
        public string id { get; private set; }
    }

    public class Product
    {
        public Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; private set; }
    }

    public class ProductCollection
    {
        internal List<Product> list = new List<Product>();
        public Product WithID(string id) { return list.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The product type is dropped, so every product is handled alike; Unity IAP keeps the type
        /// on the ProductDefinition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener);
            foreach (var d in builder.products) store.products.list.Add(new Product(d));
            listener.OnInitialized(store, store);
        }

        class StandInStore : IStoreController, IExtensionProvider
        {
            IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public StandInStore(IStoreListener listener) { this.listener = listener; }

            public void InitiatePurchase(string productId)
            {
                Product p = products.WithID(productId);
                if (p == null) {
                    Debug.Log("Billing: unknown product " + productId);
                    listener.OnPurchaseFailed(new Product(new ProductDefinition(productId)), PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                InitiatePurchase(p);
            }

            public void InitiatePurchase(Product product)
            {
                if (!StandInBilling.payNextPurchase) {
                    Debug.Log("Billing: purchase of " + product.definition.id + " answered unpaid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                StandInBilling.payNextPurchase = false;
                Debug.Log("Billing: purchase of " + product.definition.id + " paid (test)");
                // The returned result is ignored, so a Pending answer is never delivered again,
                // whereas Unity IAP keeps a pending purchase and hands it to ProcessPurchase
                // again, as on a later launch, until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}
