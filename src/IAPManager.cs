/*
 * Runs in-app purchasing through Unity Purchasing. IAPList declares every product with its store
 * keys, InitializePurchasing registers them once, and the store then calls back into the
 * IStoreListener methods. A purchase starts at BuyProductID and ends in ProcessPurchase, which
 * grants soft currency or the dash unlock, or in OnPurchaseFailed. Both paths fire the static
 * callbacks and then clear them, so callers must register again before each purchase. The
 * controller and extension provider are static, so every instance shares them.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using IAPItem = IAPDefinitions.IAP_ID;

/// <summary>
/// Pairs a catalog entry with the product ID used by the purchasing system, its Apple and Google
/// store keys, and its product type.
/// </summary>
public class IAPDefinition
{
    public IAPItem Item;
    public string ID;
    public string KeyApple;
    public string KeyGoogle;
    public ProductType Type;

    public IAPDefinition(IAPItem item, string id, string keyApple, string keyGoogle, ProductType type)
    {
        Item = item;
        ID = id;
        KeyApple = keyApple;
        KeyGoogle = keyGoogle;
        Type = type;
    }
}

public class IAPManager : SingletonBehaviour<IAPManager>
    , IStoreListener
{
    /// <summary>
    /// GetIAPDefinition searches this list; an IAP_ID with no entry makes it log an error and
    /// return null.
    /// </summary>
    public static readonly IAPDefinition[] IAPList = new IAPDefinition[]
    {
        new IAPDefinition(IAPItem.SCPack01, "SCPack01", "com.taltavo.sillywalks.scpack01", "com.taltavo.sillywalks.scpack01", ProductType.Consumable),
        new IAPDefinition(IAPItem.SCPack02, "SCPack02", "com.taltavo.sillywalks.scpack02", "com.taltavo.sillywalks.scpack02", ProductType.Consumable),
        new IAPDefinition(IAPItem.SCPack03, "SCPack03", "com.taltavo.sillywalks.scpack03", "com.taltavo.sillywalks.scpack03", ProductType.Consumable),
        new IAPDefinition(IAPItem.SCPack04, "SCPack04", "com.taltavo.sillywalks.scpack04", "com.taltavo.sillywalks.scpack04", ProductType.Consumable),
        new IAPDefinition(IAPItem.UnlimitedDash, "UnlimitedDash", "com.taltavo.sillywalks.unlimiteddash", "com.taltavo.sillywalks.unlimiteddash", ProductType.NonConsumable),
    };

    public static Action OnIAPSuccess;
	public static Action<string> OnIAPFailed;

	public static Action OnRestoredPurchases;
	public static Action OnRestoredFailed;

	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	private void Start()
	{
		DontDestroyOnLoad( this );

		// Because the controller is static, an instance started later skips initialization once
		// the store is set up.
		if( m_StoreController == null )
		{
			InitializePurchasing();
		}
	}

    public static IAPDefinition GetIAPDefinition(IAPItem iapItem)
    {
        foreach (var def in IAPList)
        {
            if (def.Item == iapItem)
                return def;
        }

        Debug.LogError("Couldn't find IAP Definition");
        return null;
    }

	public void InitializePurchasing()
	{
		if( IsInitialized() )
		{
			return;
		}

		var builder = ConfigurationBuilder.Instance( StandardPurchasingModule.Instance() );

        // Registers each entry under its shared ID and maps it to the Apple and Google
        // store-specific keys.
        foreach(var iap in IAPList)
        {
            builder.AddProduct(iap.ID, iap.Type, new IDs
            {
                { iap.KeyApple, AppleAppStore.Name },
                { iap.KeyGoogle, GooglePlay.Name },
            });
        }

		// Completion is asynchronous: OnInitialized or OnInitializeFailed runs later, and
		// IsInitialized stays false until OnInitialized has run.
		UnityPurchasing.Initialize( this, builder );
	}


	public static bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// If the store is not initialized or the product is unavailable, this only returns or logs,
	/// and no failure callback fires.
	/// </summary>
	public void BuyProductID(IAPDefinition iap)
	{
		try
		{
			if( IsInitialized() )
			{
				Product product = m_StoreController.products.WithID( iap.ID );

				if( product != null && product.availableToPurchase )
				{
					m_StoreController.InitiatePurchase( product );
				}
				else
				{
					Debug.Log( "Failed to purchase: " + product );
				}
			}
		}
		catch( Exception e )
		{
			Debug.Log( "Error in purchasing: " + e );
		}
	}

	/// <summary>
	/// Reads the controller set in OnInitialized, so it relies on IsInitialized being true.
	/// </summary>
	public static Product GetProductData(IAPDefinition iapDef)
	{
		return m_StoreController.products.WithID( iapDef.ID );
	}

	public static void SetCallbacks(Action onSuccess, Action<string> onFail)
	{
		// Adds rather than replaces, so registering twice before a purchase runs the handler
		// twice.
		OnIAPSuccess += onSuccess;
		OnIAPFailed += onFail;
	}

	public static void RemoveCallbacks()
	{
		OnIAPSuccess = null;
		OnIAPFailed = null;
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("IAP initialize failed with error: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// Ids are matched ordinally against IAPList. SC packs add the pack's full amount through
		// ResourceManager, and UnlimitedDash saves the dash flag.
		bool didPurchase = true;
        
        if (string.Equals(args.purchasedProduct.definition.id, GetIAPDefinition(IAPItem.SCPack01).ID, StringComparison.Ordinal))
        {
            ResourceManager.AddSC(IAPDefinitions.GetSCPackDefinition(IAPItem.SCPack01).GetFullAmount());
            Debug.Log(string.Format("ProcessPurchase Success. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (string.Equals(args.purchasedProduct.definition.id, GetIAPDefinition(IAPItem.SCPack02).ID, StringComparison.Ordinal))
        {
            ResourceManager.AddSC(IAPDefinitions.GetSCPackDefinition(IAPItem.SCPack02).GetFullAmount());
            Debug.Log(string.Format("ProcessPurchase Success. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, GetIAPDefinition(IAPItem.SCPack03).ID, StringComparison.Ordinal))
        {
            ResourceManager.AddSC(IAPDefinitions.GetSCPackDefinition(IAPItem.SCPack03).GetFullAmount());
            Debug.Log(string.Format("ProcessPurchase Success. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, GetIAPDefinition(IAPItem.SCPack04).ID, StringComparison.Ordinal))
        {
            ResourceManager.AddSC(IAPDefinitions.GetSCPackDefinition(IAPItem.SCPack04).GetFullAmount());
            Debug.Log(string.Format("ProcessPurchase Success. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, GetIAPDefinition(IAPItem.UnlimitedDash).ID, StringComparison.Ordinal))
        {
            SaveData.SaveDashPurchased();
            Debug.Log(string.Format("ProcessPurchase Success. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            didPurchase = false;
            Debug.Log(string.Format("ProcessPurchase Failed. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        if (didPurchase)
            OnSuccessfulPurchase();

        // Returns Complete for recognized and unrecognized products alike, so the store treats
        // every transaction as finished.
        return PurchaseProcessingResult.Complete;
	}
	

	private void OnSuccessfulPurchase()
	{
        // Marks the player as a buyer, which AdManager reads to stop skippable ads and
        // cross-promotion.
        SaveData.SaveHasBoughtIAP();

        if (OnIAPSuccess != null)
			OnIAPSuccess.Invoke();
	
		RemoveCallbacks();
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		if (OnIAPFailed != null)
			OnIAPFailed.Invoke(failureReason.ToString());

		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	
		RemoveCallbacks();
	}


	public void RestorePurchases()
	{
		if( !IsInitialized() )
		{
			return;
		}

		Debug.Log( "RestorePurchases started..." );
		// Uses the Apple extension: a true result fires OnRestoredPurchases and a false one fires
		// OnRestoredFailed, and RemoveCallbacks clears neither.
		IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
		apple.RestoreTransactions( ( result ) =>
		{
			if( result == true )
			{
				if (OnRestoredPurchases != null)
					OnRestoredPurchases.Invoke();

				Debug.Log( "RestorePurchases :" + result );
			}
			else
			{
				if (OnRestoredFailed != null)
					OnRestoredFailed.Invoke();

				Debug.Log( "RestorePurchases :" + result );
			}
		} );
	}
}
