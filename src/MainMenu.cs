/*
 * Runs the main menu screen. Awake makes the first instance the static MainMenu.instance and
 * destroys the GameObject of any later one. Start launches two decorative loops and reads fun-mode
 * unlock state from GameDataManager level data. Button handlers push windows spawned from
 * Resources, switch to the wreckless gameplay screen, or call GameServices. A Google login event
 * handler stays subscribed while the menu is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;
   
	/// <summary>
	/// True while the other-buttons panel is in its starting place; each press flips it and moves
	/// the panel up or down by the same amount, so two presses bring it back.
	/// </summary>
	bool OtherButtonFlag = true;
	
	/// <summary>
	/// Read in Start from field "status" of level data entry 3; any value above 0 unlocks fun mode.
	/// A value that is not a number makes int.Parse throw.
	/// </summary>
	public int FunModeStatus;

    public GameObject mountain1;
    public GameObject mountain2;
    public GameObject mountain3;
    public GameObject mountain4;
    public GameObject mountain5;
    public GameObject mountain6;
	
	public GameObject tumbleAnimation;
    public GameObject FunLock;
	public GameObject googlesigninBtn;
	public GameObject LedarboardBtn;
	public GameObject AchivementBtn;
	
	public GameObject OtherButton;
	public GameObject moreSettingImg;
	
	private GameObject debugMessage;
	private GameObject unlockBanner;
	private Text text;
    
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroys the whole duplicate GameObject, not just this component.
            Destroy(gameObject);
        }
    }

    void Start()
    {
        StartCoroutine(MountainAnimation());
        StartCoroutine(tumbleAnim());
        FunModeStatus = int.Parse(GameDataManager.instance.getlevelDataField(3, "status"));
        if (FunModeStatus > 0) FunLock.SetActive(false);
    }

    /// <summary>
    /// Waits a random 3 to 5 s, shows the tumble object for 2.2 s, then restarts itself, so each
    /// cycle lasts about 5.2 to 7.2 s.
    /// </summary>
    IEnumerator tumbleAnim()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(3f,5f));
        tumbleAnimation.SetActive(true);
        yield return new WaitForSeconds(2.2f);
        tumbleAnimation.SetActive(false);
        StartCoroutine(tumbleAnim());
    }
    
    /// <summary>
    /// After 0.05 s it plays the menu AudioSource if music is on. It then starts six endless
    /// local-y bobs 0.5 s apart, alternating +0.07 and -0.07 so neighbouring mountains move in
    /// opposite directions; the last two use linear easing instead of sine.
    /// </summary>
    IEnumerator MountainAnimation()
    {
        yield return new WaitForSeconds(0.05f);
        if (GameController.instance.isMusicEnabled) transform.GetComponent<AudioSource>().Play();
        iTween.MoveBy(mountain1, iTween.Hash("islocal", true, "y", 0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain2, iTween.Hash("islocal", true, "y", -0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain3, iTween.Hash("islocal", true, "y", 0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain4, iTween.Hash("islocal", true, "y", -0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain5, iTween.Hash("islocal", true, "y", 0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(mountain6, iTween.Hash("islocal", true, "y", -0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));

    }

	#region Event Triggers
	
	void OnEnable()
	{
		GameServices.OnLoginResponse += HandleOnLoginResponse;
	}
	
	void OnDisable()
	{
		GameServices.OnLoginResponse -= HandleOnLoginResponse;
	}
	
	/// <summary>
	/// Ignores both arguments and stores the current PlayGameServices sign-in state in
	/// Constants.ISGOOGLEAVAILABLE.
	/// </summary>
	void HandleOnLoginResponse (bool isSignedIn, string caller)
	{
		Constants.ISGOOGLEAVAILABLE = PlayGameServices.isSignedIn();
		Debug.Log("is signed in? " + PlayGameServices.isSignedIn());
	}
	
	#endregion Event Triggers
	
	#region Button Triggers

    public void OnClassicModeButtonPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.DisableTouchForDelay(0.5f);

			GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/SelectMode-Classic"));
        }
    }

    public void OnFunModeButtonPressed()
    {
		if(GameController.instance.isTouchAvailable)
		{
			// The mode is set before the lock check, so a locked press still leaves
			// CurrentGameMode at WRECKLESS_MODE.
			GamePlayController.CurrentGameMode = GamePlayController.GameMode.WRECKLESS_MODE;
			GameController.instance.DisableTouchForDelay(0.5f);
            if (FunModeStatus > 0)
            {
                if (GameObject.Find("MainMenu") != null)
                {
                    // Here the leaderboard fetch sits inside the MainMenu check, so it is skipped
                    // when no menu is found.
                    GameServices.instance.Fatch_Leaderboard_Data();
                    GameController.instance.PopScreeen();

                    GameObject gameScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/Screens/GamePlay_WrecklessMode", false);
                    GameObject menuScreen = GameObject.Find("MainMenu");
                    GameController.instance.PushScreen("Prefabs/Screens/GamePlay_WrecklessMode");

                    // After this 0.01 s move, iTween calls OnMainScreenLoaded on the menu, which
                    // despawns it.
                    iTween.MoveTo(menuScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
                    iTween.MoveFrom(gameScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
                }
            }
            else
            {
                print("Fun Mode Locked.....");
                string title = LocaleManager.instance.GetLocaleString("Text_Funmode");
                string message = LocaleManager.instance.GetLocaleString("Text_UnlockOther");
                // A locked fun mode shows an unlock message built from two locale keys.
                GameController.instance.UnLockShowMessage(title, message, false);
            }			
		}
    }

    /// <summary>
    /// Unlike the guarded handlers, this does not check isTouchAvailable; the same holds for
    /// settings, help, shop, more apps and review.
    /// </summary>
    public void OnPlayWithFingooButtonPressed()
    {
        GameController.instance.DisableTouchForDelay(0.5f);

		GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/SelectMode-PlayWithFingoo"));
    }

    public void OnMoreAppsButtonPressed()
    {
        StartCoroutine(OnMoreApps());
    }

    IEnumerator OnMoreApps()
    {
        GameController.instance.DisableTouchForDelay(0.5f);        
        // The 0.4 s wait is shorter than the 0.5 s touch delay requested just before it.
        yield return new WaitForSeconds(0.4f);        
        GameController.instance.OpenMoreApplicationsPage();
    }        

    public void OnReviewButtonPressed()
    {
        StartCoroutine(onReview());
    }

    IEnumerator onReview()
    {
        GameController.instance.DisableTouchForDelay(0.5f);        
        yield return new WaitForSeconds(0.4f);        
        GameController.instance.OpenApplicationReviewPage();
    }

	public void OnGoogleSignInButtonPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			if(GameController.instance.isInternetAvailable())
			{
				print("Google Sign-In..");
				// Passes "MainMenu" as the caller; HandleOnLoginResponse receives a caller string
				// but does not use it.
				GameServices.instance.RequestManager("MainMenu");
			}
			else
			{
				string message = LocaleManager.instance.GetLocaleString("common_msg_1");
				string title = LocaleManager.instance.GetLocaleString("txt_note");
				GameController.instance.ShowMessage(message, title, false);
			}
		
			GameController.instance.DisableTouchForDelay(0.5f);
		}
	}
	
	public void OnSettingsButtonPressed()
	{
		GameController.instance.DisableTouchForDelay(0.5f);
			
		GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Settings"));
	}
	
	public void OnLedarboardButtonPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.DisableTouchForDelay(1.0f);
			GameServices.instance.OnLeaderBoardClick();
		}
	}

	public void OnAchivementButtonPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.DisableTouchForDelay(1.0f);
			GameServices.instance.OnAchievementClick();
		}
	}
    
    /// <summary>
    /// Target of the iTween oncomplete in the screen switches in this class and in CommonPopup; it
    /// despawns this menu's own transform.
    /// </summary>
    void OnMainScreenLoaded()
    {
        GameController.instance.DespawnUIScreen(this.transform);
    }
	
	public void OnHelpButtonPressed()
	{
		GameController.instance.DisableTouchForDelay(0.5f);

		GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Help"));
	}

    public void OnShopButtonPressed()
    {
        GameController.instance.DisableTouchForDelay(0.5f);

		GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Shop"));
    }

	public void OnOtherButtonPressed()
	{
		// The 0.7 s delay is a little longer than the 0.5 s panel tween.
		GameController.instance.DisableTouchForDelay(0.7f);
		if(OtherButtonFlag)
		{
			OtherButtonFlag = false;	
			// The move distance scales with UIAspectManager's Y multiplier, so the panel travels
			// 3.75 units only when that multiplier is 1.
			iTween.MoveBy(OtherButton, iTween.Hash("y", 3.75f * UIAspectManager.instance.AspectMultiplier_Y, "time", 0.5f, "easetype", iTween.EaseType.linear));
			// RotateTo uses absolute angles: the icon turns to z 500 when opening and back to 0
			// when closing.
			iTween.RotateTo(moreSettingImg, iTween.Hash("z",500f, "time", 0.5f,"easeType", iTween.EaseType.linear));
		}
		else
		{
			OtherButtonFlag = true;	
			iTween.MoveBy(OtherButton, iTween.Hash("y", -3.75f * UIAspectManager.instance.AspectMultiplier_Y, "time", 0.5f, "easetype", iTween.EaseType.linear));
			iTween.RotateTo(moreSettingImg, iTween.Hash("z",0f, "time", 0.5f,"easeType", iTween.EaseType.linear));
		}		
	}
	
	#endregion Button Triggers
    #region Multiplayer Button Trigger

    public void OnMultiplayerPressed()
    {
        Debug.LogError("OnMultiplayerPressed called ");
        // Logged as an error so the call shows up in the console.
        MultiplayerCommon.autoMatch(1, 1);
    }

    public void OnSendPressed()
    {
        Debug.LogError("OnSendPressed called ");
        // Sends the fixed text "TestPlayer" to all players.
        MultiplayerCommon.sendMessageToAll("TestPlayer", false);//send reliable message
    }
    #endregion Multiplayer Button Trigger
}
