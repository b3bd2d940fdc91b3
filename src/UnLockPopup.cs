/*
 * Drives a popup that unlocks a game mode. It offers a rewarded video and a Facebook login, and in
 * survival mode a Twitter share plus a Twitter follow. OnEnable lays out the buttons from the
 * current game mode and PlayerPrefs flags, and subscribes to Facebook and Vungle events that
 * OnDisable removes. Each path sets one of the flags isLoginCalled, isWatchVideo or isTwitter and
 * calls HandleOnFBLoginResponse. That method writes the unlock to game data, closes windows, shows
 * a congratulation message and clears the flags. Twitter rewards are stored in PlayerPrefs, so
 * each is paid once.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using UnityEngine.UI;

public class UnLockPopup : MonoBehaviour
{
	public GameObject FunMode;

	public GameObject WatchVideo;

	public GameObject btnFB;

	public GameObject ORText;

	public GameObject img_coins;

	public GameObject Text_CPScore;

	public GameObject Img_Twitter;

	public GameObject Img_TwitterFollow;

	public GameObject ShareOnTwitter;

	public GameObject FollowOnTwitter;

	public GameObject btn_FreeCoins;

	public Sprite DoneBtnImg;

	private GameObject LoadingBar;

	private bool isLoginCalled;

	private bool isWatchVideo;

	public Text scoreValue;

	/// <summary>
	/// Status of level-data entry 3, read on enable; 0 means locked. HandleOnFBLoginResponse writes
	/// 1 to entry 3 when it unlocks wreckless mode, and OnScoreBtnPressed uses this value to choose
	/// between starting that mode and showing a lock message.
	/// </summary>
	int FunModeStatus;
	/// <summary>
	/// isTwFollowus means the follow page was opened and the popup is waiting for the app to
	/// resume. isTwitter means both Twitter tasks are done and lets HandleOnFBLoginResponse unlock.
	/// </summary>
	bool isTwFollowus, isTwitter;

	void OnEnable ()
	{
						
		if (!FrequencyManager.instance.IsVideoAvailable (true)) {
			WatchVideo.SetActive (false);
		}

		FunModeStatus = int.Parse (GameDataManager.instance.getlevelDataField (3, "status"));


				// The fun-mode object is hidden only when entry 3 is locked and the mode is
				// survival; it is not re-shown in other cases.
				if (FunModeStatus == 0 && GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE) {
						FunMode.SetActive (false);		
				} 

		if (Constants.ISFACEBOOKAVAILABLE) {			
			FacebookHelper.OnFBLoginResponse += HandleOnFBLoginResponse;
		}
		// Saw and wreckless show their score target with a trailing plus and no Twitter options.
		// Survival swaps Facebook for the two Twitter options until both are done, then brings
		// Facebook back if it was never used. Any other mode offers free coins instead of a score.
		if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE) {		
			scoreValue.text = GamePlayController.unlockSawModeScore.ToString () + "+";
			Img_Twitter.SetActive (false);
			Img_TwitterFollow.SetActive (false);
		} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE) {
			scoreValue.text = GamePlayController.unlockWrecklessModeScore.ToString () + "+";
			Img_Twitter.SetActive (false);
			Img_TwitterFollow.SetActive (false);
		} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE) {
			btnFB.SetActive (false);
			Img_Twitter.SetActive (true);
			Img_TwitterFollow.SetActive (true);
			if (PlayerPrefs.GetInt ("isTwitterPost", 0) == 1 && PlayerPrefs.GetInt ("isTwitterFollowUs", 0) == 1)
			{
				Img_Twitter.SetActive (false);
				Img_TwitterFollow.SetActive (false);
				ORText.SetActive (false);
				if (PlayerPrefs.GetInt ("FBFirstLogin", 0) == 0) {
					btnFB.SetActive (true);
					ORText.SetActive (true);
				}
			}
			scoreValue.text = GamePlayController.unlockFingooMode.ToString () + "+";
						
		} else {
			btn_FreeCoins.SetActive (true);
			img_coins.SetActive (true);
			Text_CPScore.SetActive (false);
			scoreValue.gameObject.SetActive (false);						
		}
		// Runs after the per-mode layout, so a completed first Facebook login hides the button in
		// every mode.
		if (PlayerPrefs.GetInt ("FBFirstLogin", 0) == 1) {
			btnFB.SetActive (false);
			if (PlayerPrefs.GetInt ("isTwitterPost", 0) == 1 && PlayerPrefs.GetInt ("isTwitterFollowUs", 0) == 1)
				ORText.SetActive (false);
		}
		// After 0.05 s the coroutine hides the Facebook button and OR text when Facebook is
		// unavailable, overriding the layout above.
		StartCoroutine ("ShowFacebookButton");
		OnGetMoreSuccess (FollowOnTwitter, "isTwitterFollowUs");
		OnGetMoreSuccess (ShareOnTwitter, "isTwitterPost");
		// Paired with the removals in OnDisable. Without them, each enable would add another
		// handler and one ad view would run the unlock more than once.
		Vungle.onAdStartedEvent += onAdStartedEvent;
		Vungle.onAdViewedEvent += onAdViewedEvent;
	}

	void onAdStartedEvent ()
	{
	}

	/// <summary>
	/// Only a complete view counts: 30 of 30 seconds unlocks, 29.5 of 30 does nothing.
	/// </summary>
	void onAdViewedEvent (double watchTime, double videoTime)
	{

		Debug.LogError("watchTime : "+watchTime+" videoTime : "+videoTime);
		if (watchTime >= videoTime) {
			isWatchVideo = true;
			HandleOnFBLoginResponse ();
		}
	}

	private IEnumerator ShowFacebookButton ()
	{
		yield return new WaitForSeconds (0.05f);
		if (Constants.ISFACEBOOKAVAILABLE) {

		} else {		
			btnFB.SetActive (false);
			ORText.SetActive (false);
		}
	}
 
       
	void OnDisable ()
	{
		if (Constants.ISFACEBOOKAVAILABLE) {			
			FacebookHelper.OnFBLoginResponse -= HandleOnFBLoginResponse;
		}
		Vungle.onAdStartedEvent -= onAdStartedEvent;
		Vungle.onAdViewedEvent -= onAdViewedEvent;
	}


	public void OnFreeCoinsBtnPressed ()
	{
		GameController.instance.DisableTouchForDelay (0.5f);
		GameObject uiWindow = GameController.instance.SpawnUIWindowFromResources ("Prefabs/UI/FreeCoins");
		GameController.instance.PushWindow (uiWindow);
	}

	public void OnCloseBtnPressed ()
	{
		if (GameController.instance.isTouchAvailable) {
			GameController.instance.OnCloseButtonPressed ();
		}
	}

	/// <summary>
	/// Saw mode closes this popup and the window beneath it, then starts guillition gameplay.
	/// Wreckless mode closes only this popup and opens classic mode selection. Modes other than
	/// survival open the shop on tab 2.
	/// </summary>
	public void OnScoreBtnPressed ()
	{
		if (GameController.instance.isTouchAvailable) {			
			if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE) {

				GameObject anotherWindow = GameController.instance.PopWindow ();
				Destroy (anotherWindow);

				GameObject currentWindow = GameController.instance.PopWindow ();
				Destroy (currentWindow);

				GamePlayController.CurrentGameMode = GamePlayController.GameMode.GUILLITION_MODE;
				GameServices.instance.Fatch_Leaderboard_Data ();

				if (GameObject.Find ("MainMenu") != null) {
					GameController.instance.PopScreeen ();
					GameObject newScreen = GameController.instance.SpawnUIScreenFromResources ("Prefabs/Screens/GamePlay_Guillition");
					GameObject oldScreen = GameObject.Find ("MainMenu");

					GameController.instance.PushScreen ("Prefabs/Screens/GamePlay_Guillition");
					// The old screen moves to x -6.7 and the new one comes in from x 6.7, both in
					// 0.01 s. OnMainScreenLoaded then runs on the old screen.
					iTween.MoveTo (oldScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", oldScreen));
					iTween.MoveFrom (newScreen, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
				}

			} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE) {
				GameObject anotherWindow = GameController.instance.PopWindow ();
				Destroy (anotherWindow);
				
				GameObject classicWindow = GameController.instance.SpawnUIWindowFromResources ("Prefabs/UI/SelectMode-Classic");
				GameController.instance.PushWindow (classicWindow);
			} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE) {
				// Set before the branch, so the mode is wreckless even when the lock message is
				// shown instead.
				GamePlayController.CurrentGameMode = GamePlayController.GameMode.WRECKLESS_MODE;
				if (FunModeStatus > 0) {
					GameObject anotherWindow = GameController.instance.PopWindow ();
					Destroy (anotherWindow);

					GameObject currentWindow = GameController.instance.PopWindow ();
					Destroy (currentWindow);
										
					GameServices.instance.Fatch_Leaderboard_Data ();
					if (GameObject.Find ("MainMenu") != null) {
						GameController.instance.PopScreeen ();
						GameObject newScreen = GameController.instance.SpawnUIScreenFromResources ("Prefabs/Screens/GamePlay_WrecklessMode");
						GameObject oldScreen = GameObject.Find ("MainMenu");

						GameController.instance.PushScreen ("Prefabs/Screens/GamePlay_WrecklessMode");
						iTween.MoveTo (oldScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", oldScreen));
						iTween.MoveFrom (newScreen, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
					}
				} else {
					GameObject anotherWindow = GameController.instance.PopWindow ();
					Destroy (anotherWindow);

					GameObject currentWindow = GameController.instance.PopWindow ();
					Destroy (currentWindow);
										
					string lockMsgHeadLine = LocaleManager.instance.GetLocaleString ("Text_Funmode");
					string lockMsg = LocaleManager.instance.GetLocaleString ("Text_UnlockOther");

					GameController.instance.UnLockShowMessage (lockMsgHeadLine, lockMsg);
				}
			} else {	
				GameObject tabWindow = GameController.instance.PopWindow ();
				Destroy (tabWindow);
				
				PlayerPrefs.SetInt ("ActivatedTab", 2);
				GameObject shopWindow = GameController.instance.SpawnUIWindowFromResources ("Prefabs/UI/Shop");
				GameController.instance.PushWindow (shopWindow);
			}
			// Runs after every branch, so a second tap within half a second fails the
			// isTouchAvailable check.
			GameController.instance.DisableTouchForDelay (0.5f);
		}
	}

	/// <summary>
	/// Spawns at most one loading bar, at z -9.5. StopLoadingIndicator nulls the field so a later
	/// call can spawn another.
	/// </summary>
	private void StartLoadingIndicator ()
	{
		if (LoadingBar == null) {
			LoadingBar = GameController.instance.SpawnUIWindowFromResources ("Prefabs/Popups/LoadingBar");
			LoadingBar.transform.position = new Vector3 (0f, 0f, -9.5f);
		}
	}
	
	private void StopLoadingIndicator ()
	{
		if (LoadingBar != null) {
			Destroy (LoadingBar);
			LoadingBar = null;
		}
	}

	/// <summary>
	/// A logged-in user is logged out and the button state is rechecked. Otherwise isLoginCalled is
	/// set before login, so HandleOnFBLoginResponse, raised by the Facebook helper's event, knows
	/// this popup started it. A failed login clears the flag, and the spinner stops on either
	/// result.
	/// </summary>
	public void OnFacebookSignInButtonPressed ()
	{
		print ("Facebook..");
		if (GameController.instance.isTouchAvailable) {
			if (GameController.instance.isInternetAvailable ()) {
				if (FacebookHelper.instance.isUserLoggedIn ()) {				
					FacebookHelper.instance.Logout ();
					StartCoroutine ("ShowFacebookButton");
				} else {
					StartLoadingIndicator ();
					isLoginCalled = true;
					FacebookHelper.instance.Login ((bool isLoggedIn) => {
						if (!isLoggedIn) {
							isLoginCalled = false;
						}
						StopLoadingIndicator ();
					});						
				}			
			}else{
				string textMessage = LocaleManager.instance.GetLocaleString ("common_msg_1");
				string headLine = LocaleManager.instance.GetLocaleString ("txt_note");				
				GameController.instance.ShowMessage (textMessage, headLine);
			}
		   
			GameController.instance.DisableTouchForDelay (0.5f);
				
		}
	}

	/// <summary>
	/// Proceeds for a Facebook login started here, a fully watched video, or both Twitter tasks. If
	/// the Facebook condition holds, its branch is empty: nothing is unlocked, even when another
	/// flag is also set, and only the flags are cleared.
	/// </summary>
	void HandleOnFBLoginResponse ()
	{
		if ((FacebookHelper.instance.isUserLoggedIn () && isLoginCalled) || isWatchVideo || isTwitter) {
			// Maps the mode to a level-data entry, staying 1 for modes not listed. For example,
			// wreckless gives 3: ### in the message becomes the Text_ImageTag string, the main
			// menu's fun lock is hidden, and status 1 is written to entry 3, which OnEnable later
			// reads as FunModeStatus.
			int gameModeType = 1;
			string playNowMsg = LocaleManager.instance.GetLocaleString ("Text_PlayNow");
			string textMessage = LocaleManager.instance.GetLocaleString ("Text_UnlockMode");

			if ((FacebookHelper.instance.isUserLoggedIn () && isLoginCalled)) {
			} else {

				if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE) {
					gameModeType = 2;
					textMessage = textMessage.Replace ("###", LocaleManager.instance.GetLocaleString ("Text_btnSaw"));
				} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE) {
					MainMenu.instance.FunLock.SetActive (false);
					MainMenu.instance.FunModeStatus = 1;
					gameModeType = 3;
					textMessage = textMessage.Replace ("###", LocaleManager.instance.GetLocaleString ("Text_ImageTag"));
				} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE) {
					gameModeType = 4;
					textMessage = textMessage.Replace ("###", LocaleManager.instance.GetLocaleString ("Text_btnSurvival"));
				} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE) {
					gameModeType = 5;
					textMessage = textMessage.Replace ("###", LocaleManager.instance.GetLocaleString ("Text_btnRapidForce"));
				} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE) {
					gameModeType = 6;
					textMessage = textMessage.Replace ("###", LocaleManager.instance.GetLocaleString ("Text_btnTransformer"));
				} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE) {
					gameModeType = 7;
					textMessage = textMessage.Replace ("###", LocaleManager.instance.GetLocaleString ("Text_btnBeAKiller"));
				}
				GameDataManager.instance.setlevelDataField (gameModeType, 1);

				GameObject anotherWindow = GameController.instance.PopWindow ();
				Destroy (anotherWindow);
				

				// Wreckless closes only this popup; every other mode also closes the window
				// beneath it.
				if (gameModeType != 3) {
					GameObject currentWindow = GameController.instance.PopWindow ();
					Destroy (currentWindow);
				}
				string Headline = LocaleManager.instance.GetLocaleString ("Text_Congratulations");
				GameController.instance.ShowMessage (textMessage, Headline, false, playNowMsg);
				GameController.instance.DisableTouchForDelay (0.5f);
			}
			// Cleared on every pass through the outer condition, so each trigger is used once.
			isWatchVideo = false;
			isLoginCalled = false;
			isTwitter = false;
		}
	}

	/// <summary>
	/// Only starts the ad; the unlock comes later through onAdViewedEvent.
	/// </summary>
	public void OnWatchVideoPressed ()
	{	
		print ("OnWatchVideoPressed.....");
		if (GameController.instance.isInternetAvailable ()) {
			FrequencyManager.instance.ShowVideoAd ();
		} else {
			string textMessage = LocaleManager.instance.GetLocaleString ("common_msg_1");
			string headLine = LocaleManager.instance.GetLocaleString ("txt_note");

			GameController.instance.ShowMessage (textMessage, headLine);
		}
		GameController.instance.DisableTouchForDelay (0.5f);
	}

	/// <summary>
	/// The follow is not checked. Opening the profile page sets isTwFollowus, and the reward is
	/// paid in OnApplicationPause when the app resumes.
	/// </summary>
	public void OnFollowOnTwitterPressed ()
	{	

		print ("OnFollowOnTwitterPressed.....");
		if (GameController.instance.isInternetAvailable ()) {
			isTwFollowus = true;
			Application.OpenURL ("https://mobile.twitter.com/LannoLin");
		} else {
			string textMessage = LocaleManager.instance.GetLocaleString ("common_msg_1");
			string headLine = LocaleManager.instance.GetLocaleString ("txt_note");
			GameController.instance.ShowMessage (textMessage, headLine);
		}
		GameController.instance.DisableTouchForDelay (0.5f);
	}

	/// <summary>
	/// Without a Twitter session, logs in first and shares only if the login succeeds.
	/// </summary>
	public void OnShareOnTwitterPressed ()
	{	

		print ("OnShareOnTwitterPressed.....");
		if (GameController.instance.isInternetAvailable ()) {
			if (!FacebookHelper.instance.twitterInstance.isUserLoggin ()) {
				FacebookHelper.instance.twitterInstance.Login ((bool isLoggedIn) => {			
					if (isLoggedIn) {
						OnTWShare_click ();
					}
				});
			} else {
				OnTWShare_click ();
			}
		} else {
			string textMessage = LocaleManager.instance.GetLocaleString ("common_msg_1");
			string headLine = LocaleManager.instance.GetLocaleString ("txt_note");
			GameController.instance.ShowMessage (textMessage, headLine);
		}
		GameController.instance.DisableTouchForDelay (0.5f);
	}

	/// <summary>
	/// A successful post stores the share flag and adds 15000 coins. If the follow is already done,
	/// both tasks are complete and the mode unlocks. A failed post changes nothing.
	/// </summary>
	void OnTWShare_click ()
	{
		FacebookHelper.instance.twitterInstance.PostDialog ("This is hard, but loving the game. Addicted to Finger Slayer! http://game.example/download", (bool isShare) => {
			Debug.LogError("isShare : "+isShare);
			if (isShare) {
				PlayerPrefs.SetInt ("isTwitterPost", 1);
				GameController.Coins += 15000;
				GameController.instance.UpdateGameCurrencyFromConstans (0);
				if (PlayerPrefs.GetInt ("isTwitterFollowUs", 0) == 1) {					
					isTwitter = true;
					HandleOnFBLoginResponse ();
				}
				OnGetMoreSuccess (ShareOnTwitter, "isTwitterPost");
			}
		});
	}

	/// <summary>
	/// The flag is cleared before paying, so later resumes do not add the 10000 coins again. Share
	/// and follow may finish in either order; whichever finishes second triggers the unlock.
	/// </summary>
	private void OnApplicationPause (bool isPause)
	{
		if (!isPause) {
			if (isTwFollowus) {							
				isTwFollowus = false;
				PlayerPrefs.SetInt ("isTwitterFollowUs", 1);
				GameController.Coins += 10000;
				GameController.instance.UpdateGameCurrencyFromConstans (0);
				
				if (PlayerPrefs.GetInt ("isTwitterPost", 0) == 1) {					
					isTwitter = true;
					HandleOnFBLoginResponse ();
				}				
				OnGetMoreSuccess (FollowOnTwitter, "isTwitterFollowUs");
			}
		}
	}

	/// <summary>
	/// Once the PlayerPrefs key is 1, shows the done sprite and disables the Button component, so
	/// the reward cannot be claimed again here.
	/// </summary>
	private void OnGetMoreSuccess (GameObject rewardButton, string prefsKey)
	{
		if (PlayerPrefs.GetInt (prefsKey, 0) == 1) {
			rewardButton.GetComponent<Image> ().sprite = DoneBtnImg;
			rewardButton.GetComponent<Button> ().enabled = false;
		}
	}
}
