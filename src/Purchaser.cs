/*
 * Runs in-app purchasing for three consumable diamond pouches through one instance kept across
 * scene loads. Start begins store initialization, and OnInitialized keeps the controller and
 * extension provider in static fields and fills the shop's price labels. Each later scene load
 * finds the event system, loading overlay, menu camera and shop again, and refreshes prices once
 * the store is ready. A purchase goes from BuyConsumable to InitiatePurchase, and the store
 * answers through ProcessPurchase or OnPurchaseFailed. Every way that path can end re-enables the
 * event system and menu camera and hides the loading overlay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Static, so the store references outlive this object and any duplicate; only OnInitialized
	/// sets them, and IsInitialized needs both.
	/// </summary>
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
	/// <summary>
	/// Indexes 0, 1 and 2 receive the tiny, small and medium pouch prices, so the list needs at
	/// least three labels; on scene load the shop's own list replaces it.
	/// </summary>
	public List<Text> DiamondText;
	public ShopScript shopScript;
	public GameObject EventSystem;
	public GameObject LoadingPurchase;
	MenuCamera menucam;
	/// <summary>
	/// Assigned only in GetDiamondChestPrize, which must have run before ProcessPurchase reads
	/// AdsRemoved.
	/// </summary>
	DataScript data;

	// Products
	public const string kProductIDConsumableTiny = "small_pouch";
	/// <summary>
	/// These IDs are registered in InitializePurchasing and compared ordinally in ProcessPurchase,
	/// so every place must use the same strings.
	/// </summary>
	public const string kProductIDConsumableSmall = "medium_pouch";
	public const string kProductIDConsumableMedium = "big_pouch";

	public static Purchaser Instance;

	void Awake(){
		SceneManager.sceneLoaded += OnSceneLoaded;
		if (Instance == null) { 									// If there isn't an instance,
			Instance = this; 										// set this to it
			DontDestroyOnLoad (gameObject); 						// and don't destroy this object
		} else {
			// A copy that arrives with a reloaded scene is destroyed at once, so the first
			// instance stays the only one.
			DestroyImmediate (gameObject);
		}
	}

	/// <summary>
	/// Maps a chest index to its product ID: 0 gives small_pouch, 1 gives medium_pouch, 2 gives
	/// big_pouch, and any other index gives an empty string.
	/// </summary>
	public static string GetChestID(int id){
		switch (id) {
		case 0:
			return kProductIDConsumableTiny;
		case 1:
			return kProductIDConsumableSmall;
		case 2:
			return kProductIDConsumableMedium;
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Each lookup is guarded, so a scene without one of the tagged objects leaves the earlier
	/// reference in place.
	/// </summary>
	void OnSceneLoaded(Scene scene, LoadSceneMode mode){
		if (GameObject.FindGameObjectWithTag ("EventSystem") != null) {
			EventSystem = GameObject.FindGameObjectWithTag ("EventSystem");
		}
		if (GameObject.FindGameObjectWithTag ("LoadingPurchase") != null) {
			// FindGameObjectWithTag only finds active objects, so the tagged parent stays on and
			// its first child is the overlay that purchases show and hide.
			LoadingPurchase = GameObject.FindGameObjectWithTag ("LoadingPurchase").transform.GetChild (0).gameObject;	
		}

		if (GameObject.FindGameObjectWithTag ("MainCamera") != null) {
			GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
			menucam = cam.GetComponent<MenuCamera>();
		}

		if (GameObject.FindGameObjectWithTag("ShopScript")!=null) {
			shopScript = GameObject.FindGameObjectWithTag ("ShopScript").GetComponent<ShopScript> ();
			DiamondText = shopScript.DiamondText;
			// If the store is not ready yet, OnInitialized fills the prices later instead.
			if (IsInitialized ()) {
				GetDiamondChestPrize ();
			}
		}
	}
		
	/// <summary>
	/// Unlike OnSceneLoaded, these lookups are unguarded, so the first scene must hold the
	/// EventSystem, LoadingPurchase and MainCamera tagged objects, the camera carrying a
	/// MenuCamera.
	/// </summary>
	void Start()
	{
		EventSystem = GameObject.FindGameObjectWithTag ("EventSystem");
		LoadingPurchase = GameObject.FindGameObjectWithTag ("LoadingPurchase").transform.GetChild (0).gameObject;
		GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
		menucam = cam.GetComponent<MenuCamera>();

		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
		}
	}
		
	/// <summary>
	/// Registers the three pouches and starts asynchronous initialization; the result arrives in
	/// OnInitialized or OnInitializeFailed, and a call made after initialization does nothing.
	/// </summary>
	public void InitializePurchasing() 
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			// ... we are done here.
			return;
		}

		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			builder.AddProduct(kProductIDConsumableTiny, ProductType.Consumable);
			builder.AddProduct(kProductIDConsumableSmall, ProductType.Consumable);
			builder.AddProduct(kProductIDConsumableMedium, ProductType.Consumable);
		
		UnityPurchasing.Initialize (this, builder);
	}
		
		
	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
		
	public void BuyConsumable(string productID)
	{
		// Buy the consumable product using its productID of the product that was defined.
		BuyProductID(productID);
	}


	void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			else{
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				// Both failure branches undo the purchase UI state the same way ProcessPurchase
				// and OnPurchaseFailed do, so input and the menu camera come back.
				EventSystem.SetActive (true);
				LoadingPurchase.SetActive (false);
				menucam.enabled = true;
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
			EventSystem.SetActive (true);
			LoadingPurchase.SetActive (false);
			menucam.enabled = true;
		}
	}


	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
		// Filling prices here needs DiamondText and a gameData-tagged object with a DataScript to
		// be present already, and the call also sets data for ProcessPurchase.
		GetDiamondChestPrize();
	}


	/// <summary>
	/// The store references stay null, so later purchase attempts take the not-initialized branch
	/// of BuyProductID, which restores the UI.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	/// <summary>
	/// Logs the purchase to Unity Analytics, and to Facebook if that SDK is initialized, for every
	/// product including unrecognized ones, and then grants the matching pouch reward.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string customEvent = "IAP_purchase";
		var dict = new Dictionary<string, object>();
		dict.Add("Item", args.purchasedProduct.definition.id);
		Analytics.CustomEvent(customEvent, dict);
		if (FB.IsInitialized) {
			FB.LogAppEvent(
				"IAP_purchase",
				null,
				new Dictionary<string, object>() {
					{ "Item", args.purchasedProduct.definition.id }
				});
		}
		// A consumable product has been purchased by this user.
		if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumableTiny, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			// Any pouch purchase also turns AdsRemoved on; the check only skips rewriting a value
			// that is already true.
			if (data.AdsRemoved==false) {
				data.AdsRemoved = true;
			}

			// The shop receives reward type 0, one reward, price type 2 and a quantity before
			// GetChestNow is called; the three pouches differ only in quantity (2000, 7000 or
			// 12000) and in the GetChestNow argument (6, 7 or 8).
			shopScript.SetRewardType (0);
			shopScript.SetNumberReward (1);
			shopScript.SetPriceType (2);
			shopScript.SetRewardQuantity (2000);
			shopScript.GetChestNow (6);
		}

		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumableSmall, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			if (data.AdsRemoved==false) {
				data.AdsRemoved = true;
			}

			shopScript.SetRewardType (0);
			shopScript.SetNumberReward (1);
			shopScript.SetPriceType (2);
			shopScript.SetRewardQuantity (7000);
			shopScript.GetChestNow (7);
		}

		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumableMedium, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			if (data.AdsRemoved==false) {
				data.AdsRemoved = true;
			}

			shopScript.SetRewardType (0);
			shopScript.SetNumberReward (1);
			shopScript.SetPriceType (2);
			shopScript.SetRewardQuantity (12000);
			shopScript.GetChestNow (8);
		}
		else
		{
			// An unknown ID grants nothing, but it still restores the UI and is returned as
			// Complete.
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}

		menucam.enabled = true;
		EventSystem.SetActive (true);
		LoadingPurchase.SetActive (false);

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 

		return PurchaseProcessingResult.Complete;
	}


	/// <summary>
	/// Restores the UI the same way ProcessPurchase does; the log shows the store-specific ID
	/// rather than the product ID.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		menucam.enabled = true;
		EventSystem.SetActive (true);
		LoadingPurchase.SetActive (false);
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

	/// <summary>
	/// Refreshes the data reference, writes each pouch's localized price into DiamondText, then
	/// shrinks long labels so they fit.
	/// </summary>
	void GetDiamondChestPrize(){
		data = GameObject.FindGameObjectWithTag ("gameData").GetComponent<DataScript> ();
		DiamondText[0].text = m_StoreController.products.WithID(kProductIDConsumableTiny).metadata.localizedPriceString;
		DiamondText[1].text = m_StoreController.products.WithID(kProductIDConsumableSmall).metadata.localizedPriceString;
		DiamondText[2].text = m_StoreController.products.WithID(kProductIDConsumableMedium).metadata.localizedPriceString;
		// Font size steps down with text length: over 7 characters gives 40, exactly 7 gives 45, 6
		// gives 50, 5 gives 55, and 4 or fewer keep their size, so $12.99 with 6 characters gets
		// 50. Labels past index 2 are resized too.
		for (int i = 0; i < DiamondText.Count; i++) {
			if (DiamondText [i].text.Length > 7) {
				DiamondText [i].fontSize = 40;
			} else if (DiamondText [i].text.Length > 6) {
				DiamondText [i].fontSize = 45;
			}
			else if (DiamondText [i].text.Length > 5) {
				DiamondText [i].fontSize = 50;	
			} else if (DiamondText [i].text.Length > 4) {
				DiamondText [i].fontSize = 55;
			}
		}
	}
}
