// Stand-in for Unity IAP (UnityEngine.Purchasing; outside code, the billing service is not rebuilt): the store itself (controller, extensions, prices, payment).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// The store behind IStoreController. Each product gets a price made from its id (a stable hash
    /// picks one of the tiers 0.99 ... 9.99 USD). Every purchase is answered unpaid
    /// (OnPurchaseFailed with PaymentDeclined) unless a test has set PayNextPurchase: then that one
    /// purchase is paid, the product gets a receipt and ProcessPurchase is called. Restoring gives
    /// back, through ProcessPurchase, the non-consumable products paid for in this run.
    /// </summary>
    public class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>
        /// Set only by a test: the next purchase is paid. It goes back to false once used.
        /// </summary>
        public static bool PayNextPurchase = false;

        /// <summary>Ids of the purchases that were paid in this run, in order.</summary>
        public static readonly List<string> PaidProductIds = new List<string>();

        /// <summary>Ids of the purchases that were answered unpaid in this run, in order.</summary>
        public static readonly List<string> DeclinedProductIds = new List<string>();

        /// <summary>Receipts of the paid products, kept by the store across initialisations.</summary>
        private static readonly Dictionary<string, string> s_Receipts = new Dictionary<string, string>();
        private static int s_TransactionCount = 0;

        private readonly IStoreListener m_Listener;
        private readonly ProductCollection m_Products;

        internal StoreStandIn(IStoreListener listener, List<ProductDefinition> definitions)
        {
            m_Listener = listener;
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in definitions)
            {
                Product product = new Product(definition, MakeMetadata(definition.id));
                string receipt;
                if (definition.type != ProductType.Consumable && s_Receipts.TryGetValue(definition.id, out receipt))
                {
                    product.receipt = receipt;
                }
                products.Add(product);
            }
            m_Products = new ProductCollection(products);
        }

        /// <summary>For tests: clears the pay switch, the receipts and the purchase lists.</summary>
        public static void Reset()
        {
            PayNextPurchase = false;
            PaidProductIds.Clear();
            DeclinedProductIds.Clear();
            s_Receipts.Clear();
            s_TransactionCount = 0;
        }

        /// <summary>The price text the store gives a product id (the same id, the same price).</summary>
        public static string PriceStringFor(string productId)
        {
            return "$" + PriceFor(productId).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>The price the store gives a product id: 0.99 to 9.99, chosen by a stable hash of the id.</summary>
        private static decimal PriceFor(string productId)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(productId ?? string.Empty))
            {
                hash ^= b;
                hash *= 16777619;
            }
            return 0.99m + (hash % 10);
        }

        private static ProductMetadata MakeMetadata(string id)
        {
            return new ProductMetadata(PriceStringFor(id));
        }

        public ProductCollection products
        {
            get { return m_Products; }
        }

        /// <summary>Buys product, one of products (the game passes no other).</summary>
        public void InitiatePurchase(Product product)
        {
            string id = product.definition.id;
            if (!PayNextPurchase)
            {
                DeclinedProductIds.Add(id);
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            PayNextPurchase = false;
            s_TransactionCount++;
            string transactionID = "STANDIN-" + s_TransactionCount.ToString(CultureInfo.InvariantCulture);
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + transactionID + "\",\"Payload\":\"" + id + "\"}";
            s_Receipts[id] = product.receipt;
            PaidProductIds.Add(id);
            Deliver(product);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T)
            {
                return (T)(object)this;
            }
            return default(T);
        }

        /// <summary>Hands back every non-consumable paid in this run, then calls back true.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product product in m_Products.all)
            {
                if (product.hasReceipt && product.definition.type != ProductType.Consumable)
                {
                    Deliver(product);
                }
            }
            if (callback != null)
            {
                callback(true);
            }
        }

        private void Deliver(Product product)
        {
            m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
