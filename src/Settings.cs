/*
 * Drives a settings panel with toggles for sound, music, vibration and an analytics flag, buttons
 * for Google Play Games and Facebook sign-in and sign-out, a purchase-restore button and a
 * privacy-policy link. Each audio or vibration toggle flips a flag on a controller singleton and
 * saves it to PlayerPrefs as 1 or 0. It then starts a coroutine that waits 0.05 seconds and sets
 * the button sprite to onImage or offImage. Sign-in labels are refreshed at Awake, on login events
 * subscribed in OnEnable and removed in OnDisable, and after a Facebook logout. All handlers but
 * the privacy-link one act only while GameController reports touch available.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public Button btnVibrate;
    public Button btnSound;
    public Button btnMusic;
    public Button btnQuettra;
    /// <summary>
    /// Shared by the sound, music and vibrate buttons, whose refresh coroutines swap each button's
    /// image between these two sprites.
    /// </summary>
    public Sprite onImage;
    public Sprite offImage;
    public GameObject googlesigninBtn;
    public Text googlesigninText;
    public GameObject fbsigninBtn;
    public Text fbsigninText;
    /// <summary>
    /// Spinner window shown during a Facebook login; it is null when none is shown, and that null
    /// is what lets StartLoadingIndicator avoid spawning a second one.
    /// </summary>
    private GameObject LoadingBar;
    void Awake()
    {
        // Reads the live sign-in state into the shared flag before picking the label, so an
        // already signed-in player is offered logout.
        Constants.ISGOOGLEAVAILABLE = PlayGameServices.isSignedIn();
        if (Constants.ISGOOGLEAVAILABLE)
        {
            googlesigninText.text = LocaleManager.instance.GetLocaleString("Text_BtnLogOut");
        }
        else
        {
            googlesigninText.text = LocaleManager.instance.GetLocaleString("Text_BtnLogin");
        }
    }

    void OnEnable()
    {
        StartCoroutine("UpdateAudioStatus");
        StartCoroutine("UpdateMusicStatus");
        StartCoroutine("UpdateVibrateStatus");
        // Both subscriptions are removed in OnDisable. The Facebook one is guarded by the same
        // flag on both sides, so that flag must have the same value at enable and disable for the
        // handler to come off.
        GameServices.OnLoginResponse += HandleOnLoginResponse;
        if (Constants.ISFACEBOOKAVAILABLE)
        {
            FacebookHelper.OnFBLoginResponse += HandleOnFBLoginResponse;
        }
        StartCoroutine("ShowFacebookButton");
    }

    void OnDisable()
    {
        GameServices.OnLoginResponse -= HandleOnLoginResponse;
        if (Constants.ISFACEBOOKAVAILABLE)
        {
            FacebookHelper.OnFBLoginResponse -= HandleOnFBLoginResponse;
        }
    }

    /// <summary>
    /// Ignores both arguments and queries PlayGameServices again, so the label follows the actual
    /// sign-in state.
    /// </summary>
    void HandleOnLoginResponse(bool isSignedIn, string caller)
    {
        Constants.ISGOOGLEAVAILABLE = PlayGameServices.isSignedIn();
        Debug.Log("is signed in? " + PlayGameServices.isSignedIn());
        if (Constants.ISGOOGLEAVAILABLE)
        {
            googlesigninText.text = LocaleManager.instance.GetLocaleString("Text_BtnLogOut");
        }
        else
        {
            googlesigninText.text = LocaleManager.instance.GetLocaleString("Text_BtnLogin");
        }
    }

    public void OnSoundButtonPressed()
    {
        // Presses while touch is blocked are dropped. An accepted press calls DisableTouchForDelay
        // with 0.5 seconds before the state changes.
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.DisableTouchForDelay(0.5f, true);
            // The flag and the saved value move together, with true stored as 1 and false as 0
            // under Sound_Status.
            if (GameController.instance.isSoundEnabled)
            {
                PlayerPrefs.SetInt("Sound_Status", 0);
                GameController.instance.isSoundEnabled = false;
            }
            else
            {
                PlayerPrefs.SetInt("Sound_Status", 1);
                GameController.instance.isSoundEnabled = true;
            }
            StartCoroutine("UpdateAudioStatus");
        }
    }

    public void OnMusicButtonPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.DisableTouchForDelay(0.5f, true);
            if (GameController.instance.isMusicEnabled)
            {
                PlayerPrefs.SetInt("Music_Status", 0);
                GameController.instance.isMusicEnabled = false;
                // Unity treats a null or destroyed instance as false, so the menu's audio is
                // started or stopped only while a main menu exists. Otherwise only the flag and
                // the saved value change.
                if (MainMenu.instance)
                    MainMenu.instance.transform.audio.Stop();
            }
            else
            {
                PlayerPrefs.SetInt("Music_Status", 1);
                GameController.instance.isMusicEnabled = true;
                if (MainMenu.instance)
                    MainMenu.instance.transform.audio.Play();
            }
            StartCoroutine("UpdateMusicStatus");
        }
    }

    public void OnVibrateButtonPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.DisableTouchForDelay(0.5f, true);
            if (GamePlayController.instance.VIBRATE_STATUS)
            {
                // PlayerPrefs keys are case-sensitive, so anything that reads this setting must
                // use vibrate_Status with exactly this casing.
                PlayerPrefs.SetInt("vibrate_Status", 0);
                GamePlayController.instance.VIBRATE_STATUS = false;
            }
            else
            {
                PlayerPrefs.SetInt("vibrate_Status", 1);
                GamePlayController.instance.VIBRATE_STATUS = true;
                // Turning vibration on triggers one vibration immediately; turning it off does
                // not.
                GamePlayController.instance.vibrate();
            }
            StartCoroutine("UpdateVibrateStatus");
        }
    }

    public void onAnalyticsClick()
    {
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.DisableTouchForDelay(0.5f, true);
            // A missing key reads as 0, so the first press stores 1 and later presses alternate
            // between 1 and 0.
            if (PlayerPrefs.GetInt("Analytics", 0) == 1)
            {
                PlayerPrefs.SetInt("Analytics", 0);
            }
            else
            {
                PlayerPrefs.SetInt("Analytics", 1);
            }
            StartCoroutine("UpdateAnalytics");
        }
    }

    IEnumerator UpdateAnalytics()
    {
        yield return new WaitForSeconds(0.05f);
    }

    public void onQuettraPolicyClick()
    {
        // This is not gated on touch availability; the page opens after a 0.5-second wait inside
        // the coroutine.
        StartCoroutine(onQuettraPolicy());
    }

    IEnumerator onQuettraPolicy()
    {
        yield return new WaitForSeconds(0.5f);
        Application.OpenURL("http://www.quettra.com/privacy");
    }

    public void OnRestoreButtonPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            if (GameController.instance.isInternetAvailable())
            {
                // Asks only for the unlock-all product. If the request fails or the returned list
                // lacks that id, the player sees the no-restore message instead.
                IAPManager.instance.RetrivePurchasedItems(new string[] { UnlockAll.gameId }, false, (didSucceded, items) =>
                {
                    // Clears the manager's static purchase callback as soon as a result arrives,
                    // before the result is checked.
                    IAPManager.OnReceivePurchasedItems = null;
                    if (didSucceded && items.Contains(UnlockAll.gameId))
                    {
                        UnlockAll.OnPurchaseSuccessful(UnlockAll.gameId);
                    }
                    else
                    {
                        GameController.instance.ShowMessage(LocaleManager.instance.GetLocaleString("Text_RestoreNone"), LocaleManager.instance.GetLocaleString("txt_note"), false, string.Empty);
                    }
                });
            }
            else
            {
                string message = LocaleManager.instance.GetLocaleString("common_msg_1");
                string title = LocaleManager.instance.GetLocaleString("txt_note");
                GameController.instance.ShowMessage(message, title, false, string.Empty);
            }
            // Runs after either branch, so the touch delay applies whether or not a request was
            // sent.
            GameController.instance.DisableTouchForDelay(0.5f, true);
        }
    }

    public void OnGoogleSignInButtonPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            if (GameController.instance.isInternetAvailable())
            {
                // Signing out updates the saved flag, the shared flag and the label before signOut
                // is called, without waiting for any response.
                if (PlayGameServices.isSignedIn())
                {
                    PlayerPrefs.SetInt("googleLoginDone", 0);
                    Constants.ISGOOGLEAVAILABLE = false;
                    googlesigninText.text = LocaleManager.instance.GetLocaleString("Text_BtnLogin");
                    PlayGameServices.signOut();
                }
                else
                {
                    // The label is not changed here; it changes in HandleOnLoginResponse when
                    // GameServices raises OnLoginResponse.
                    GameServices.instance.RequestManager("Settings");
                }
            }
            else
            {
                string message = LocaleManager.instance.GetLocaleString("common_msg_1");
                string title = LocaleManager.instance.GetLocaleString("txt_note");
                GameController.instance.ShowMessage(message, title, false, string.Empty);
            }
            GameController.instance.DisableTouchForDelay(0.5f, true);
        }
    }

    void HandleOnFBLoginResponse()
    {
        StartCoroutine("ShowFacebookButton");
    }

    /// <summary>
    /// When Facebook is unavailable the button is hidden instead of relabelled, and nothing in this
    /// class shows it again. Otherwise the label reflects the login state at the end of the
    /// 0.05-second wait.
    /// </summary>
    IEnumerator ShowFacebookButton()
    {
        yield return new WaitForSeconds(0.05f);
        if (Constants.ISFACEBOOKAVAILABLE)
        {
            if (FacebookHelper.instance.isUserLoggedIn())
            {
                fbsigninText.text = LocaleManager.instance.GetLocaleString("Text_BtnLogOut");
            }
            else
            {
                fbsigninText.text = LocaleManager.instance.GetLocaleString("Text_BtnLogin");
            }
        }
        else
        {
            fbsigninBtn.SetActive(false);
        }
    }

    void StartLoadingIndicator()
    {
        if (LoadingBar == null)
        {
            // A window is spawned only when none exists, so repeated calls leave a single spinner,
            // placed at z -9.5.
            LoadingBar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Popups/LoadingBar");
            LoadingBar.transform.position = new Vector3(0f, 0f, -9.5f);
        }
    }

    void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
            // Resetting the field lets the next StartLoadingIndicator call spawn a fresh window.
            Destroy(LoadingBar);
            LoadingBar = null;
        }
    }
    
    public void OnFacebookSignInButtonPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            if (GameController.instance.isInternetAvailable())
            {
                if (FacebookHelper.instance.isUserLoggedIn())
                {
                    FacebookHelper.instance.Logout();
                    StartCoroutine("ShowFacebookButton");
                }
                else
                {
                    // A missing FBFirstLogin key reads as 0, so until 1 is stored, the press opens
                    // the play-with-friends popup instead of logging in.
                    if (PlayerPrefs.GetInt("FBFirstLogin", 0) != 1)
                    {
                        GameController.instance.DisableTouchForDelay(0.5f, true);
                        GameObject popup = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/playWithFriends");
                        GameController.instance.PushWindow(popup);
                    }
                    else
                    {
                        StartLoadingIndicator();
                        FacebookHelper.instance.Login((isLoggedIn) =>
                        {
                            // The spinner is removed whatever the login outcome, since isLoggedIn
                            // is not checked.
                            StopLoadingIndicator();
                        });
                    }
                }
            }
            else
            {
                string message = LocaleManager.instance.GetLocaleString("common_msg_1");
                string title = LocaleManager.instance.GetLocaleString("txt_note");
                GameController.instance.ShowMessage(message, title, false, string.Empty);
            }
            GameController.instance.DisableTouchForDelay(0.5f, true);
        }
    }

    public void OnCloseBtnPressed()
    {
        if (GameController.instance.isTouchAvailable)
        {
            GameController.instance.OnCloseButtonPressed(true);
            GameController.instance.DisableTouchForDelay(0.5f, true);
        }
    }

    /// <summary>
    /// All three refresh coroutines follow one pattern: wait 0.05 seconds, then choose onImage or
    /// offImage from the current flag. The sprite therefore shows the state as it stands after the
    /// wait, not at the moment the coroutine started.
    /// </summary>
    IEnumerator UpdateAudioStatus()
    {
        yield return new WaitForSeconds(0.05f);
        if (GameController.instance.isSoundEnabled)
        {
            btnSound.image.sprite = onImage;
        }
        else
        {
            btnSound.image.sprite = offImage;
        }
    }

    IEnumerator UpdateMusicStatus()
    {
        yield return new WaitForSeconds(0.05f);
        if (GameController.instance.isMusicEnabled)
        {
            btnMusic.image.sprite = onImage;
        }
        else
        {
            btnMusic.image.sprite = offImage;
        }
    }

    IEnumerator UpdateVibrateStatus()
    {
        yield return new WaitForSeconds(0.05f);
        if (GamePlayController.instance.VIBRATE_STATUS)
        {
            btnVibrate.image.sprite = onImage;
        }
        else
        {
            btnVibrate.image.sprite = offImage;
        }
    }    
}
