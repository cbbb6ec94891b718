using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton that forwards IStore calls and events to the platform store. With no store,
/// CanPurchase returns false and other requests throw.
/// </summary>
public class GameStore : MonoBehaviour, IDisposable, IStore
{
	#region Members
	
	#region Constants
	
	/// <summary>
	/// The prefix that indicates a specific product ID is a Content Pack.
	/// </summary>
	private const string ContentPackProductIDPrefix = "contentpack";
	
	/// <summary>
	/// Used as the error message whenever an IAP Store action is requested, but no IAP Store exists on the current platform.
	/// </summary>
	private const string UnsupportedPlatform = "In-App Store not supported on this build or platform";
	
	#endregion

	/// <summary>
	/// The store used on the current build or platform.
	/// </summary>
	private IStore store;
	
	/// <summary>
	/// Singleton instance.
	/// </summary>
	private static GameStore instance;
	
	#endregion
	
	#region Public events

	public event Action<Purchase> PurchaseSuccesfulEvent;

	public event Action<string> PurchaseFailedEvent;

	public event Action<List<Product>> ProductListReceivedEvent;

	public event Action<string> ProductListRequestFailedEvent;

	public event Action RestorePurchasesSuccesfulEvent;

	public event Action<string> RestorePurchasesFailedEvent;

	#endregion
	
	#region Properties
	
	/// <summary>
	/// Gets the singleton instance.
	/// </summary>
	/// <value>
	/// The singleton instance.
	/// </value>
	public static GameStore Instance
	{
		get
		{
			return instance;
		}
	}
	
	#endregion
	
	void Awake()
	{
		// A second instance only logs an error; the last one awakened becomes the singleton.
		if (instance != null)
			Debug.LogError("Multiple GameStores present in the scene!", this);
		
		instance = this;
	}
	
	void Start()
	{
		//Gather the Product IDs that may be purchased.
		string[] productIDs = this.GatherProductIDs();

		//Purchase Succesful/Failed should be hooked up immediately.
		if (store != null)
		{
			store.ProductListReceivedEvent += this.ProductListReceivedEventHandler;
			store.ProductListRequestFailedEvent += this.ProductListRequestFailedEventHandler;
			store.PurchaseSuccesfulEvent += this.PurchaseSuccesfulEventHandler;
			store.PurchaseFailedEvent += this.PurchaseFailedEventHandler;
			store.RestorePurchasesSuccesfulEvent += this.RestorePurchasesSuccesfulEventHandler;
			store.RestorePurchasesFailedEvent += this.RestorePurchasesFailedEventHandler;
		}
	}
	
	void OnDisable()
	{
		// Unsubscribes and disposes the store. Re-enabling does not subscribe again, because that
		// happens only in Start, which runs once.
		this.Dispose();
	}
	
	#region Helper functions
	
	private char GetSeparator()
	{
		return '_';
	}
	
	/// <summary>
	/// Gets the product ID associated with a given Content Pack.
	/// </summary>
	/// <returns>
	/// The product ID.
	/// </returns>
	/// <param name='pack'>
	/// The ContentPack to associate with a Product.
	/// </param>
	public string GetProductID(ContentPack pack)
	{
		// A pack named "forest" gives "contentpack_forest".
		return GameStore.ContentPackProductIDPrefix + GetSeparator() + pack.name;
	}
	
	/// <summary>
	/// Gather Product IDs from all content packs in the level manager.
	/// </summary>
	/// <returns>
	/// The product IDs.
	/// </returns>
	private string[] GatherProductIDs()
	{
		var ids = new List<string>();
		var packs = LevelManager.Instance.content;
		for (int i = 0; i < packs.Count; ++i)
		{
			var pack = packs[i];
			// Only locked packs are offered as products.
			if (pack.IsLocked)
			{
				var productID = GameStore.ContentPackProductIDPrefix + GetSeparator() + pack.name;
				ids.Add(productID);
				Debug.Log("Product: " + productID);
			}
		}
		
		return ids.ToArray();
	}
	
