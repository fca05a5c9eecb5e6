// Stand-in only (not a Unity IAP API): the store that UnityPurchasing talks to in place of Google
// Play. It initialises with the game's products, each with a local price string. Every purchase
// fails with PaymentDeclined: nobody pays. A test may set Paid; then a purchase gets a
// transaction id and a Google Play receipt in Unity IAP's unified shape and reaches
// ProcessPurchase. Paid purchases are kept in a file in Application.persistentDataPath; one
// that the game has not completed yet (ProcessPurchase answered Pending and no
// ConfirmPendingPurchase followed) is delivered again on the next initialisation while Paid is
// set, as Google Play does. Answers arrive on a following frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        /// <summary>Test switch: when true, purchases are paid and succeed. Engine.Reset sets it back to false.</summary>
        public static bool Paid;

        /// <summary>Local price strings by product id; a product without one costs "$0.99".
        /// Engine.Reset empties it.</summary>
        public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

        public const string DefaultPrice = "$0.99";

        static StandInStore()
        {
            Engine.ResetHooks += () =>
            {
                Paid = false;
                Prices.Clear();
            };
        }

        static string OwnedFile { get { return Path.Combine(Application.persistentDataPath, "standin-store-owned.json"); } }

        internal class OwnedPurchase
        {
            public string ProductId;
            public string TransactionID;
            public string Receipt;
            public bool Completed;
        }

        /// <summary>Non-consumables and subscriptions bought so far (from the file).</summary>
        internal static List<OwnedPurchase> LoadOwned()
        {
            if (!File.Exists(OwnedFile)) return new List<OwnedPurchase>();
            return JsonConvert.DeserializeObject<List<OwnedPurchase>>(File.ReadAllText(OwnedFile)) ?? new List<OwnedPurchase>();
        }

        static void SaveOwned(OwnedPurchase purchase)
        {
            var owned = LoadOwned();
            owned.RemoveAll(o => o.TransactionID == purchase.TransactionID);
            owned.Add(purchase);
            File.WriteAllText(OwnedFile, JsonConvert.SerializeObject(owned, Formatting.Indented));
        }

        /// <summary>A completed consumable is used up; a completed non-consumable stays owned.</summary>
        static void Complete(Product product)
        {
            var owned = LoadOwned().FirstOrDefault(o => o.TransactionID == product.transactionID);
            if (owned == null) return;
            owned.Completed = true;
            SaveOwned(owned);
            if (product.definition.type == ProductType.Consumable)
                File.WriteAllText(OwnedFile, JsonConvert.SerializeObject(LoadOwned().Where(o => o.TransactionID != product.transactionID), Formatting.Indented));
        }

        internal static void Connect(IStoreListener listener, ProductDefinition[] definitions)
        {
            var products = definitions.Select(d => new Product(d, new ProductMetadata { localizedPriceString = PriceOf(d.id) })).ToArray();
            var controller = new Controller(listener, products);
            NativeCallbacks.Post(controller.Connected);
        }

        static string PriceOf(string id)
        {
            string price;
            return Prices.TryGetValue(id, out price) ? price : DefaultPrice;
        }

        static readonly System.Random s_Random = new System.Random();

        static string Digits(int count)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < count; i++) sb.Append((char)('0' + s_Random.Next(10)));
            return sb.ToString();
        }

        /// <summary>A Google Play order: the INAPP_PURCHASE_DATA json, a signature (not Google's:
        /// the SHA-256 of the json in base64) and Unity IAP's unified receipt around them.</summary>
        static void GiveReceipt(Product product)
        {
            var orderId = "GPA." + Digits(4) + "-" + Digits(4) + "-" + Digits(4) + "-" + Digits(5);
            var token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            var data = new JObject
            {
                { "orderId", orderId },
                { "packageName", Application.identifier },
                { "productId", product.definition.storeSpecificId },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "purchaseToken", token }
            };
            if (product.definition.type == ProductType.Subscription) data.Add("autoRenewing", true);
            var json = data.ToString(Formatting.None);
            string signature;
            using (var sha = SHA256.Create()) signature = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(json)));
            var payload = new JObject { { "json", json }, { "signature", signature } }.ToString(Formatting.None);
            product.transactionID = orderId;
            product.receipt = new JObject { { "Store", "GooglePlay" }, { "TransactionID", orderId }, { "Payload", payload } }.ToString(Formatting.None);
        }

        class Controller : IStoreController, IExtensionProvider
        {
            readonly IStoreListener m_Listener;
            readonly ProductCollection m_Products;
            readonly AppleExtensions m_Apple = new AppleExtensions();
            bool m_Purchasing;

            public Controller(IStoreListener listener, Product[] products)
            {
                m_Listener = listener;
                m_Products = new ProductCollection(products);
            }

            public ProductCollection products { get { return m_Products; } }

            public void Connected()
            {
                if (m_Products.all.Length == 0)
                {
                    m_Listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                m_Listener.OnInitialized(this, this);
                if (!Paid) return;
                foreach (var owned in LoadOwned().Where(o => !o.Completed))
                {
                    var product = m_Products.WithID(owned.ProductId);
                    if (product == null) continue;
                    product.transactionID = owned.TransactionID;
                    product.receipt = owned.Receipt;
                    Deliver(product);
                }
            }

            void Deliver(Product product)
            {
                if (m_Listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete) Complete(product);
            }

            public void InitiatePurchase(Product product)
            {
                if (product == null || !m_Products.all.Contains(product))
                {
                    NativeCallbacks.Post(() => m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                    return;
                }
                if (m_Purchasing)
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                    return;
                }
                m_Purchasing = true;
                NativeCallbacks.Post(() =>
                {
                    m_Purchasing = false;
                    if (!Paid)
                    {
                        m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    bool kept = product.definition.type != ProductType.Consumable;
                    if (kept && LoadOwned().Any(o => o.ProductId == product.definition.id))
                    {
                        m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.DuplicateTransaction);
                        return;
                    }
                    GiveReceipt(product);
                    SaveOwned(new OwnedPurchase { ProductId = product.definition.id, TransactionID = product.transactionID, Receipt = product.receipt });
                    Deliver(product);
                });
            }

            public void ConfirmPendingPurchase(Product product) { Complete(product); }

            public T GetExtension<T>() where T : Extension.IStoreExtension
            {
                if (m_Apple is T) return (T)(object)m_Apple;
                return default(T);
            }
        }

        class AppleExtensions : IAppleExtensions
        {
            /// <summary>Answers true on a following frame; there is nothing more to restore than
            /// what initialisation delivers.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                NativeCallbacks.Post(() => callback(true));
            }
        }
    }
}
