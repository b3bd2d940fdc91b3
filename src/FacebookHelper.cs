using UnityEngine;
using System;

/// <summary>
/// Facebook and Twitter for the screens: facebookInstance shares to Facebook, twitterInstance
/// tweets. OnFBLoginResponse is raised after each Facebook login attempt.
/// </summary>
public class FacebookHelper : MonoBehaviour
{
    public static FacebookHelper instance;

    public static event Action OnFBLoginResponse;

    public TWManager twitterInstance;
    public FBManager facebookInstance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            twitterInstance = new TWManager();
            facebookInstance = new FBManager();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // TWManager listens to the Twitter events from its constructor on; stop it with this object.
        if (twitterInstance != null)
        {
            twitterInstance.UnregisterDelegates();
        }
    }

    public bool isUserLoggedIn()
    {
        return facebookInstance.isUserLoggedIn();
    }

    public void Login(Action<bool> completionHandler)
    {
        facebookInstance.Login(delegate(bool didLogin)
        {
            // After the first sign-in, Settings logs in at once instead of opening the friends popup.
            if (didLogin)
                PlayerPrefs.SetInt("FBFirstLogin", 1);
            if (completionHandler != null)
                completionHandler(didLogin);
            if (OnFBLoginResponse != null)
                OnFBLoginResponse();
        });
    }

    public void Logout()
    {
        facebookInstance.Logout();
    }
}