	/// <summary>
	/// Handles the incomming Purchase event.
	/// </summary>
	/// <param name='productID'>
	/// Product ID.
	/// </param>
	private void HandlePurchase(string productID)
	{
		var rm = ReleaseManager.Instance;
		
		// Only the text between the first and second '_' is used as the pack name, e.g.
		// "contentpack_forest" gives "forest".
		var split = productID.Split(GetSeparator());
		if (split[0].Equals(GameStore.ContentPackProductIDPrefix))
		{
			var packname = split[1];
			// When a SteamTest instance exists, only the demo branch changes lock states.
			if(SteamTest.Instance!=null)
			{
				if(SteamTest.Instance.demoVersion)
				{
					LevelManager.Instance.ResetAllContentPackLockStates();
					LevelManager.Instance.SetAllContentPackLockStates(true);
					rm.currentProfile.unlockAllContent = false;
					LevelManager.Instance.SetContentPackLockedState(packname, true);
					Debug.Log("packname: "+packname);
					// Tutorials is set last, so its state overrides the blanket lock calls above.
					LevelManager.Instance.SetContentPackLockedState("tutorials", false);
				}
			
			}
			else 
			{
				LevelManager.Instance.SetContentPackLockedState(packname,false);
			}
		}
	}
	
	#endregion
	
	#region IStore
	
	public bool CanPurchase()
	{
		// Returns false instead of throwing, so callers can check this before buying.
		if (store != null)
			return store.CanPurchase();
		
		return false;
	}
	
	public Dictionary<string, Product> GetAvailableProducts()
	{
		if (store != null)
			return store.GetAvailableProducts();
		
		throw new Exception(GameStore.UnsupportedPlatform);
	}
	
	public void PurchaseProduct(string productID)
	{
		if (store != null)
			store.PurchaseProduct(productID);
		else
			throw new Exception(GameStore.UnsupportedPlatform);
	}

	public void RestorePurchases()
	{
		if (store != null)
			store.RestorePurchases();
		else
			throw new Exception(GameStore.UnsupportedPlatform);
	}
	
	public void Dispose()
	{
		// Mirrors the subscriptions made in Start, one for one.
		if (store != null)
		{
			store.ProductListReceivedEvent -= this.ProductListReceivedEventHandler;
			store.ProductListRequestFailedEvent -= this.ProductListRequestFailedEventHandler;
			store.PurchaseSuccesfulEvent -= this.PurchaseSuccesfulEventHandler;
			store.PurchaseFailedEvent -= this.PurchaseFailedEventHandler;
			store.RestorePurchasesSuccesfulEvent -= this.RestorePurchasesSuccesfulEventHandler;
			store.RestorePurchasesFailedEvent -= this.RestorePurchasesFailedEventHandler;
			store.Dispose();
		}
	}

	#endregion

	#region IStore Event Handlers
	
	private void RestorePurchasesFailedEventHandler(string error)
	{
		if (RestorePurchasesFailedEvent != null)
			RestorePurchasesFailedEvent(error);
	}
	
	private void RestorePurchasesSuccesfulEventHandler()
	{
		if (RestorePurchasesSuccesfulEvent != null)
			RestorePurchasesSuccesfulEvent();
	}
	
	private void PurchaseFailedEventHandler(string error)
	{
		if (PurchaseFailedEvent != null)
			PurchaseFailedEvent(error);
	}
	
	private void PurchaseSuccesfulEventHandler(Purchase purchase)
	{
		// Lock states change before listeners are told, so they already see the updated pack.
		this.HandlePurchase(purchase.productID);
		
		if (PurchaseSuccesfulEvent != null)
			PurchaseSuccesfulEvent(purchase);
	}
	
	private void ProductListRequestFailedEventHandler(string error)
	{
		if (ProductListRequestFailedEvent != null)
			ProductListRequestFailedEvent(error);
	}
	
	private void ProductListReceivedEventHandler(List<Product> products)
	{
		if (ProductListReceivedEvent != null)
			ProductListReceivedEvent(products);
	}	

	/// <summary>
	/// Built from three parts; the '*' characters in the middle part become '/'.
	/// </summary>
	public string ComputePublicKey()
	{
		string pub_start = "YOUR_PUBLIC_KEY_START";
		string d = "YOUR*PUBLIC*KEY*MIDDLE";
		d = d.Replace ('*', '/');

		string pub_end = "YOUR_PUBLIC_KEY_END";
		return pub_start + d + pub_end;
	}
	#endregion
}
