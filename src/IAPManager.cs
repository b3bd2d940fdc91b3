/*
 * Connects the Google Play billing events to two static callbacks, one for a single purchase and
 * one for an inventory lookup. initIAP creates a manager that survives scene loads and starts
 * billing. purchaseProduct stores the callback and a payload, then starts the store purchase. On
 * success the decrypted payload is checked against the stored one. A "con" payload, or any debug
 * build, leads to consuming the product, and the consume event reports the result. Otherwise the
 * receipt goes to a server, whose answer or a 10-second timeout decides the result.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class IAPManager : MonoBehaviour {

	/// <summary>
	/// Shared by every purchase, so a new purchaseProduct call replaces the previous caller's
	/// callback. It is called with (true, productId) or (false, error or null).
	/// </summary>
	public static Action<bool,string> OnPurchaseFinished;
	/// <summary>
	/// Once set, this is never cleared here, so every later inventory query reports owned items
	/// instead of consuming them.
	/// </summary>
	public static Action<bool,List<string>> OnReceivePurchasedItems;
	GooglePurchase mPurchase;
	public Dictionary<string,string> InappPrices;
	/// <summary>
	/// Collects owned ids across inventory queries until RetrivePurchasedItems replaces it.
	/// </summary>
	List<string> PurchasedItemList;
	public static IAPManager instance;

	void Awake(){
		instance = GetComponent<IAPManager>();
		PurchasedItemList = new List<string>();
	}

	void initAllInapps()
	{
		string[] productIds = { "p1", "p7", "p8", "p10", "p11", "p6" };
		initSkus(productIds);
	}

	public static void initIAP()
	{
		if(instance==null)
		{
			// Reuses the root object found by name or creates it, and keeps both it and the
			// manager alive across scene loads. Adding the component runs Awake, which sets
			// instance.
			GameObject rvRoot = (GameObject.Find("GarteRias")==null)?new GameObject("GarteRias"): GameObject.Find("GarteRias");
			DontDestroyOnLoad(rvRoot);
			GameObject IapMgr = new GameObject("IAPMANAGER",typeof(IAPManager));
			IapMgr.transform.parent = rvRoot.transform;
			DontDestroyOnLoad(IapMgr);
		}
		// Runs on every initIAP call, even when a manager already exists.
		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
	}

	public void initSkus(string[] skus)
	{
		GoogleIAB.queryInventory(skus);
	}

	public void purchaseProduct(string productID, bool isConsumable,System.Action<bool,string> _OnPurchaseFinished)
	{
		OnPurchaseFinished = _OnPurchaseFinished;

		// Saved so consumePurchaseSucceededEvent can report it in debug builds, where the consumed
		// id is the test product.
		PlayerPrefs.SetString("CurrentPurchasingItem",productID);

		string developerPayload= CreateRandomEncryptedString( isConsumable);

		// In a debug build with offline mode on, success is reported at once and the store is
		// never contacted.
		if(Debug.isDebugBuild && Constants.INAPPOFFILINEMODE)
		{
			OnPurchaseFinished((true),productID);
		}
		else
		{
			string inAppProductID =(Debug.isDebugBuild)? "android.test.purchased": productID;

			Debug.LogError("purchaseProduct inAppProductID : "+inAppProductID);

			GoogleIAB.purchaseProduct(inAppProductID,developerPayload);
			Debug.LogError("Passing Developer Payload : "+developerPayload+ "Original : "+DataEncryptor.Decrypt(developerPayload));
		}
	}

	public void RetrivePurchasedItems(string[] Skus, bool isConsumable, System.Action<bool,List<string>>_OnReceivePurchasedItems)
	{
		// A fresh list keeps earlier query results out of this report. The answer arrives in
		// queryInventorySucceededEvent or queryInventoryFailedEvent.
		PurchasedItemList = null;
		PurchasedItemList = new List<string>();
		OnReceivePurchasedItems = _OnReceivePurchasedItems;
		initSkus(Skus);
	}

	public void RetrivePendingTransactions(string[] Skus, bool isConsumable, System.Action<bool,List<string>>_OnReceiveActiveItems)
	{

	}

	/// <summary>
	/// Subscribes only while enabled. OnDisable removes each handler, so a disabled manager gets no
	/// billing events.
	/// </summary>
	void OnEnable()
	{
		// Listen to all events for illustration purposes
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void billingSupportedEvent()
	{
		Debug.LogError( "billingSupportedEvent" );
	}

	void billingNotSupportedEvent( string error )
	{
		Debug.LogError( "billingNotSupportedEvent: " + error );
	}
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.LogError("Inside Query inventory succesdded : ");

		/*****************Store Item Ids **********************/
		foreach(GooglePurchase purchase in purchases)
		{
			PurchasedItemList.Add(purchase.productId);
		}
		/*************Store Prices**********************/
		foreach(GoogleSkuInfo skuI in skus)
		{
			if(InappPrices == null)
				InappPrices = new Dictionary<string, string>();
			// If an id appears twice, its last price wins.
			InappPrices[skuI.productId] = skuI.price;
		}

		if(OnReceivePurchasedItems!=null)//need only this type data so consumption not required
		{
			// Success means at least one owned item, so an empty inventory reports false with an
			// empty list.
			bool didSucced =(PurchasedItemList.Count>0)?true:false;
			OnReceivePurchasedItems(didSucced,PurchasedItemList);
		}
		else
		{
			// With no inventory callback set, each owned purchase is consumed, and each consume
			// event then reports through OnPurchaseFinished.
			foreach(GooglePurchase purchase in purchases)
			{
				
				GoogleIAB.consumeProduct(purchase.productId);
			}
		}

	}
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.LogError("inside query  inventory  Failed");
		if(OnReceivePurchasedItems!=null)
		{
			OnReceivePurchasedItems(false,null);
		}
	}
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		string id = string.Empty;
		string devPay = string.Empty;
		
		// In debug builds devPay is read from the same key it is compared with below, so the check
		// passes and the test id is consumed.
		if(Debug.isDebugBuild)
		{
			id = "android.test.purchased";
			Debug.LogError("CONSUMING PURCHASE :::: "+id);
			devPay=PlayerPrefs.GetString("developerPayload");
		}else{
			id = purchase.productId;
			devPay = DataEncryptor.Decrypt(purchase.developerPayload);
		}

		if(devPay == PlayerPrefs.GetString("developerPayload"))
		{
			// The "con" prefix marks a consumable. Success is then reported by
			// consumePurchaseSucceededEvent, while other payloads go to server verification.
			if(Debug.isDebugBuild || devPay.Substring(0,3)=="con")
			{
				GoogleIAB.consumeProduct(id);
			}
			else if(devPay.Substring(0,3)!= "con")
			{
				VerifyPurchases(purchase);
			}
		}
		else if(OnPurchaseFinished!=null)
		{
			// A payload mismatch reports failure with no id.
			OnPurchaseFinished(false,null);
		}

	}

	void VerifyPurchases(GooglePurchase purchase)
	{
		string url = "http://www.garteria.example/InAppPurchaseVerification/verify.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("responseData",purchase.originalJson);
		form.AddField("signature",purchase.signature);
		
		// mPurchase is set after the request starts, but the coroutine yields before reading it,
		// so purchaseResult sees this purchase.
		StartCoroutine("GetResponceFromServer",new WWW(url,form));

		mPurchase = purchase;
		
	}

	IEnumerator GetResponceFromServer(WWW purchaseData)
	{
		// Whichever finishes first, the response or the 10-second timer, stops the other, so
		// purchaseResult runs once per verification.
		StartCoroutine("ThresholdTimerForServerResponse");
		yield return purchaseData;

		StopCoroutine("ThresholdTimerForServerResponse");


		bool PurchaseSuccessFull=false;

		if (purchaseData.error == null)
		{
			// Only a body of "true", ignoring case, counts as verified. Any other body or an error
			// counts as failure.
			if( purchaseData.text.ToLower()=="true" )
			{
				PurchaseSuccessFull=true;
			}
			Debug.LogError("Result OK!: WWW.data : "+purchaseData.data);
		}
		else
		{
			PurchaseSuccessFull=false;
			Debug.LogError ("WWW Error: " + purchaseData.error);
		}

		purchaseResult(PurchaseSuccessFull);
	}

	IEnumerator ThresholdTimerForServerResponse()
	{
		yield return new WaitForSeconds(10f);
		StopCoroutine("GetResponceFromServer");
		purchaseResult(false);
	}

	void purchaseResult(bool PurchaseSuccessFull)
	{
		
		if(PurchaseSuccessFull)
		{
			if(OnPurchaseFinished!=null)
			{
				OnPurchaseFinished(true,mPurchase.productId);
			}

		}
		else if(OnPurchaseFinished!=null)
		{
			OnPurchaseFinished(false,null);
		}
	}
	
	void purchaseFailedEvent( string error ,int result)
	{
		Debug.LogError( "purchaseFailedEvent: " + error + "  , result = "+result );
		if(OnPurchaseFinished!=null)
		{
			OnPurchaseFinished(false,error);
		}

	}
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.LogError( "consumePurchaseSucceededEvent: " + purchase );
		string productId = (Debug.isDebugBuild)? PlayerPrefs.GetString("CurrentPurchasingItem"):purchase.productId;
		if(OnPurchaseFinished!=null)
			OnPurchaseFinished(true,productId);
	}
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.LogError( "consumePurchaseFailedEvent: " + error );
		if(OnPurchaseFinished!=null)
		{
			OnPurchaseFinished(false,error);
		}

	}

	/// <summary>
	/// The payload is a fixed string with a "con" or "non" prefix. Its plain form is saved for the
	/// comparison in purchaseSucceededEvent, and its encrypted form is sent with the purchase.
	/// </summary>
	public static string CreateRandomEncryptedString( bool isConsumable)
	{
		string str = "abcxyz123";
		str = (isConsumable) ? "con" + str: "non" + str;

		PlayerPrefs.SetString("developerPayload", str);

		return DataEncryptor.Encrypt (str);
	}
}
