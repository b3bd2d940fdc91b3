/*
 * Draws a test screen of buttons that drive IAPManager: start billing, toggle offline mode, query
 * the test product, buy a product and consume the test product. Purchase results are logged.
 */
using UnityEngine;

public class IAPManagerDemo : MonoBehaviour 
{
	private void OnGUI()
	{
		// Scales a 480x320 layout in landscape-left and a 320x480 layout otherwise. For example, a
		// 960x640 landscape screen gives a scale of 2 on both axes. The rotation angle is 0, so
		// nothing rotates.
		if(Screen.orientation==ScreenOrientation.LandscapeLeft)
			GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis (0, new Vector3 (1, 1, 1)), new Vector3 (Screen.width / 480f, Screen.height / 320f, 1));
		else
			GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis (0, new Vector3 (1, 1, 1)), new Vector3 (Screen.width / 320f, Screen.height / 480f, 1));


		if(GUI.Button(new Rect(10,10,150,30),"Init"))
		{
			IAPManager.initIAP();
		}

		if(GUI.Button(new Rect(180,10,150,30),"Offline Mode : "+Constants.INAPPOFFILINEMODE))
		{
			Constants.INAPPOFFILINEMODE=!Constants.INAPPOFFILINEMODE;
		}

		if(GUI.Button(new Rect(10,50,150,30),"Init Skus"))
		{
			string[] productIds = { "android.test.purchased"};
			// instance stays null until Init creates the manager, unless an IAPManager already
			// exists in the scene.
			IAPManager.instance.initSkus(productIds);
		}


		if(GUI.Button(new Rect(10,90,150,30),"Purchase"))
		{
			string[] productIds = { "com.miveNia.FingerSlayer.1250000Coins"};
			PurchaseProduct(productIds[0]);
		}

		if(GUI.Button(new Rect(180,90,150,30),"consume"))
		{
			GoogleIAB.consumeProduct("android.test.purchased");
		}
	}

	/// <summary>
	/// isConsumable defaults to true, so a successful purchase is reported after consumption.
	/// </summary>
	void PurchaseProduct(string inAppID,bool isConsumable=true)
	{
		IAPManager.instance.purchaseProduct(inAppID, isConsumable,(bool didSucceded , string _inAppID)=>
		                                    	{
			if(didSucceded)
				OnPurchaseSuccessful(_inAppID);
			else
				OnPurchaseFail(_inAppID);
		});
	}


	void OnPurchaseSuccessful(string inAppID)
	{
		Debug.LogError("InApp SuccessFully Completed for : "+inAppID);
	}
	
	void OnPurchaseFail(string error)
	{
		Debug.LogError("InApp Failed : "+error);
	}
	
	
}
