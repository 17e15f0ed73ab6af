using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;


// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Shown while a purchase is pending and hidden in both ProcessPurchase and OnPurchaseFailed.
	/// </summary>
	public GameObject loadingScreen;
	public MenuSceneScript menuScript;
	// Unity IAP objects
	private static IStoreController m_StoreController; // The Unity Purchasing system.
	/// <summary>
	/// Static, so the controller survives scene reloads and Start does not initialize the store
	/// twice.
	/// </summary>
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.


	static Action<bool> callbackRestorePurchase;

	/// <summary>
	/// The store keeps the listener it was initialized with (the first menu's Purchaser), so the
	/// store's answers are handed on to the Purchaser of the menu loaded last.
	/// </summary>
	static Purchaser current;

	void Start()
	{
		current = this;
		menuScript.purchaseScript = this;
		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
		}
	}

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

		BatteryPack currentPack;
		// Each pack is registered under its IAP id, with mappings to the Google Play and Apple
		// store ids.
		int diamondsLength = PlayerData.diamondPacks.Length;
		for (int i = 0; i < diamondsLength; i++) 
		{
			currentPack = PlayerData.diamondPacks [i];
			// Null packs are skipped here, but ProcessPurchase dereferences every entry, so the
			// array must not contain nulls.
			if (currentPack == null) {
				Debug.Log ("currentPack null");
				continue;
			}
			builder.AddProduct (currentPack.productIDUnityIAP, ProductType.Consumable, new IDs {
				{currentPack.productIDGooglePlay, "GooglePlay"},
				{currentPack.productIDApple, "AppleAppStore"}
			});
		}
		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyProductID(string productId) 
	{
		// If Purchasing has been initialized ...
		if (IsInitialized()) 
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase) 
			{
				Debug.Log(string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
				if (loadingScreen != null)
					loadingScreen.SetActive (true);

				m_StoreController.InitiatePurchase (product);
			}
			// Otherwise ...
			else {
				// ... report the product look-up failure situation  
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else 
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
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
	}


	public void OnInitializeFailed(InitializationFailureReason error) 
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	/// <summary>
	/// Packs are matched by their IAP id using an exact, case-sensitive comparison; an unmatched
	/// product grants nothing but is still reported Complete.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
	{
		if (current != this && current != null)
			return current.ProcessPurchase(args);
		Debug.Log ("ProcessPurchase");
		// A consumable product has been purchased by this user.
		BatteryPack purchasedPack = null;
		int diamondsLength = PlayerData.diamondPacks.Length;
		for (int i = 0; i < diamondsLength; i++) 
		{
			var currentPack = PlayerData.diamondPacks [i];
			if (String.Equals (args.purchasedProduct.definition.id, currentPack.productIDUnityIAP, StringComparison.Ordinal)) {
				purchasedPack = currentPack;
				break;
			}
		}

		if (purchasedPack != null) {
			bool validPurchase = false;
			// Receipts are skipped in the editor because the editor store has no real receipt to
			// check.
			if (Application.isEditor) {
				validPurchase = true;
			} else {

			// Prepare the validator with the secrets we prepared in the Editor
			// obfuscation window.
			var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

			// On Google Play, result has a single product ID.
			// On Apple stores, receipts contain multiple products.
			IPurchaseReceipt[] result=null;
			try
			{
				// On Google Play, result has a single product ID.
				// On Apple stores, receipts contain multiple products.
				result = validator.Validate(args.purchasedProduct.receipt);
				// For informational purposes, we list the receipt(s)

				Debug.Log("Receipt looks to be valid. Contents:");

				Mixpanel.SendEvent ("Receipt Validation 0 passed", new Dictionary<string, object>(){
					{"Product ", purchasedPack.productIDUnityIAP}
				});
				// A receipt can hold several products, and any one matching this pack's IAP,
				// Google or Apple id, ignoring case, counts as valid.
				foreach (IPurchaseReceipt productReceipt in result) {
					Debug.Log(productReceipt.productID);
					Debug.Log(productReceipt.purchaseDate);
					Debug.Log(productReceipt.transactionID);
					if(String.Equals(productReceipt.productID, purchasedPack.productIDUnityIAP, StringComparison.OrdinalIgnoreCase) ||
						String.Equals(productReceipt.productID, purchasedPack.productIDGooglePlay, StringComparison.OrdinalIgnoreCase) ||
						String.Equals(productReceipt.productID, purchasedPack.productIDApple, StringComparison.OrdinalIgnoreCase)){
						Debug.Log ("Receipt validated");
						Mixpanel.SendEvent ("Receipt Validation 1 passed", new Dictionary<string, object>(){
							{"Product ", purchasedPack.productIDUnityIAP}
						});
						validPurchase = true;
					}
				}

			}
			catch (Exception ex) {
				Debug.LogFormat ("Validation of receipt for product {0} fails with error {1}", purchasedPack.productIDUnityIAP, ex.ToString ());
				Mixpanel.SendEvent ("Validation of receipt failed", new Dictionary<string, object> () {
					{"Error", ex.ToString() }
				});
				// A malformed or forged receipt throws, so nothing is granted.
				validPurchase = false;

			}
			}

			// If the transaction was a valid purchase ...
			if (validPurchase) 
			{
				// Diamonds are added before the header and shop refresh, so both show the new
				// balance.
				Mixpanel.SetProfilePurchase (purchasedPack.priceMoney, purchasedPack.productIDUnityIAP);
				//... then unlock the appropriate content (in this case, diamonds).
				MenuSceneScript.newDiamonds = true;
				PlayerData.IncrementDiamonds (purchasedPack.diamondsAmount);
				menuScript.PopulateHeader ();
				WebCommunication.instance.SendStats ();
				menuScript.PopulateShopWindow ();
			}
		}
		if (loadingScreen != null)
			loadingScreen.SetActive (false);

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
		// and when that save is delayed.
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) 
	{
		if (current != this && current != null) {
			current.OnPurchaseFailed(product, failureReason);
			return;
		}
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

		Mixpanel.SendEvent ("Purchase failed", new Dictionary<string, object> () {
			{"Error", failureReason},
			{"Product",  product.definition.id}
		});
		if (loadingScreen != null)
			loadingScreen.SetActive (false);

	}
}
