/*
 * Store screen for a content pack. Start subscribes to GameStore events and wires the buttons;
 * Enable fills in the title, localized splash and purchase button state for a pack. Purchase
 * either opens the Steam overlay on the main game or DLC page, chosen by type, or asks GameStore
 * to buy productID, with buying blocking repeat requests until a failure event clears it. Success
 * and restore events, Escape and the back button all return to the level pack menu.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class StoreMenu : MonoBehaviour
{
	public LevelSelectMenu levelSelectMenu;
	public LevelGroupMenu levelGroupMenu;
	public LevelPackMenu levelPackMenu;
	public MainMenu mainMenu;

	public UILabel title;
	public UILabel purchaseButtonLabel;
	public UIButton purchaseButton;
	public UIButton restoreButton;
	public UIButton backButton;
	public UITexture background;

	LevelCollection levels;
	string productID;
	public bool buying;
	private bool type;

    private SteamFriendsTest steamFriendsTest;
	private LanguageManager thisLanguageManager;
	private bool dlcOverride = true;

	void Start()
	{
		if(SteamTest.Initialized){
			// The overlay helper is looked up only when Steam started; OnPurchaseButton uses it in
			// that case.
			steamFriendsTest = FindObjectOfType (typeof(SteamFriendsTest)) as SteamFriendsTest;
		}

		thisLanguageManager = LanguageManager.Instance;

		

		GameStore store = GameStore.Instance;
		store.ProductListRequestFailedEvent += ErrorHandler;
		store.PurchaseSuccesfulEvent += PurchaseSuccesfulHandler;
		store.PurchaseFailedEvent += ErrorHandler;
		store.RestorePurchasesSuccesfulEvent += RestorePurchasesSuccesfulEventHandler;
		store.RestorePurchasesFailedEvent += ErrorHandler;
		
		UIEventListener.Get(backButton.gameObject).onClick += OnBackButton;
		UIEventListener.Get(purchaseButton.gameObject).onClick += OnPurchaseButton;
		// Restore is wired only when no Steam instance exists.
		if(!SteamTest.Initialized && SteamTest.Instance == null)
			UIEventListener.Get(restoreButton.gameObject).onClick += OnRestoreButton;
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
						OnBackButton (this.gameObject);
				}

		if (dlcOverride == false)
		{
			if(Input.GetKeyDown (KeyCode.D) && Input.GetKeyDown (KeyCode.L) && Input.GetKeyDown (KeyCode.C))
			{
				dlcOverride = true;
				Debug.Log ("Overriding DLC lock");
			}
		}
	}
	
	public void Enable(LevelCollection levels)
	{
		// Uses only the first pack of the collection.
		ContentPack pack = levels.packs[0];

		Enable(pack);
	}

	public void Enable(ContentPack pack)
	{
		NGUITools.SetActive(gameObject, true);
		levels = pack.levelcollections[0];
		buying = false;
		// True for any pack other than the main content; selects the DLC store page over the main
		// game page.
		type = pack != LevelManager.Instance.mainContent;

		title.text = pack.title;
		CheckStore(pack);

		if(pack.storeSplash!= null)
		{
			background.gameObject.SetActive(true);
			thisLanguageManager = LanguageManager.Instance;
			Debug.Log("Localization."+pack.storeSplash.name.ToString());
			// The localized texture key is "Localization." plus the splash asset name.
			background.mainTexture = thisLanguageManager.GetTexture("Localization."+pack.storeSplash.name.ToString());
		}
		else
		{
			background.gameObject.SetActive(false);
		}

		if (Game.IsJoystickEnabled)
		{
			// The back button is hidden with a joystick; OnCancel covers going back in that case.
			NGUITools.SetActive(backButton.gameObject, false);
		}
	}

	public void Enable(int selection,ContentPack pack)
	{

		Debug.Log (pack.name);
		NGUITools.SetActive(gameObject, true);

		// 1 selects the main game page and 2 the DLC page; any other value keeps the previous
		// type. This overload skips CheckStore, so productID and the purchase button keep their
		// earlier state.
		if (selection == 1)
		{
			type = false;
		}
		else if (selection == 2)
		{
			type = true;
		}
		title.text = pack.title;

		if(pack.storeSplash!= null)
		{
			background.gameObject.SetActive(true);
			thisLanguageManager = LanguageManager.Instance;
			Debug.Log("Localization."+pack.storeSplash.name.ToString());
			background.mainTexture = thisLanguageManager.GetTexture("Localization."+pack.storeSplash.name.ToString());
		}
		else
		{
			background.gameObject.SetActive(false);
		}

		if (Game.IsJoystickEnabled) 
		{
			NGUITools.SetActive(backButton.gameObject, false);
		}
	}

	public void Disable()
	{
		NGUITools.SetActive(gameObject, false);
	}

	void CheckStore(ContentPack pack)
	{
		GameStore store = GameStore.Instance;

		// Steam and the editor enable purchase outright; a device store enables it only when the
		// pack's product ID is among the available products. Otherwise restore is disabled as
		// well.
		if(store.CanPurchase() || Application.isEditor || SteamTest.Initialized)
		{

			if(SteamTest.Initialized == true)
			{
				purchaseButton.isEnabled = true;
			}
			else if(!Application.isEditor)
			{
				Dictionary<string, Product> products = store.GetAvailableProducts();
				Debug.Log(products);

				productID = store.GetProductID(pack);
				Product product = null;
				if (products.TryGetValue(productID, out product))
				{
					purchaseButton.isEnabled = true;
				}
				else
				{
					purchaseButton.isEnabled = false;
				}
			}
			else
			{
				purchaseButton.isEnabled = true;
			}
		}
		else
		{
			purchaseButton.isEnabled = false;
			if (restoreButton != null)
			{
				restoreButton.isEnabled = false;
			}
		}
	}
	
	void OnBackButton(GameObject obj)
	{
		if (SFXManager.Instance != null)
			SFXManager.Instance.PlayOneTime("Cancel");

		if (SteamTest.Instance != null)
			SteamTest.Instance.dlcBought = true; // required in case refreshing game in an offline mode

		NGUITools.SetActive(levelPackMenu.gameObject, true);
		levelPackMenu.Enable();
		Disable();
	}
	
	void OnPurchaseButton(GameObject obj)
	{
		if(SteamTest.Initialized == true)
		{
			if(type == false)
			{   
				Debug.Log("Opening overlay with store page: "+SteamTest.mainGameID); 
				
				steamFriendsTest.ActivateGameOverlayToStore(SteamTest.mainGameID);
			}
			
			if(type == true)
			{
				steamFriendsTest.ActivateGameOverlayToStore(SteamTest.dlcID);

				Debug.Log ("Opening overlay with store page: "+SteamTest.dlcID);
			}
			
		}
		else if (!buying)
		{
			// Set before CanPurchase is checked, so if the store cannot purchase it stays true
			// until Enable(pack) or an error event resets it.
			buying = true;
			GameStore store = GameStore.Instance;
			if (store.CanPurchase())
			{
				store.PurchaseProduct(productID);
			}
		}
	}

	void OnRestoreButton(GameObject obj)
	{
		GameStore store = GameStore.Instance;
		store.RestorePurchases();
	}
	
	void PurchaseSuccesfulHandler(Purchase purchase)
	{
		OnBackButton(this.gameObject);
		if (SFXManager.Instance != null)
			SFXManager.Instance.PlayOneTime("Buy");
	}
	
	void RestorePurchasesSuccesfulEventHandler()
	{
		OnBackButton(this.gameObject);
	}
	
	void ErrorHandler(string error)
	{
		// Shared by product list, purchase and restore failures; clearing buying allows another
		// attempt.
		buying = false;
		if (SFXManager.Instance != null)
			SFXManager.Instance.PlayOneTime("BuyFailure");
	}

	/// <summary>
	/// OnConfirm and OnCancel map to the same handlers as the purchase and back buttons.
	/// </summary>
	void OnConfirm()
	{
		OnPurchaseButton(gameObject);
	}

	void OnCancel()
	{
		OnBackButton(gameObject);
	}
}
