// Stand-in for Unity IAP (UnityEngine.Purchasing; outside code, the billing service is not rebuilt): the entry point that initialises the store.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>
        /// Initialises the store at once: OnInitialized with every configured product priced, or
        /// OnInitializeFailed(NoProductsAvailable) when none was added.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null || builder == null)
            {
                return;
            }
            if (builder.ProductList.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            StoreStandIn store = new StoreStandIn(listener, builder.ProductList);
            listener.OnInitialized(store, store);
        }
    }
}
