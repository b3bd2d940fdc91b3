/*
 * Runs a free-coins popup with four reward buttons: Twitter follow, Twitter share, YouTube
 * subscribe and a video ad. Each claim sets a PlayerPrefs flag to 1, adds the coin amount parsed
 * from the button's own label to GameController.Coins, and OnGetMoreSuccess then puts the button
 * in a disabled done state. Link rewards are paid when the app resumes, the share reward in the
 * post dialog's callback, and the video reward from the Vungle viewed event. Completing a Twitter
 * reward while both Twitter flags are set also unlocks survival mode with a sliding banner.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using System; 

public class s_FreeCoins : MonoBehaviour
{
    public GameObject FollowOnTwitter;
    public GameObject ShareOnTwitter;
    public GameObject SubscribeYouTube;
    public GameObject WatchVideo;
	public Sprite DoneBtnImg;
    /// <summary>
    /// Set when the subscribe link is opened; the reward is paid on the next resume in
    /// OnApplicationPause.
    /// </summary>
    bool isYoutubeCalled = false;
    /// <summary>
    /// Same as isYoutubeCalled, but for the follow link.
    /// </summary>
    bool isTwFollowus = false;
    /// <summary>
    /// Raised by the Twitter actions and cleared at the end of each completed reward;
    /// OnGetMoreSuccess unlocks survival mode only while it is set and both Twitter flags are 1.
    /// </summary>
    bool isTwitterShare = false;
	/// <summary>
	/// Banner spawned on unlock; destroyed after its return slide, or when the popup is disabled.
	/// </summary>
	GameObject unlockBanner;
	GameObject LoadingBar;
	
    void OnEnable()
    {    
		Set_MoreBucks();

        // These subscriptions pair with the removals in OnDisable, so a closed popup stops
        // receiving ad events.
        Vungle.onAdStartedEvent += onAdStartedEvent;
        Vungle.onAdViewedEvent += onAdViewedEvent;
    }

    void OnDisable()
    {
		if(unlockBanner!=null){
			Destroy(unlockBanner);
		}
        Vungle.onAdStartedEvent -= onAdStartedEvent;
        Vungle.onAdViewedEvent -= onAdViewedEvent;
    }
	
	void Set_MoreBucks()
    {
        // With no video available the button is hidden, but its done state is still applied below.
        if(FrequencyManager.instance.IsVideoAvailable(true) == false)
        {
            WatchVideo.SetActive(false);
        }
		
        OnGetMoreSuccess(FollowOnTwitter, "isTwitterFollowUs");
        OnGetMoreSuccess(ShareOnTwitter, "isTwitterPost");
        OnGetMoreSuccess(SubscribeYouTube, "isYoutubeVideo");
        OnGetMoreSuccess(WatchVideo, "isWatchVideo");
    }

    void OnGetMoreSuccess(GameObject rewardButton, string prefsKey)
    {
        // Does nothing until prefsKey is stored as 1; until then the button stays claimable.
        if (PlayerPrefs.GetInt(prefsKey, 0) == 1)
        {
		  Debug.LogError("isTwitterShare : "+isTwitterShare +" : isTwitterFollowUs : "+ PlayerPrefs.GetInt("isTwitterFollowUs", 0)+" : isTwitterPost : "+PlayerPrefs.GetInt("isTwitterPost", 0));
		  if(isTwitterShare && PlayerPrefs.GetInt("isTwitterFollowUs", 0) == 1 && PlayerPrefs.GetInt("isTwitterPost", 0) == 1)
		  {
		  // Persists the unlock through GameDataManager and, if the mode-select screen exists,
		  // removes its survival lock.
		  GameDataManager.instance.setlevelDataField(4,1);
			if (SelectModePlayWithFingoo.instance) 
			{ 
				SelectModePlayWithFingoo.instance.SurvivalLock.SetActive(false);	
                SelectModePlayWithFingoo.instance.SurvivalModeStatus = 1;
			}
		unlockBanner = GameController.instance.SpawnUIWindowFromResources("Prefabs/Popups/UnlockBanner");
		unlockBanner.transform.localPosition = new Vector3(unlockBanner.transform.localPosition.x,unlockBanner.transform.localPosition.y,-96);
		Text bannerText = unlockBanner.transform.FindChild("PopUpUnlockBanner").FindChild("Text_UnlockBanner").gameObject.GetComponent<Text>();
		string unlockTxt = LocaleManager.instance.GetLocaleString("Text_UnlockModeBanner");
		// The ### placeholder in the localized template is replaced by the localized survival mode
		// name.
		unlockTxt = unlockTxt.Replace("###",LocaleManager.instance.GetLocaleString("Text_btnSurvivalMode"));
		bannerText.text = unlockTxt;
		 // Slides the banner down by 0.62 times the aspect multiplier over 1 s;
		 // completeUnlockAnimation then moves it back.
		 iTween.MoveBy(unlockBanner,iTween.Hash("y",-0.62f*UIAspectManager.instance.AspectMultiplier_Y,"time",1.0f,
                                                               "easeType",iTween.EaseType.linear,"onComplete","completeUnlockAnimation","onCompleteTarget",transform.gameObject));
		  }
		  // Cleared so a later call cannot repeat the unlock without a new Twitter action.
		  isTwitterShare = false;
            rewardButton.GetComponent<Image>().sprite = DoneBtnImg;
            rewardButton.GetComponent<Button>().enabled = false;
            rewardButton.transform.FindChild("Image-Coin").gameObject.SetActive(false);
            rewardButton.transform.FindChild("Text").gameObject.SetActive(false);
            rewardButton.transform.FindChild("Image-Done").gameObject.SetActive(true);
		  // While any of the other three rewards is unclaimed, the video flag is reset, so the
		  // video reward can be earned again on a later visit; WatchVideo is checked last in
		  // Set_MoreBucks and so then stays active.
		  if(PlayerPrefs.GetInt("isTwitterFollowUs", 0) == 0 || PlayerPrefs.GetInt("isTwitterPost", 0) == 0 || PlayerPrefs.GetInt("isYoutubeVideo", 0) == 0)
		  {
			  PlayerPrefs.SetInt("isWatchVideo",0);
		  }
        }
    }
	
	/// <summary>
	/// Return slide over the same distance after a 0.5 s pause, lasting 0.5 s, then destroyBanner.
	/// </summary>
	void completeUnlockAnimation()
	{
		iTween.MoveBy(unlockBanner,iTween.Hash("y",0.62f*UIAspectManager.instance.AspectMultiplier_Y,"time",0.5f,"delay",0.5f,
                                                               "easeType",iTween.EaseType.linear,"onComplete","destroyBanner","onCompleteTarget",transform.gameObject));		
	}
	
	void destroyBanner()
	{
			Destroy(unlockBanner);	
			unlockBanner=null;
    }
	
    void onAdViewedEvent(double watchTime, double videoTime)
    {
        // Pays only when the ad was watched to its end. The amount is the button label with commas
        // removed, for example "1,000" becomes 1000.
        if (watchTime >= videoTime)
        { 
            PlayerPrefs.SetInt("isWatchVideo", 1);
            GameController.Coins += int.Parse(Regex.Replace(WatchVideo.transform.FindChild("Text").GetComponent<Text>().text, ",", ""));
            GameController.instance.UpdateGameCurrencyFromConstans();
            OnGetMoreSuccess(WatchVideo, "isWatchVideo");
        }
    }

    void onAdStartedEvent()
    {
    }

    /*********************************************~ twitter follow us ~****************************************************************/
    public void OnFollowOnTwitterPressed()
    {
        print("OnFollowOnTwitterPressed.....");
        // Only sets the flags and opens the page; the coins are paid when the app resumes.
        if (GameController.instance.isInternetAvailable())
        {
            isTwitterShare = true;
            isTwFollowus = true;
            Application.OpenURL("https://mobile.twitter.com/LannoLin");
        }
        else
        {
            string Msg = LocaleManager.instance.GetLocaleString("common_msg_1");
            string HeaderMsg = LocaleManager.instance.GetLocaleString("txt_note");
            GameController.instance.ShowMessage(Msg, HeaderMsg);
        }

        GameController.instance.DisableTouchForDelay(0.5f);
    }

    /*********************************************~ twitter Post ~****************************************************************/
    public void OnShareOnTwitterPressed()
    {
        print("OnShareOnTwitterPressed.....");
        if (GameController.instance.isInternetAvailable())
        {
            isTwitterShare = true;
            // Logs in first when needed; the share dialog opens only after a successful login.
            if (!FacebookHelper.instance.twitterInstance.isUserLoggin())
            {
                FacebookHelper.instance.twitterInstance.Login(delegate (bool isLoggedIn)
                {
                    if (isLoggedIn)
                    {
                        OnTWShare_click();
                    }
                });
            }
            else
            {
                OnTWShare_click();
            }
        }
        else
        {
            string Msg = LocaleManager.instance.GetLocaleString("common_msg_1");
            string HeaderMsg = LocaleManager.instance.GetLocaleString("txt_note");
            GameController.instance.ShowMessage(Msg, HeaderMsg);
        }

        GameController.instance.DisableTouchForDelay(0.5f);
    }

    void OnTWShare_click()
    {
		
        FacebookHelper.instance.twitterInstance.PostDialog("This is hard, but loving the game. Addicted to Finger Slayer! http://bit.ly/fingean", delegate (bool isShare)
                {
                    // The reward is paid only when the dialog's callback reports that the post was
                    // made.
                    if (isShare)
                    {
                        PlayerPrefs.SetInt("isTwitterPost", 1);
                        GameController.Coins += int.Parse(Regex.Replace(ShareOnTwitter.transform.FindChild("Text").GetComponent<Text>().text, ",", ""));
                        GameController.instance.UpdateGameCurrencyFromConstans();
                        OnGetMoreSuccess(ShareOnTwitter, "isTwitterPost");
                    }
                   
                });
		
    }


    /*********************************************~ youtube ~****************************************************************/
    public void OnSubscribeYouTubePressed()
    {
        if (GameController.instance.isInternetAvailable())
        {
            isYoutubeCalled = true;
            Application.OpenURL("http://m.youtube.com/user/LannoLin?sub_confirmation=1");
        }
        else
        {
            string Msg = LocaleManager.instance.GetLocaleString("common_msg_1");
            string HeaderMsg = LocaleManager.instance.GetLocaleString("txt_note");
            GameController.instance.ShowMessage(Msg, HeaderMsg);
        }

        GameController.instance.DisableTouchForDelay(0.5f);
    }

    /*********************************************~ Watchvideo ~****************************************************************/
    public void OnWatchVideoPressed()
    {
        print("OnWatchVideoPressed.....");
        GameController.instance.DisableTouchForDelay(0.5f);
        if (GameController.instance.isInternetAvailable())
        {
				// The reward comes from onAdViewedEvent, not from this call.
				FrequencyManager.instance.ShowVideoAd(0f);	
        }
        else
        {
            string Msg = LocaleManager.instance.GetLocaleString("common_msg_1");
            string HeaderMsg = LocaleManager.instance.GetLocaleString("txt_note");
            GameController.instance.ShowMessage(Msg, HeaderMsg);
        }
    }

    public void OnCloseBtnPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.OnCloseButtonPressed(true);
            GameController.instance.DisableTouchForDelay(0.5f);
        }
    }

    void StartLoadingIndicator()
    {
		// Spawns the loading overlay only once; a second call while it exists does nothing.
		if (LoadingBar == null) 
		{
			LoadingBar = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Popups/LoadingBar");
			LoadingBar.transform.position = new Vector3 (0, 0, -9.5f);
		}
    }

    void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
            Destroy(LoadingBar);
			LoadingBar = null;
        }
    }

    /// <summary>
    /// Runs when the app returns to the foreground after a link was opened. A pending subscribe
    /// takes precedence, and a pending follow waits for a later resume.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (!isPause)
        {
            if (isYoutubeCalled)
            {
                isYoutubeCalled = false;
				// Clearing isTwitterShare stops this reward from triggering the survival unlock.
				isTwitterShare = false;
                PlayerPrefs.SetInt("isYoutubeVideo", 1);
                GameController.Coins += int.Parse(Regex.Replace(SubscribeYouTube.transform.FindChild("Text").GetComponent<Text>().text, ",", ""));
                GameController.instance.UpdateGameCurrencyFromConstans();
                OnGetMoreSuccess(SubscribeYouTube, "isYoutubeVideo");
            }else if(isTwFollowus)
	           {
		            // Raised before OnGetMoreSuccess, so the unlock fires here if the share flag
		            // is already 1.
		            isTwitterShare = true;
			        isTwFollowus = false;
		            PlayerPrefs.SetInt("isTwitterFollowUs", 1);
		            GameController.Coins += int.Parse(Regex.Replace(FollowOnTwitter.transform.FindChild("Text").GetComponent<Text>().text, ",", ""));
		            GameController.instance.UpdateGameCurrencyFromConstans();
		            OnGetMoreSuccess(FollowOnTwitter, "isTwitterFollowUs");
		        }
        }
    }
}
