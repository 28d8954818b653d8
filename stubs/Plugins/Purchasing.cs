// Stand-in for Unity IAP (UnityEngine.Purchasing): billing with no store behind it, answering unpaid. Initialize
// succeeds on the next frame; InitiatePurchase ends in OnPurchaseFailed(product, PaymentDeclined) on the next frame.
// Only a test's own call to FakeStore.ApproveNextPurchaseForTest makes the next purchase go through (ProcessPurchase).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    /// <summary>
    /// Empty here, while real Unity IAP metadata carries the store's localized title, description
    /// and price.
    /// </summary>
    public class ProductMetadata
    {
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(); }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        public override string ToString() { return definition.id; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule
    {
        static StandardPurchasingModule instance;
        public static StandardPurchasingModule Instance() { return instance ?? (instance = new StandardPurchasingModule()); }
    }

    public class ProductCatalog
    {
        /// <summary>The catalog saved with the project: none ships here, so it is empty.</summary>
        public static ProductCatalog LoadDefaultCatalog() { return new ProductCatalog(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            FakeStore store = new FakeStore(listener, builder.products);
            // Initialization succeeds here even when no product was added, whereas real Unity IAP
            // can call OnInitializeFailed instead, for example with NoProductsAvailable.
            Engine.Post(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>The store behind UnityPurchasing: every purchase is declined unless a test approved it.</summary>
    public sealed class FakeStore : IStoreController, IExtensionProvider
    {
        static int approved;
        static int transactions;
        readonly IStoreListener listener;
        readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

        internal FakeStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            foreach (ProductDefinition d in definitions) products[d.id] = new Product(d);
        }

        /// <summary>For tests only: the next purchase goes through instead of being declined.</summary>
        public static void ApproveNextPurchaseForTest() { approved++; }

        public void InitiatePurchase(string productId)
        {
            Product product;
            // An id that was never added becomes a new consumable product here, whereas real Unity
            // IAP fails such a purchase with ProductUnavailable.
            if (!products.TryGetValue(productId, out product))
                products[productId] = product = new Product(new ProductDefinition(productId, ProductType.Consumable));
            bool pay = approved > 0;
            if (pay) approved--;
            Debug.Log("Store purchase " + productId + (pay ? ": approved (test)" : ": declined"));
            Engine.Post(() =>
            {
                if (!pay)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = "test-" + System.DateTime.UtcNow.Ticks + "-" + (++transactions);
                product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\"}";
                // The returned Complete or Pending is ignored here, whereas real Unity IAP keeps a
                // Pending transaction open until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }
    }
}
