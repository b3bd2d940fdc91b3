/*
 * Wraps the static Twitter plugin. The constructor subscribes to the plugin's static events and
 * initialises it. Each public call stores a completion callback in a field and then starts an
 * asynchronous plugin operation. When an event arrives, the private handlers invoke the first
 * pending callback in a fixed order and clear it. Starting a second operation of the same kind
 * overwrites the stored callback. Until UnregisterDelegates runs, the static events keep a
 * reference to the instance and keep calling it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class TWManager
{
    /// <summary>
    /// loginCallbackInstance is kept after it fires. The other four are cleared once resolved and
    /// are tested in declaration order, so one plugin event settles only the first non-null one.
    /// </summary>
    private Action<bool> loginCallbackInstance;
    private Action<bool> postDialogHandlerInstance;
    private Action<bool> postRequestHandlerInstance;
    private Action<bool> followeUsStatusCallback;
    private Action<bool> makeFollowUsCallback;

    public string TWUserName = string.Empty;

    public TWManager ()
    {
        RegisterDelegates ();
        Init ();
    }

    private void RegisterDelegates ()
    {
        TwitterManager.loginSucceededEvent += loginSucceeded;
        TwitterManager.loginFailedEvent += loginFailed;
        TwitterManager.requestDidFinishEvent += requestDidFinishEvent;
        TwitterManager.requestDidFailEvent += requestDidFailEvent;
        TwitterManager.tweetSheetCompletedEvent += tweetSheetCompletedEvent;
    }
    
    public void UnregisterDelegates ()
    {
        TwitterManager.loginSucceededEvent -= loginSucceeded;
        TwitterManager.loginFailedEvent -= loginFailed;
        TwitterManager.requestDidFinishEvent -= requestDidFinishEvent;
        TwitterManager.requestDidFailEvent -= requestDidFailEvent;
        TwitterManager.tweetSheetCompletedEvent -= tweetSheetCompletedEvent;
    }
     

    private void Init ()
    {
        TwitterCombo.init ("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
    }

    /// <summary>
    /// A null handler keeps the previous login callback. If a session already exists, the callback
    /// fires at once with true. Otherwise the login dialog opens, and the answer comes later
    /// through loginSucceeded or loginFailed.
    /// </summary>
    public void Login (Action<bool> completionHandler)
    {
        if (completionHandler != null) {
            loginCallbackInstance = completionHandler;
        }

        if (TwitterCombo.isLoggedIn ()) {
            TWUserName = TwitterCombo.loggedInUsername ();
            LogMsg ("Successfully logged in to Twitter: " + TWUserName);
            if (loginCallbackInstance != null)
                loginCallbackInstance (true);
        } else {
            TwitterCombo.showLoginDialog ();
        }
    }

    public void Logout ()
    {
        TwitterCombo.logout ();
    }

    public bool isUserLoggin ()
    {
        return TwitterCombo.isLoggedIn ();
    }

    /// <summary>
    /// Both overloads replace any pending dialog callback. It is resolved by the request finish or
    /// fail handlers, never by tweetSheetCompletedEvent.
    /// </summary>
    public void PostDialog (string Messages = "", Action<bool> completionHandler = null)
    {
        postDialogHandlerInstance = completionHandler;
        TwitterCombo.postStatusUpdate (Messages);
    }

    public void PostDialog (string Messages, string imgPath, Action<bool> completionHandler)
    {
        postDialogHandlerInstance = completionHandler;
        TwitterCombo.postStatusUpdate (Messages, imgPath);
    }
    /// <summary>
    /// The callback gets true for any non-null result; the content is not inspected.
    /// </summary>
    public void PostRequest (string MethodType, string Query, Dictionary<string, string> dict, Action<bool> completionHandler)
    {
        postRequestHandlerInstance = completionHandler;
        TwitterCombo.performRequest (MethodType, Query, dict);
    }
    /// <summary>
    /// On success the callback is not invoked directly. The result goes to JsonResult, which
    /// decides true or false from the payload.
    /// </summary>
    public void FollowUsStatus (Action<bool> completionHandler)
    {
        Dictionary<string, string> Parms = new Dictionary<string, string> ();
        Parms.Add ("screen_name", "LannoLin");
        followeUsStatusCallback = completionHandler;
        TwitterCombo.performRequest ("GET", "1.1/friendships/lookup.json", Parms);
    }
    public void MakeFollowUs (Action<bool> completionHandler)
    {
        Dictionary<string, string> Parms = new Dictionary<string, string> ();
        Parms.Add ("follow", "true");
        Parms.Add ("screen_name", "LannoLin");
        makeFollowUsCallback = completionHandler;
        TwitterCombo.performRequest ("POST", "1.1/friendships/create.json", Parms);
    }


    /// <summary>
    /// TWUserName is updated only while a login callback exists; otherwise the event is ignored.
    /// </summary>
    private void loginSucceeded (string username)
    {
		
        if (loginCallbackInstance != null) {
            LogMsg ("Successfully logged in to Twitter: " + username);
            TWUserName = username.ToString ();
            loginCallbackInstance (true);
        }
    }

    private void loginFailed (string error)
    {
        if (loginCallbackInstance != null) {
            LogMsg ("Twitter login failed: " + error);
            loginCallbackInstance (false);	
        }
    }

    /// <summary>
    /// Fails at most one pending callback, in the order dialog, request, follow status, follow. Any
    /// others stay pending.
    /// </summary>
    private void requestDidFailEvent (string error)
    {
        LogMsg ("requestDidFailEvent: " + error);
        if (postDialogHandlerInstance != null) {
            postDialogHandlerInstance (false);
            postDialogHandlerInstance = null;
        } else if (postRequestHandlerInstance != null) {
            postRequestHandlerInstance (false);
            postRequestHandlerInstance = null;
        } else if (followeUsStatusCallback != null) {
            followeUsStatusCallback (false);
            followeUsStatusCallback = null;
        }else if (makeFollowUsCallback != null) {
            makeFollowUsCallback (false);
            makeFollowUsCallback = null;
        }
    }

    /// <summary>
    /// A null result counts as failure and is routed like requestDidFailEvent. A non-null result
    /// for a follow-status lookup is left for JsonResult, which invokes and clears that callback
    /// itself.
    /// </summary>
    private void requestDidFinishEvent (object result)
    {
        LogMsg ("requestDidFinishEvent :::: 152152 ");
        if (result != null) {
            if (postDialogHandlerInstance != null) {
                postDialogHandlerInstance (true);
                postDialogHandlerInstance = null;
            } else if (postRequestHandlerInstance != null) {
                postRequestHandlerInstance (true);
                postRequestHandlerInstance = null;
            } else if (followeUsStatusCallback != null) {
                LogMsg (result.ToString ());
                JsonResult (result);
            }else if (makeFollowUsCallback != null) {
                makeFollowUsCallback (true);
                makeFollowUsCallback = null;
            }
        } else {
            if (postDialogHandlerInstance != null) {
                postDialogHandlerInstance (false);
                postDialogHandlerInstance = null;
            } else if (postRequestHandlerInstance != null) {
                postRequestHandlerInstance (false);
                postRequestHandlerInstance = null;
            } else if (followeUsStatusCallback != null) {
                followeUsStatusCallback (false);
                followeUsStatusCallback = null;
            }else if (makeFollowUsCallback != null) {
                makeFollowUsCallback (false);
                makeFollowUsCallback = null;
            }
        }
    }

    private void tweetSheetCompletedEvent (bool didSucceed)
    {
        LogMsg ("tweetSheetCompletedEvent didSucceed: " + didSucceed);
    }

    /// <summary>
    /// Re-encodes the plugin's result to JSON so the JSONArray and JSONObject parsers can read it,
    /// then takes the first element's connections value. Splitting that text on double quotes and
    /// taking piece 1 gives the first connection. For ["following","followed_by"] the pieces are [,
    /// following, ..., so the answer is true; ["none"] gives false.
    /// </summary>
    private void JsonResult (object result){
        string resultJson = Prime31.Json.jsonEncode(result);
        LannoLin.JSON.JSONArray JArray=LannoLin.JSON.JSONArray.Parse(resultJson);        
        LannoLin.JSON.JSONObject json =LannoLin.JSON.JSONObject.Parse(JArray[0].ToString());
        string following = json.GetValue("connections").ToString();
        LogMsg (following);        
        if (following.Split ('"') [1] == "following") {
            followeUsStatusCallback (true);
        } else {
            followeUsStatusCallback (false);
        }
        followeUsStatusCallback = null;
    }


    public void LogMsg (string msg)
    {

    }


}
