/*
 * Keeps one persistent UI controller that owns two stacks: WindowStack holds live popup objects,
 * and ScreenStack holds resource paths of screens. Awake loads the sound and music preferences,
 * registers the static instance, seeds the screen stack and sets up IAP product ids. The back
 * action, from Escape in Update or from OnCloseButtonPressed, closes the top window if one is
 * open. Otherwise it uses the top screen's name to open the quit popup, pause gameplay, or spawn
 * the previous screen and destroy the current one after a short real-time wait. Input is gated by
 * isTouchAvailable and the EventSystem: DisableTouchForDelay turns both off and a named coroutine
 * turns them back on. The spawn helpers instantiate Resources prefabs under the screen or window
 * canvas and toggle the screen canvas raycaster.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// When no window is open and the top screen is not MainMenu, this flag makes back pause or
    /// resume instead of leaving the screen.
    /// </summary>
    public bool isGamePlay = false;
    public bool isGamePaused = false;
    public bool isHelpOnScreen = false;
    public bool isEveryPlaySupported = false;
    public Camera UICamera;
    public AudioClip tapSound;
    public Canvas ScreenCanvas;
    public Canvas WindowCanvas;
    public bool isSoundEnabled = true;
    public bool isMusicEnabled = true;
    /// <summary>
    /// Gates both the Escape key and OnBackButtonPressed. DisableTouchForDelay and DisableTouch
    /// clear it, and EnableTouchAfterDelay restores it.
    /// </summary>
    public bool isTouchAvailable = true;
    public float NextTouchDelay = 0.5f;
    /// <summary>
    /// Holds the live window objects, with the newest on top. PushWindow ignores an object already
    /// on the stack, and popping does not destroy anything; OnBackButtonPressed removes the object
    /// itself.
    /// </summary>
    public Stack<GameObject> WindowStack = new Stack<GameObject>();
    /// <summary>
    /// Entries are resource paths ("Prefabs/MainMenu"); PeekScreen(true) strips the path so they
    /// compare by name.
    /// </summary>
    public Stack<string> ScreenStack = new Stack<string>();
    public static int LastUnlockedLevel;
    /// <summary>
    /// UpdateGameCurrencyFromConstans saves this value as the "Coin" field, so set it before
    /// calling that method.
    /// </summary>
    public static int Coins;
    public static int RemoveAds;
    public static int Score2x;
    public EventSystem UIEventSystem;
    public bool recordingPermissionGranted = false;
    public static GameController instance = null;
    /// <summary>
    /// Paired by index with BannerImg. BannerAd draws an index below redirectURL.Length and uses it
    /// in both arrays, so BannerImg needs at least that many sprites.
    /// </summary>
    public string[] redirectURL;
    public Sprite[] BannerImg;
    /// <summary>
    /// The index chosen by the latest BannerAd run, which btnClicked reads.
    /// </summary>
    private int bannerIndex;
    /// <summary>
    /// A static event, so subscriptions outlive any one controller. Listeners get the coin_val
    /// passed to UpdateGameCurrencyFromConstans, which defaults to 0, not the Coins total.
    /// </summary>
    public static event Action<int> OnCurrencyUpdated;
    
    void Awake() {
        // A missing key defaults to 1, so sound and music start on for a first run. Any stored
        // value other than 1 turns them off.
        if (PlayerPrefs.GetInt("Sound_Status", 1) == 1)
        {
            isSoundEnabled = true;
        }
        else
        {
            isSoundEnabled = false;
        }

        if (PlayerPrefs.GetInt("Music_Status", 1) == 1)
        {
            isMusicEnabled = true;
        }
        else
        {
            isMusicEnabled = false;
        }

        // Only the first instance seeds the screen stack with "Prefabs/MainMenu", the path back
        // spawns it from; a duplicate destroys itself but still runs the IAP setup below.
        if (instance == null)
        {
            instance = this;
            PushScreen("Prefabs/MainMenu");
        }
        else
        {
            Destroy(gameObject);
        }
        IAPManager.initIAP();
        string[] arrayString = { "p1", "p7", "p8", "p10", "p11", "p6" };
        IAPManager.instance.initSkus(arrayString);

    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

	// Update is called once per frame
	void Update () {
        // Escape is also the Android back key. Presses made while touch is locked, such as in the
        // 0.5 s after each back action, are dropped.
        if (Input.GetKeyDown(KeyCode.Escape) && isTouchAvailable)
        {
            OnBackButtonPressed();
        }
	}

    void OnApplicationFocus(bool focusState)
    {
        UtilityPack.getInstance().OnApplicationFocus(focusState);
    }

    // To handle back button pressed: Start --------------------------------- //

    public void OnBackButtonPressed(bool ignoreTouch = false)
    {
        // ignoreTouch matters only for game-over windows. When it is true they close like any
        // other window and the screen stays.
        if (isTouchAvailable)
        {
            // Locking input first plays the tap sound and keeps another back press from starting
            // while this transition runs.
            DisableTouchForDelay(0.5f);
            // An open window takes priority: back closes only the top window and leaves the screen
            // stack alone.
            GameObject topWindow = PeekWindow();
            if (topWindow != null)
            {
                GameObject objectToBeRemoved = PopWindow();
                // A game-over window, unless ignoreTouch is set, also leaves its screen. After the
                // window is removed, the top screen entry is popped and, if its object is found,
                // MainMenu is spawned and slid in and the old screen is destroyed.
                if ((objectToBeRemoved.name == "gameOver_Ios" || objectToBeRemoved.name == "gameOver") && !ignoreTouch)
                {
                    // The screen raycaster comes back only when no window remains, because
                    // SpawnUIWindowFromResources turned it off.
                    if(PeekWindow() == null){
                        ScreenCanvas.GetComponent<GraphicRaycaster>().enabled = true;
                    }
                    // Removal tries WindowTransition, then WindowTransition1, and falls back to
                    // Destroy, so every popped window gets removed one way or another.
                    WindowTransition trn = objectToBeRemoved.GetComponent<WindowTransition>();
                    if (trn != null)
                    {
                        trn.RemoveThisWindow();
                    }else
                    {
                        WindowTransition1 trn1 = objectToBeRemoved.GetComponent<WindowTransition1>();
                        if (trn1 != null)
                        {
                            trn1.RemoveThisWindow();
                        }
                        else
                        {
                            Destroy(objectToBeRemoved);
                        }
                    }
                    // The bare name matches the spawned object's name once "(Clone)" is stripped,
                    // which lets GameObject.Find locate it below.
                    string screenName = PeekScreen(true);
                    PopScreeen();
                    // If no object has that name, the entry stays popped and no screen is spawned.
                    if (GameObject.Find(screenName) != null)
                    {
                        GameObject mainMenu = SpawnUIScreenFromResources("Prefabs/MainMenu");
                        GameObject currentScreen = GameObject.Find(screenName);
                        // PushScreen skips paths already anywhere in the stack, so if
                        // "Prefabs/MainMenu" is still at the bottom this push adds nothing.
                        instance.PushScreen("Prefabs/MainMenu");
                        // Offsets of -6.7 and 6.7 over 0.01 s make the swap almost instant, and
                        // ignoretimescale lets it run while time is paused. The old screen is
                        // destroyed right after the tweens start.
                        iTween.MoveTo(currentScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                        iTween.MoveFrom(mainMenu, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                        DespawnUIScreen(currentScreen.transform);
                    }
                }

                else
                {
                    if (PeekWindow() == null){
                        ScreenCanvas.GetComponent<GraphicRaycaster>().enabled = true;
                    }
                    WindowTransition trn = objectToBeRemoved.GetComponent<WindowTransition>();
                    if (trn != null)
                    {
                        trn.RemoveThisWindow();
                    }
                    else
                    {
                        WindowTransition1 trn1 = objectToBeRemoved.GetComponent<WindowTransition1>();
                        if (trn1 != null)
                        {
                            trn1.RemoveThisWindow();
                        }
                        else
                        {
                            Destroy(objectToBeRemoved);
                        }
                    }
                }
            }
            else
            {
                // With no window open, the top screen name decides: MainMenu opens the quit popup,
                // the gameplay flag leads to pause or resume, and anything else steps back one
                // screen.
                string screenName = PeekScreen(true);
                if (screenName == "MainMenu")
                {
                    OnBackFromMainScreen();
                }
                else if (isGamePlay == true)
                {
                    OnBackFromGamePlay();
                }
                else
                {
                    OnBackFromOtherScreen(screenName);
                }
            }
        }
    }

    private void OnBackFromGamePlay()
    {
        if (isGamePlay)
        {
            // Back is ignored while help is shown.
            if (!isHelpOnScreen)
            {
                if (isGamePaused)
                {
                    ResumeGamePlay();
                }
                else
                {
                    // Invoke finds the method by its name string, so renaming PauseGamePlay means
                    // changing this string too.
                    Invoke("PauseGamePlay",0.3f);
                }
            }
            else
            {
                print("Help is on Screen..");
            }
        }
    }

    private void PauseGamePlay()
    {
        isGamePaused = true;
        // The pause window is pushed so the next back press closes it through the window branch.
        PushWindow(SpawnUIWindowFromResources("Prefabs/UI/Pause"));
    }

    /// <summary>
    /// Only clears the flag. While the Pause window is open, back takes the window branch first, so
    /// that branch removes the window.
    /// </summary>
    private void ResumeGamePlay()
    {
        isGamePaused = false;
    }

    private void OnBackFromMainScreen()
    {
        print("On Back From MainScreen..");
        // Restarts the 0.5 s input lock that OnBackButtonPressed already started.
        instance.DisableTouchForDelay();
        GameObject quitPopup = SpawnUIWindowFromResources("Prefabs/Popups/QuitGamePopup");
        PushWindow(quitPopup);
    }

    private void OnBackFromOtherScreen(string currentScreenName)
    {
        // Game-over screens pop two entries. For example, with [MainMenu, EpisodeScreen, GamePlay,
        // gameOver] this pops gameOver and GamePlay and spawns EpisodeScreen, which stays on the
        // stack.
        if (currentScreenName == "gameOver_Ios" || currentScreenName == "gameOver")
        {
            PopScreeen();
            PopScreeen();
            string previousScreenPath = PeekScreen();
            GameObject currentScreen = GameObject.Find(currentScreenName);
            // PeekScreen without the flag returns the full resource path that Resources.Load
            // needs.
            GameObject previousScreen = instance.SpawnUIScreenFromResources(previousScreenPath);
            StartCoroutine(LoadEpisodeScreenFromLevelCompleteFail(previousScreen, currentScreen));
        }
        else if (currentScreenName != null)
        {
            PopScreeen();
            string previousScreenPath = PeekScreen();
            GameObject currentScreen = GameObject.Find(currentScreenName);
            GameObject previousScreen = instance.SpawnUIScreenFromResources(previousScreenPath);

            if (currentScreenName == "EpisodeScreen")
            {
                StartCoroutine(LoadMainScreenFromEpisodeScreen(previousScreen, currentScreen));
            }
            else
            {
                StartCoroutine(LoadEpisodeScreenFromGamePlay(previousScreen, currentScreen));
            }

        }
    }

    /// <summary>
    /// Waits 0.1 s of real time, so it also finishes when Time.timeScale is 0, then destroys the
    /// old screen. The new screen is already spawned, so both exist briefly.
    /// </summary>
    private IEnumerator LoadMainScreenFromEpisodeScreen(GameObject mainScreen, GameObject episodeScreen)
    {
        float pauseTime = Time.realtimeSinceStartup + 0.1f;
        while (Time.realtimeSinceStartup < pauseTime)
            yield return 0;

        instance.DespawnUIScreen(episodeScreen.transform);
    }

    /// <summary>
    /// Same 0.1 s real-time wait, then destroys the gameplay screen passed second.
    /// </summary>
    private IEnumerator LoadEpisodeScreenFromGamePlay(GameObject episodeScreen, GameObject gamePlayScreen)
    {
        float pauseTime = Time.realtimeSinceStartup + 0.1f;
        while (Time.realtimeSinceStartup < pauseTime)
            yield return 0;

        instance.DespawnUIScreen(gamePlayScreen.transform);
    }

    /// <summary>
    /// Same 0.1 s real-time wait, then destroys the game-over screen passed second.
    /// </summary>
    private IEnumerator LoadEpisodeScreenFromLevelCompleteFail(GameObject episodeScreen, GameObject levelComplete)
    {
        float pauseTime = Time.realtimeSinceStartup + 0.1f;
        while (Time.realtimeSinceStartup < pauseTime)
            yield return 0;

        instance.DespawnUIScreen(levelComplete.transform);
    }

    /// <summary>
    /// Lets a close button pass ignoreTouch=true, so a game-over window closes without leaving its
    /// screen.
    /// </summary>
    public void OnCloseButtonPressed(bool ignoreTouch = false)
    {
        OnBackButtonPressed(ignoreTouch);
    }

    public GameObject PopWindow()
    {
        // Returns null on an empty stack instead of letting Stack.Pop throw. Callers test for
        // null.
        if (WindowStack.Count != 0)
        {
            return WindowStack.Pop();
        }
        else
        {
            return null;
        }
    }

    public GameObject PeekWindow()
    {
        if (WindowStack.Count != 0)
        {
            return WindowStack.Peek();
        }
        else
        {
            return null;
        }
    }

    public void PushWindow(GameObject PushObject)
    {
        // An object already on the stack is not pushed again. Each new push also unloads unused
        // assets.
        if (!WindowStack.Contains(PushObject))
        {
            Resources.UnloadUnusedAssets();
            WindowStack.Push(PushObject);
        }
        else
        {
        }
    }

    public string PopScreeen()
    {
        // Returns null when empty, which OnBackButtonPressed and OnBackFromOtherScreen tolerate.
        if (ScreenStack.Count != 0)
        {
            return ScreenStack.Pop();
        }
        else
        {
            return null;
        }
    }

    public string PeekScreen(bool returnPrefabName = false)
    {
        if (ScreenStack.Count != 0)
        {
            string screen = ScreenStack.Peek();
            if (returnPrefabName)
            {
                // For example, "Prefabs/UI/Pause" becomes "Pause", and a path without '/' is
                // returned unchanged.
                string[] pathParts = screen.Split('/');
                screen = pathParts[pathParts.Length - 1];
            }
            return screen;
        }
        else
        {
            return null;
        }
    }

    public void PushScreen(string PushObject)
    {
        // The Contains check means a path that is anywhere in the stack, not just on top, is not
        // pushed again.
        if (!ScreenStack.Contains(PushObject))
        {
            Resources.UnloadUnusedAssets();
            ScreenStack.Push(PushObject);
        }
        else
        {
        }
    }
    
    // To handle back button pressed: End ----------------------------------- //

    // Manage Currency updates and listens to all scenes for updates: Start -- //
    public void UpdateGameCurrencyFromConstans(int coin_val = 0)
    {
        // Saves Coins before notifying, so listeners that read the saved data see the new value.
        GameDataManager.instance.setGameDataField("Coin", Coins.ToString());
        if (OnCurrencyUpdated != null)
        {
            OnCurrencyUpdated(coin_val);
        }
    }
    // Manage Currency updates and listens to all scenes for updates: End ---- //

    public void DisableTouchForDelay(float delay = 0.5f, bool doPlayTouchSound = true)
    {
        // Stopping by name only stops coroutines started by name, as the one below is. Each call
        // restarts the timer, so the lock lasts delay seconds from the latest call.
        StopCoroutine("EnableTouchAfterDelay");
        isTouchAvailable = false;
        UIEventSystem.enabled = false;
        if (isSoundEnabled && doPlayTouchSound)
        {
            // The legacy audio shortcut needs an AudioSource on this object.
            audio.PlayOneShot(tapSound);
        }
        StartCoroutine("EnableTouchAfterDelay", delay);
    }

    private IEnumerator EnableTouchAfterDelay(float delay)
    {
        // Uses real time so touch comes back even while Time.timeScale is 0.
        float pauseTime = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < pauseTime)
            yield return 0;
        isTouchAvailable = true;
        UIEventSystem.enabled = true;
    }

    /// <summary>
    /// Has no timer and leaves UIEventSystem enabled. Only isTouchAvailable stays false until
    /// EnableTouch or DisableTouchForDelay is called.
    /// </summary>
    public void DisableTouch()
    {
        StopCoroutine("EnableTouchAfterDelay");
        isTouchAvailable = false;
    }

    /// <summary>
    /// Does not enable input at once. It silently locks input again for 0.5 s, after which the
    /// coroutine restores both the flag and the EventSystem.
    /// </summary>
    public void EnableTouch()
    {
        DisableTouchForDelay(0.5f, false);
    }

    public GameObject SpawnUIScreenFromResources(string path, bool isUGUI = true)
    {
        // Spawning a screen turns the screen canvas raycaster on, and spawning a window turns it
        // off, so screens under a window do not take clicks.
        ScreenCanvas.GetComponent<GraphicRaycaster>().enabled = true;
        GameObject PrefabInstance = (GameObject)Instantiate(Resources.Load(path));
        // Stripping "(Clone)" keeps the object name equal to the last path segment, which
        // PeekScreen(true) and GameObject.Find rely on.
        PrefabInstance.name = PrefabInstance.name.Replace("(Clone)", string.Empty);
        PrefabInstance.transform.SetParent(ScreenCanvas.transform);
        if (isUGUI)
        {
            PrefabInstance.SetRectData(Vector4.zero, -1f, Vector3.one);
        }
        return PrefabInstance;
    }

    public GameObject SpawnUIWindowFromResources(string path)
    {
        ScreenCanvas.GetComponent<GraphicRaycaster>().enabled = false;
        GameObject PrefabInstance = (GameObject)Instantiate(Resources.Load(path));
        PrefabInstance.name = PrefabInstance.name.Replace("(Clone)", string.Empty);
        PrefabInstance.transform.SetParent(WindowCanvas.transform);
        PrefabInstance.SetRectData(Vector4.zero, -100f, Vector3.one);
        PrefabInstance.SetActive(true);
        return PrefabInstance;
    }

    /// <summary>
    /// Same as SpawnUIWindowFromResources but leaves the screen raycaster unchanged, so the screen
    /// underneath stays clickable.
    /// </summary>
    public GameObject SpawnUIPrefabsFromResources(string path)
    {
        GameObject PrefabInstance = (GameObject)Instantiate(Resources.Load(path));
        PrefabInstance.name = PrefabInstance.name.Replace("(Clone)", string.Empty);
        PrefabInstance.transform.SetParent(WindowCanvas.transform);
        PrefabInstance.SetRectData(Vector4.zero, -100f, Vector3.one);
        PrefabInstance.SetActive(true);
        return PrefabInstance;
    }

    public GameObject SpawnPrefabFromResources(string path)
    {
        // Turns the screen raycaster off like a window but skips SetRectData, so the prefab's own
        // transform values stay.
        ScreenCanvas.GetComponent<GraphicRaycaster>().enabled = false;
        GameObject PrefabInstance = (GameObject)Instantiate(Resources.Load(path));
        PrefabInstance.name = PrefabInstance.name.Replace("(Clone)", string.Empty);
        PrefabInstance.transform.SetParent(WindowCanvas.transform);
        PrefabInstance.SetActive(true);
        return PrefabInstance;
    }

    public void AddButtonTouchEffect(GameObject button, bool doPlayTouchSound = true)
    {
        // Squashes x and stretches y for 1 s, using real time so it still plays while the game is
        // paused.
        iTween.PunchScale(button, iTween.Hash("x", -0.5f, "y", 0.5f, "time", 1f, "easeType", "linear", "ignoretimescale", true));
    }

    public void AddButtonTouchEffect(Transform button)
    {
        AddButtonTouchEffect(button.gameObject);
    }

    public void DespawnUIScreen(Transform UIScreen)
    {
        Destroy(UIScreen.gameObject);
    }

    public bool isInternetAvailable()
    {
        // Reports whether a network path exists, not whether a request would succeed.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ShowMessage(string message, string title = "ALERT!", bool isOkButtonVisible = false, string OkButtonText = "")
    {
        if (isSoundEnabled)
        {
            audio.PlayOneShot(tapSound);
        }
        // Only the default title is replaced with the localized "Text_ALERT" string; any custom
        // title is shown as passed.
        if (title == "ALERT!")
        {
            title = LocaleManager.instance.GetLocaleString("Text_ALERT");
        }
        GameObject popup = SpawnUIWindowFromResources("Prefabs/Popups/p_CommonPopup");
        popup.transform.FindChild("PopupBox/Text_CPTitle").GetComponent<Text>().text = title.ToString();
        popup.transform.FindChild("PopupBox/Text_CPmsg").GetComponent<Text>().text = message.ToString();
        // Pushed so that back or close removes it through the window branch.
        instance.PushWindow(popup);
        if (isOkButtonVisible)
        {
            popup.transform.FindChild("PopupBox/btn-Close").gameObject.SetActive(true);
        }
        // An empty OkButtonText keeps the label that the prefab already has.
        if (OkButtonText.ToString().Length > 0)
        {
            popup.transform.FindChild("PopupBox/btn_CP_OK").FindChild("Text_btn_CP_OK").GetComponent<Text>().text = OkButtonText;
        }
        popup = null;
    }

    public void UnLockShowMessage(string message, string title = "ALERT!", bool isOkButtonVisible = false, string OkButtonText = "")
    {
        if (isSoundEnabled)
        {
            audio.PlayOneShot(tapSound);
        }
        if (title == "ALERT!")
        {
            title = LocaleManager.instance.GetLocaleString("Text_ALERT");
        }
        // Same steps as ShowMessage with the UnLockPopup prefab, whose message text sits under
        // Img_ScoreBG.
        GameObject popup = SpawnUIWindowFromResources("Prefabs/Popups/UnLockPopup");
        popup.transform.FindChild("PopupBox/Text_CPTitle").GetComponent<Text>().text = title.ToString();
        popup.transform.FindChild("PopupBox/Img_ScoreBG/Text_CPmsg").GetComponent<Text>().text = message.ToString();
        instance.PushWindow(popup);
        if (isOkButtonVisible)
        {
            popup.transform.FindChild("PopupBox/btn-Close").gameObject.SetActive(true);
        }
        if (OkButtonText.ToString().Length > 0)
        {
            popup.transform.FindChild("PopupBox/btn_CP_OK").FindChild("Text_btn_CP_OK").GetComponent<Text>().text = OkButtonText;
        }
        popup = null;
    }

    public void OpenApplicationReviewPage()
    {
        // Marks rating as done before opening the store page, whatever happens next.
        GameDataManager.instance.setGameDataField("RateUsDone", "1");
        Application.OpenURL("market://details?id=com.lannolin.fingerslayer");
    }

    public void OpenMoreApplicationsPage()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=RV+SyneZa");
    }

	public void BannerAdShow(float delay = 0.01f)
	{
		// WaitForSeconds uses scaled time, unlike the real-time waits elsewhere, so a zero
		// timeScale holds the banner back.
		StartCoroutine(BannerAd(delay));

	}

	IEnumerator BannerAd(float delay)
	{
		yield return new WaitForSeconds (delay);
		// The banner is built at runtime as an Image plus a Button. It needs an object named
		// "Popup-Canavs" in the scene, otherwise Find returns null and the next line throws.
		GameObject bannerObject = new GameObject ("BannerAd");
		bannerObject.transform.parent = GameObject.Find ("Popup-Canavs").transform; 
		bannerObject.transform.localScale = Vector3.one; 
		bannerObject.transform.localPosition = new Vector3 (bannerObject.transform.localPosition.x, bannerObject.transform.localPosition.y, -100.0f);
		bannerObject.AddComponent<Image> ();
		bannerObject.AddComponent<Button> ();
		// These anchors are replaced at the end with bottom-center values after SetNativeSize
		// sizes the image to its sprite. The final banner is pinned at bottom center at native
		// size.
		bannerObject.GetComponent<RectTransform> ().anchorMin =new Vector2(0.0f,0f);
		bannerObject.GetComponent<RectTransform> ().anchorMax = new Vector2 (1.0f, 0.0f);

		bannerObject.GetComponent<RectTransform> ().pivot = new Vector2(0.5f, 0f);

		UnityEngine.Events.UnityAction action = () =>
		{
			btnClicked();
			return;
		};

		// A click calls btnClicked, which opens the link for bannerIndex.
		bannerObject.transform.GetComponent<Button>().onClick.AddListener(action);


		// Random.Range with ints excludes the upper bound. For example, with 3 URLs the index is
		// 0, 1 or 2, and the sprite at that index is shown.
		bannerIndex = UnityEngine.Random.Range (0, redirectURL.Length);
		bannerObject.GetComponent<Image> ().sprite = BannerImg [bannerIndex];
		bannerObject.GetComponent<Image> ().SetNativeSize ();
		Vector2 AnchrMin = bannerObject.GetComponent<RectTransform> ().anchorMin;
		Vector2 AnchrMax = bannerObject.GetComponent<RectTransform> ().anchorMax;
		Vector2 PivotObj = bannerObject.GetComponent<RectTransform> ().pivot;
		
		AnchrMin = new Vector2(0.5f,0f);
		AnchrMax = new Vector2(0.5f,0f);
		PivotObj = new Vector2 (0.5f, 0f);	
		bannerObject.GetComponent<RectTransform> ().anchorMin =AnchrMin;
		bannerObject.GetComponent<RectTransform> ().anchorMax = AnchrMax;
		bannerObject.GetComponent<RectTransform> ().pivot = PivotObj;	}
	
	public void BannerAdRemove()
	{
		// Find returns one object named "BannerAd", and each BannerAdShow creates a new one, so
		// each call removes a single banner.
		Destroy (GameObject.Find ("BannerAd"));
	}

	public void btnClicked(){
		// bannerIndex comes from the most recent BannerAdShow, so a click always opens the link
		// that matches the current banner image.
		Debug.LogError ("button clicked: " + redirectURL [bannerIndex]);
		Application.OpenURL (redirectURL [bannerIndex]);
	}
   
}
