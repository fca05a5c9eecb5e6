// Stand-in for Unity IAP's public types: products and their definitions, the store controller and
// listener interfaces, the configuration builder, the failure reasons and the unified receipt.
// The store behind them is StandInStore (StandInStore.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }

    public enum PurchaseProcessingResult { Complete, Pending }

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

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        /// <summary>The price as the store shows it in the player's currency, e.g. "$0.99".</summary>
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }

        /// <summary>Unity IAP's unified receipt JSON of the last purchase, or null.</summary>
        public string receipt { get; internal set; }

        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] m_Products;

        internal ProductCollection(Product[] products) { m_Products = products; }

        public Product[] all { get { return m_Products; } }

        public Product WithID(string id) { return m_Products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    /// <summary>Unity IAP's receipt wrapper: the store's name, the transaction and the store's own
    /// receipt (for Google Play a JSON object with "json" and "signature").</summary>
    public class UnifiedReceipt
    {
        public string Payload;
        public string Store;
        public string TransactionID;
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return s_Instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();
        readonly GooglePlayConfiguration m_GooglePlay = new GooglePlayConfiguration();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>The store's configuration of that kind (only Google Play's exists), else null.</summary>
        public T Configure<T>() where T : IStoreConfiguration
        {
            if (m_GooglePlay is T) return (T)(object)m_GooglePlay;
            return default(T);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.RemoveAll(p => p.id == id);
            m_Products.Add(new ProductDefinition(id, id, type));
            return this;
        }

        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            /// <summary>The stand-in store checks no signature.</summary>
            public void SetPublicKey(string key) { }
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Connects to the store (StandInStore); the listener hears the answer on a
        /// following frame.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore.Connect(listener, builder.m_Products.ToArray());
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }

    public interface IStoreExtension { }

    public interface IStoreConfiguration { }
}
