using System;
using Facebook;

/// <summary>
/// Facebook sign-in and sharing for FacebookHelper, over the Facebook SDK.
/// </summary>
public class FBManager
{
    public bool isUserLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    public void Login(Action<bool> completionHandler)
    {
        FB.Login(completionHandler);
    }

    public void Logout()
    {
        FB.Logout();
    }

    public void PostDialog(string link, string title, string picture, string description, Action<bool> completionHandler)
    {
        FB.FeedShare(link, title, picture, description, completionHandler);
    }
}
