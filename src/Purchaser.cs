using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's wrapper over the store. It registers the products of the gems market rows, buys and
/// restores them, and hands a paid product to the open gems market, which credits it.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
	static Purchaser instance = null;

	/// <summary>Null until the store has initialised.</summary>
	public static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	private bool m_IsInitializing;

	public static Purchaser GetInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("Purchaser");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<Purchaser>();
		}
		// Retried on each call until the game data is loaded and the store answers.
		instance.InitializePurchasing();
		return instance;
	}

	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Registers every gems row that the store sells. The gift box is paid in gems and restore is
	/// no product. No-ads and the welcome pack are bought once; the rest can be bought again.
	/// </summary>
	private void InitializePurchasing()
	{
		if (IsInitialized() || m_IsInitializing || SGameIA.data == null)
		{
			return;
		}

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (ParametersDataGame.MarketGemsItem item in SGameIA.data.gems)
		{
			if (string.IsNullOrEmpty(item.id) || item.type == MarketGemsPanelCtrl.MarketElement.ME_GIFTBOX || item.type == MarketGemsPanelCtrl.MarketElement.ME_RESTORE)
			{
				continue;
			}
			bool once = item.type == MarketGemsPanelCtrl.MarketElement.ME_NOADS || item.type == MarketGemsPanelCtrl.MarketElement.ME_GIFTWELCOME;
			builder.AddProduct(item.id, once ? ProductType.NonConsumable : ProductType.Consumable);
		}

		m_IsInitializing = true;
		UnityPurchasing.Initialize(this, builder);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_IsInitializing = false;
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;

		// An open gems market shows the store prices at once.
		MarketGemsPanelCtrl panel = FindObjectOfType<MarketGemsPanelCtrl>();
		if (panel != null)
		{
			panel.setPurchase();
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		m_IsInitializing = false;
		Debug.Log("Purchaser OnInitializeFailed: " + error);
	}

	public void BuyProductID(string productId)
	{
		if (!IsInitialized())
		{
			Debug.Log("Purchaser BuyProductID: store not initialised");
			return;
		}
		Product product = m_StoreController.products.WithID(productId);
		if (product != null && product.availableToPurchase)
		{
			m_StoreController.InitiatePurchase(product);
		}
		else
		{
			Debug.Log("Purchaser BuyProductID: product not available " + productId);
		}
	}

	/// <summary>
	/// Asks the store to deliver the bought products again; they come back through ProcessPurchase.
	/// </summary>
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("Purchaser RestorePurchases: store not initialised");
			return;
		}
		m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((result) => {
			Debug.Log("Purchaser RestorePurchases: " + result);
		});
	}

	/// <summary>
	/// A paid product is credited by the open gems market. With none open it stays pending, and the
	/// store delivers it again later.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		MarketGemsPanelCtrl panel = FindObjectOfType<MarketGemsPanelCtrl>();
		if (panel == null)
		{
			return PurchaseProcessingResult.Pending;
		}
		SPermanetVariables.isPurchasedDone = true;
		panel.purchasedProductFromIAP(args.purchasedProduct.definition.id);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("Purchaser OnPurchaseFailed: " + product.definition.id + " " + failureReason);
	}

	/// <summary>
	/// The store's price text of a product; before the store answers, the price of its gems row.
	/// </summary>
	public string getStringItemMarket(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);
			if (product != null && product.metadata != null)
			{
				return product.metadata.localizedPriceString;
			}
		}
		if (SGameIA.data != null)
		{
			foreach (ParametersDataGame.MarketGemsItem item in SGameIA.data.gems)
			{
				if (item.id == productId)
				{
					return item.priceReal;
				}
			}
		}
		return string.Empty;
	}
}
