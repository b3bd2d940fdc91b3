// Stand-in for the Prime31 Twitter plugin's TwitterManager (the Twitter events).
using System;

public static class TwitterManager
{
    public static event Action<string> loginSucceededEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action<object> requestDidFinishEvent;
    public static event Action<string> requestDidFailEvent;
    public static event Action<bool> tweetSheetCompletedEvent;

    /// <summary>
    /// loginFailedEvent and tweetSheetCompletedEvent have no raise method here, so they never fire.
    /// </summary>
    internal static void raiseLoginSucceeded(string username)
    {
        if (loginSucceededEvent != null)
            loginSucceededEvent(username);
    }

    internal static void raiseRequestDidFinish(object result)
    {
        if (requestDidFinishEvent != null)
            requestDidFinishEvent(result);
    }

    internal static void raiseRequestDidFail(string error)
    {
        if (requestDidFailEvent != null)
            requestDidFailEvent(error);
    }
}
