// Stand-in for Unity IAP (UnityEngine.Purchasing; outside code, the billing service is not rebuilt): the listener, controller and extension interfaces.
using System;

namespace UnityEngine.Purchasing
{
    /// <summary>The game's side of the store: told of initialisation and of each purchase's outcome.</summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    /// <summary>The store once initialised: its products and the purchase calls.</summary>
    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension
    {
    }

    /// <summary>The App Store extension: restoring earlier purchases.</summary>
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }
}
