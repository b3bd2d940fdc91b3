/*
 * Sells a non-consumable "unlock all" in-app purchase from a button press. A press is ignored
 * unless touch is available, and without internet a localized note is shown instead. Otherwise the
 * request goes to IAPManager, whose callback sends the result to the success or failure handler.
 * On success, level data fields 2 to 7 and the RemoveAds and Score2x game flags are set to 1, then
 * a localized congratulation is shown.
 */
using UnityEngine;

public class UnlockAll : MonoBehaviour
{
    /// <summary>
    /// Product identifier passed to IAPManager when buying.
    /// </summary>
    public const string gameId = "com.lannolin.fs.UnlockAll";

    /*********
   * @OnBuyButtonPressed : Called when the Buy Button is pressed
   * Buy the Non-Consumable In App Purchase Unlock All
   * ********/
    public void OnBuyButtonPressed ()
    {
        if (GameController.instance.isTouchAvailable) {
            // false marks the item as non-consumable, overriding the parameter's default of true.
            PurchaseProduct (gameId, false);
        }
    }

    private void PurchaseProduct (string inAppID, bool isConsumable = true)
    {
        if (GameController.instance.isInternetAvailable ()) {
            // The handlers receive the product ID reported by the callback, not the inAppID passed
            // in.
            IAPManager.instance.purchaseProduct (inAppID, isConsumable, (bool didSucceded, string _inAppID) => {
                if (didSucceded) {
                    OnPurchaseSuccessful (_inAppID);
                } else {
                    OnPurchaseFail (_inAppID);
                }
            });
        } else {
            string textMessage = LocaleManager.instance.GetLocaleString ("common_msg_1");
            string headLine = LocaleManager.instance.GetLocaleString ("txt_note");
            
            GameController.instance.ShowMessage (textMessage, headLine);
        }
    }

    public static void OnPurchaseSuccessful (string inAppID)
    {
        Debug.LogError ("InApp SuccessFully Completed for : " + inAppID);
        GameDataManager.instance.setlevelDataField (2, 1);
        GameDataManager.instance.setlevelDataField (3, 1);
        GameDataManager.instance.setlevelDataField (4, 1);
        GameDataManager.instance.setlevelDataField (5, 1);
        GameDataManager.instance.setlevelDataField (6, 1);
        GameDataManager.instance.setlevelDataField (7, 1);                
        GameDataManager.instance.setGameDataField ("RemoveAds", "1");
        GameDataManager.instance.setGameDataField ("Score2x", "1");

        string textMessage = LocaleManager.instance.GetLocaleString ("Text_inAppS");
        string headLine = LocaleManager.instance.GetLocaleString ("Text_Congratulations");

        GameController.instance.ShowMessage (textMessage, headLine);
    }

    private void OnPurchaseFail (string error)
    {
        Debug.LogError ("InApp Failed : " + error);
        
        string textMessage = LocaleManager.instance.GetLocaleString ("Text_inAppF");
        
        // The headline here is a fixed English string, while the message text is localized.
        GameController.instance.ShowMessage (textMessage, "ALERT!");
    }

}
