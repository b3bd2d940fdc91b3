/*
 * Drives a Facebook sign-in window. While enabled, it listens to FacebookHelper.OnFBLoginResponse,
 * but only when Constants.ISFACEBOOKAVAILABLE is set; each response starts a coroutine that checks
 * login state after 0.05 s. When touch and internet are available and the user is not logged in,
 * the sign-in button shows a loading bar from Resources and removes it in the login callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FBLogin : MonoBehaviour
{

	private GameObject LoadingBar;
	public Text Text_coinValue;

    #region Unity lifecycle
    void Awake()
    {
    }

    void OnEnable()
    {
		if (Constants.ISFACEBOOKAVAILABLE)
		{
			FacebookHelper.OnFBLoginResponse += HandleOnFBLoginResponse;
		}
    }

    void OnDisable()
    {
		if (Constants.ISFACEBOOKAVAILABLE)
		{
			FacebookHelper.OnFBLoginResponse -= HandleOnFBLoginResponse;
		}
    }
    #endregion Unity lifecycle
    #region Event Triggers

    void HandleOnFBLoginResponse()
    {
        // Started by its string name, so StopCoroutine("ShowFacebookButton") can stop it.
        StartCoroutine("ShowFacebookButton");
    }

    IEnumerator ShowFacebookButton()
    {
        yield return new WaitForSeconds(0.05f);
		if(FacebookHelper.instance.isUserLoggedIn())
		{
			
        }
    }
    #endregion Event Trigger
    #region Loading Indicator
    void StartLoadingIndicator()
    {
        // Only one bar is held at a time: a call while one already exists does nothing.
        if (LoadingBar == null)
        {
			LoadingBar = GameController.instance.SpawnUIWindowFromResources("Prefabs/Popups/LoadingBar");
			LoadingBar.transform.position = new Vector3(0, 0, -9.5f);

        }
    }

    void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
			Destroy(LoadingBar);
			// Clearing the field after Destroy lets the next StartLoadingIndicator create a fresh
			// bar.
			LoadingBar = null;
        }
    }
    #endregion Loading Indicator

    #region Button Triggers

    public void OnFacebookSignInButtonPressed()
    {
        print("Facebook..");
        
		if(GameController.instance.isTouchAvailable)
		{
			if(GameController.instance.isInternetAvailable())
			{
				GameController.instance.DisableTouchForDelay(1.0f);
				if(FacebookHelper.instance.isUserLoggedIn() == false)
				{
					StartLoadingIndicator();
					FacebookHelper.instance.Login(delegate(bool isLoggedIn)
					{
						// Runs whatever isLoggedIn is, so a failed login also removes the bar.
						StopLoadingIndicator();
					});
				}
			}
			else
			{
				// When offline, the press shows a localized note instead of starting a login.
				string message = LocaleManager.instance.GetLocaleString("common_msg_1");
				string title = LocaleManager.instance.GetLocaleString("txt_note");
				GameController.instance.ShowMessage(message, title, false);
			}
		
			GameController.instance.DisableTouchForDelay(0.5f);
		}
	}
	
	public void OnCloseBtnPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.OnCloseButtonPressed(true);
			GameController.instance.DisableTouchForDelay(0.5f);
		}
	}
	
	#endregion Button Triggers
}
