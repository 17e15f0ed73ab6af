// Stand-in for Unity IAP (UnityEngine.Purchasing): configuration, initialization and purchases.
// There is no store here and it never pays: Initialize succeeds at once and offers every configured product, but
// a purchase ends as if the player closed the store sheet (OnPurchaseFailed with UserCancelled) unless a test's own
// call set FakeStore.NextPurchaseSucceeds; then that one purchase goes to ProcessPurchase with a stand-in receipt
// (which CrossPlatformValidator refuses, see Security.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;
        public static StandardPurchasingModule Instance() => instance ??= new StandardPurchasingModule();
    }

    /// <summary>Store-specific ids of one product: store name -> id in that store.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) byStore[store] = id;
        }

        internal string SpecificId(string store) => byStore.TryGetValue(store, out var id) ? id : null;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        internal List<ProductDefinition> Products => products;

        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);

        /// <summary>Adds a product; its store-specific id is the one given for this device's store, else id.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string specific = storeIDs?.SpecificId(FakeStore.StoreName) ?? id;
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, specific, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; } = true;
        /// <summary>Unity IAP's unified receipt (JSON) after a purchase, else null.</summary>
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly List<Product> products;

        internal ProductCollection(IEnumerable<Product> products) { this.products = products.ToList(); }

        public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; }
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
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        /// <summary>Initializes at once: OnInitialized with a controller offering every configured product
        /// (OnInitializeFailed(NoProductsAvailable) when none was added).</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var definitions = builder.Products;
            if (definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new FakeStore(listener, definitions.Select(d => new Product(d)));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store the stand-in answers with (Unity IAP's own test store has this name too).</summary>
    public sealed class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>Test switch: the next purchase succeeds (reset when used). Never set by the game or the start.</summary>
        public static bool NextPurchaseSucceeds;

        internal static string StoreName =>
            Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer
                ? "AppleAppStore" : "GooglePlay";

        readonly IStoreListener listener;

        internal FakeStore(IStoreListener listener, IEnumerable<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (!NextPurchaseSucceeds) { listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled); return; }
            NextPurchaseSucceeds = false;
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = "{\"Store\":\"" + StoreName + "\",\"TransactionID\":\"" + product.transactionID +
                              "\",\"Payload\":\"stand-in purchase of " + product.definition.storeSpecificId + "\"}";
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension => this is T ext ? ext : default;

        /// <summary>Nothing was bought in an earlier session here, so the restore finishes with nothing to replay.</summary>
        public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);
    }
}
