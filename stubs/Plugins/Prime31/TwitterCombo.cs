// Stand-in for the Prime31 Twitter plugin's TwitterCombo (a local user; tweets and follows kept in memory).
using System.Collections.Generic;
using UnityEngine;

public static class TwitterCombo
{
    public const string LocalUserName = "LocalTwitterUser";

    // Tweets posted, in order.
    public static List<string> Tweets = new List<string>();

    // Screen names the local user follows.
    public static List<string> Following = new List<string>();

    static bool loggedIn;

    /// <summary>
    /// Both keys are ignored and the call only logs, whereas the real plugin uses them to set up
    /// its Twitter client.
    /// </summary>
    public static void init(string consumerKey, string consumerSecret)
    {
        Debug.Log("TwitterCombo.init");
    }

    public static bool isLoggedIn()
    {
        return loggedIn;
    }

    public static string loggedInUsername()
    {
        return loggedIn ? LocalUserName : string.Empty;
    }

    public static void showLoginDialog()
    {
        // The user is logged in at once, and the success event is raised before this returns, with
        // no dialog and no network call.
        loggedIn = true;
        Debug.Log("TwitterCombo.showLoginDialog: " + LocalUserName + " logged in");
        TwitterManager.raiseLoginSucceeded(LocalUserName);
    }

    public static void logout()
    {
        loggedIn = false;
        Debug.Log("TwitterCombo.logout");
    }

    public static void postStatusUpdate(string status)
    {
        postStatusUpdate(status, null);
    }

    public static void postStatusUpdate(string status, string imagePath)
    {
        Debug.Log("TwitterCombo.postStatusUpdate " + status + (imagePath == null ? "" : " image " + imagePath));
        if (!loggedIn)
        {
            TwitterManager.raiseRequestDidFail("not logged in");
            return;
        }
        Tweets.Add(status);
        Dictionary<string, object> result = new Dictionary<string, object>();
        result["text"] = status;
        TwitterManager.raiseRequestDidFinish(result);
    }

    public static void performRequest(string method, string path, Dictionary<string, string> parameters)
    {
        Debug.Log("TwitterCombo.performRequest " + method + " " + path);
        if (!loggedIn)
        {
            TwitterManager.raiseRequestDidFail("not logged in");
            return;
        }
        string screenName;
        parameters.TryGetValue("screen_name", out screenName);
        object result = new Dictionary<string, object>();
        // Only the friendship create and lookup paths are simulated. Any other path finishes with
        // an empty dictionary and never reaches Twitter.
        if (path == "1.1/friendships/create.json")
        {
            if (!Following.Contains(screenName))
                Following.Add(screenName);
        }
        else if (path == "1.1/friendships/lookup.json")
        {
            Dictionary<string, object> friendship = new Dictionary<string, object>();
            friendship["screen_name"] = screenName;
            friendship["connections"] = new List<object> { Following.Contains(screenName) ? "following" : "none" };
            result = new List<object> { friendship };
        }
        TwitterManager.raiseRequestDidFinish(result);
    }

    // Test hook: logged out, nothing recorded.
    public static void TestReset()
    {
        loggedIn = false;
        Tweets.Clear();
        Following.Clear();
    }
}
