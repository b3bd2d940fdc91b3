// Stand-in for the Facebook SDK's FB class (a local user; feed posts kept in memory).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
    public static class FB
    {
        public const string LocalUserName = "LocalFacebookUser";

        // Feed posts shared, in order.
        public static List<FeedPost> Posts = new List<FeedPost>();

        public static bool IsLoggedIn { get; private set; }

        // Test hook: while set, Login keeps its callback until TestAnswerLogin.
        public static bool TestHoldLogin;
        static Action<bool> heldLogin;

        public static void Login(Action<bool> callback)
        {
            if (TestHoldLogin)
            {
                heldLogin = callback;
                return;
            }
            IsLoggedIn = true;
            Debug.Log("FB.Login: " + LocalUserName + " logged in");
            if (callback != null)
                callback(true);
        }

        public static void Logout()
        {
            IsLoggedIn = false;
            Debug.Log("FB.Logout");
        }

        public static void FeedShare(string link, string title, string picture, string description, Action<bool> callback)
        {
            Debug.Log("FB.FeedShare " + title + ": " + description);
            if (IsLoggedIn)
            {
                FeedPost post = new FeedPost();
                post.link = link;
                post.title = title;
                post.picture = picture;
                post.description = description;
                Posts.Add(post);
            }
            if (callback != null)
                callback(IsLoggedIn);
        }

        // Test hook: answers the held login (the user signed in or cancelled).
        public static void TestAnswerLogin(bool didLogin)
        {
            Action<bool> callback = heldLogin;
            heldLogin = null;
            TestHoldLogin = false;
            IsLoggedIn = didLogin;
            if (callback != null)
                callback(didLogin);
        }

        // Test hook: logged out, nothing recorded.
        public static void TestReset()
        {
            TestHoldLogin = false;
            heldLogin = null;
            IsLoggedIn = false;
            Posts.Clear();
        }
    }

    public class FeedPost
    {
        public string link;
        public string title;
        public string picture;
        public string description;
    }
}
