/*
 * Exercises the free-coins rewards, Twitter, YouTube, video and Facebook actions, and the Survival
 * unlock popup through the test harness. Every test boots a fresh game, reaches a window by menu
 * clicks, and drives the fake services through their test hooks: held or answered Facebook logins,
 * a set video watch time, and recorded URLs, tweets, posts and played ads. The asserts check
 * coins, reward flags in PlayerPrefs, the status of mode 4 and the top window. Most social actions
 * are tested both online and offline, and every offline action must end in the common note popup
 * with no side effect.
 */
using Facebook;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Free coins, Facebook sign-in, score sharing and the unlock popup's social buttons.
public class SocialTests
{
    /// <summary>
    /// Opens the free-coins window through the shop rather than through the unlock popup.
    /// </summary>
    static void OpenFreeCoinsFromShop()
    {
        TestGame.Do("click MainMenu OnShopButtonPressed", "wait 1", "click Shop OnFreeCoinsBtnPressed", "wait 1");
    }

    static void OpenSurvivalUnlockPopup()
    {
        TestGame.Do("click MainMenu OnPlayWithFingooButtonPressed", "wait 1", "click SelectMode-PlayWithFingoo OnSurvivalModeSelected", "wait 1");
    }

    static void OpenSettings()
    {
        TestGame.Do("click MainMenu OnSettingsButtonPressed", "wait 1");
    }

    static bool Done(string button)
    {
        // A reward button counts as done only when all four hold: the done image is shown, the
        // label and coin image are hidden, and the Button is disabled.
        Transform b = EngineHost.Find("FreeCoins").transform.Find(button);
        return b.Find("Image-Done").gameObject.activeSelf && !b.Find("Text").gameObject.activeSelf
            && !b.Find("Image-Coin").gameObject.activeSelf && !b.GetComponent<Button>().enabled;
    }

    static int ModeStatus(int id)
    {
        // Mode 4 is the one that Survival unlocks in these tests; 0 means locked and 1 unlocked.
        return int.Parse(GameDataManager.instance.getlevelDataField(id, "status"));
    }

    static string TopWindow()
    {
        return GameController.instance.PeekWindow().name;
    }

    static string PopupText(string child)
    {
        return EngineHost.Find("p_CommonPopup").transform.Find("PopupBox/" + child).GetComponent<Text>().text;
    }

    static string FacebookLabel()
    {
        return EngineHost.Find("Settings").GetComponent<Settings>().fbsigninText.text;
    }

    [Theory]
    [InlineData("OnFollowOnTwitterPressed", "FollowOnTwitter", "isTwitterFollowUs", "https://mobile.twitter.com/")]
    [InlineData("OnSubscribeYouTubePressed", "SubscribeYouTube", "isYoutubeVideo", "http://m.youtube.com/user/")]
    public void FreeCoinsPageIsPaidOnceWhenTheGameResumes(string method, string button, string key, string url)
    {
        TestGame.Boot();
        OpenFreeCoinsFromShop();
        // A resume before any reward action pays nothing.
        TestGame.Do("resume");
        Assert.Equal(0, GameController.Coins);

        TestGame.Do("click FreeCoins " + method, "wait 1");
        // The press only opens the page; the URL is checked by prefix because the account path
        // follows it.
        Assert.StartsWith(url, Assert.Single(EngineHost.OpenedUrls));
        Assert.Equal(0, GameController.Coins);
        Assert.False(Done(button));

        // The reward is paid on returning to the game after the pause. The second resume pays
        // nothing more, so the balance stays at 10000.
        TestGame.Do("pause", "resume", "resume");
        Assert.Equal(10000, GameController.Coins);
        Assert.Equal("10000", GameDataManager.instance.GetGameDataField("Coin"));
        Assert.Equal(1, PlayerPrefs.GetInt(key));
        Assert.True(Done(button));
        // This single reward does not unlock mode 4.
        Assert.Equal(0, ModeStatus(4));
    }

    [Fact]
    public void BothTwitterRewardsUnlockSurvivalAndSlideTheBanner()
    {
        TestGame.Boot();
        // Free coins opened from the unlock popup, then following on Twitter and resuming, pays
        // the 10000 follow reward.
        TestGame.Do("click MainMenu OnPlayWithFingooButtonPressed", "wait 1", "click SelectMode-PlayWithFingoo OnRapidForceModeSelected", "wait 1",
            "click UnLockPopup OnFreeCoinsBtnPressed", "wait 1", "click FreeCoins OnFollowOnTwitterPressed", "wait 1", "resume");
        Assert.Equal(10000, GameController.Coins);
        Assert.Equal(0, ModeStatus(4));
        // Following alone neither unlocks the mode nor shows the banner.
        Assert.Null(EngineHost.Find("UnlockBanner"));

        // Sharing works without a separate login, and it adds 15000 to reach 25000.
        TestGame.Do("click FreeCoins OnShareOnTwitterPressed");
        Assert.True(TwitterCombo.isLoggedIn());
        Assert.Single(TwitterCombo.Tweets);
        Assert.Equal(25000, GameController.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("isTwitterPost"));
        Assert.True(Done("ShareOnTwitter"));
        // With both Twitter rewards held, mode 4 is saved as unlocked, and the open mode-select
        // screen drops its Survival lock right away.
        Assert.Equal(1, ModeStatus(4));
        Assert.False(SelectModePlayWithFingoo.instance.SurvivalLock.activeSelf);
        Assert.Equal(1, SelectModePlayWithFingoo.instance.SurvivalModeStatus);

        GameObject banner = EngineHost.Find("UnlockBanner");
        Assert.Equal("Survival Mode Unlocked!", banner.transform.Find("PopUpUnlockBanner/Text_UnlockBanner").GetComponent<Text>().text);
        TestGame.Do("wait 1");
        // One second after appearing, the banner has slid to y = -0.62 (2-decimal tolerance). By
        // 2.2 seconds it is destroyed and the free-coins window is back on top.
        Assert.Equal(-0.62f, banner.transform.localPosition.y, 2);
        TestGame.Do("wait 1.2");
        Assert.Null(EngineHost.Find("UnlockBanner"));
        Assert.Equal("FreeCoins", TopWindow());
    }

    [Theory]
    [InlineData(15.0, 5000)]
    [InlineData(14.0, 0)]
    public void WatchVideoPaysOnlyWhenWatchedToTheEnd(double watched, int coins)
    {
        TestGame.Boot();
        OpenFreeCoinsFromShop();
        // 15 seconds of viewing pays 5000 and 14 pays nothing, so the payout depends on how long
        // the ad was watched.
        Vungle.TestWatchTime = watched;
        TestGame.Do("click FreeCoins OnWatchVideoPressed");
        Assert.Equal(1, Vungle.AdsPlayed);
        Assert.Equal(coins, GameController.Coins);
        Assert.Equal(coins > 0, Done("WatchVideo"));
        // While other rewards are missing, the video can be earned again.
        Assert.Equal(0, PlayerPrefs.GetInt("isWatchVideo"));

        // After the free-coins window is closed, the second ad played directly pays nothing, so
        // the balance is unchanged.
        TestGame.Do("wait 1", "click FreeCoins OnCloseBtnPressed", "wait 1");
        Vungle.playAd();
        Assert.Equal(coins, GameController.Coins);
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(0, 0)]
    public void RewardsAlreadyTakenShowAsDone(int othersHeld, int videoHeldAfter)
    {
        TestGame.Boot();
        foreach (string key in new[] { "isTwitterFollowUs", "isTwitterPost", "isYoutubeVideo" })
        {
            // Presets the three other reward flags to all held or all missing; the video flag is
            // always preset as held.
            PlayerPrefs.SetInt(key, othersHeld);
        }
        PlayerPrefs.SetInt("isWatchVideo", 1);
        OpenFreeCoinsFromShop();
        Assert.Equal(othersHeld == 1, Done("FollowOnTwitter") && Done("ShareOnTwitter") && Done("SubscribeYouTube"));
        Assert.True(Done("WatchVideo"));
        // Opening the window clears a held video flag when the other rewards are missing, and
        // keeps it when they are all held.
        Assert.Equal(videoHeldAfter, PlayerPrefs.GetInt("isWatchVideo"));
        // Opening the window is no Twitter action: no unlock, no banner.
        Assert.Equal(0, ModeStatus(4));
        Assert.Null(EngineHost.Find("UnlockBanner"));
    }

    [Theory]
    [InlineData("FreeCoins", "OnFollowOnTwitterPressed")]
    [InlineData("FreeCoins", "OnShareOnTwitterPressed")]
    [InlineData("FreeCoins", "OnSubscribeYouTubePressed")]
    [InlineData("FreeCoins", "OnWatchVideoPressed")]
    [InlineData("UnLockPopup", "OnFollowOnTwitterPressed")]
    [InlineData("UnLockPopup", "OnShareOnTwitterPressed")]
    [InlineData("UnLockPopup", "OnWatchVideoPressed")]
    [InlineData("UnLockPopup", "OnFacebookSignInButtonPressed")]
    public void SocialButtonsOfflineShowTheNote(string window, string method)
    {
        TestGame.Boot();
        if (window == "FreeCoins")
            OpenFreeCoinsFromShop();
        else
            OpenSurvivalUnlockPopup();
        // The resume checks that no reward is paid when the game comes back after the offline
        // press.
        TestGame.Do("offline", "click " + window + " " + method, "wait 1", "resume");
        Assert.Equal("p_CommonPopup", TopWindow());
        // Every offline social action shows the "Note" popup without opening a URL, tweeting,
        // playing an ad, logging in or paying coins.
        Assert.Equal("Note", PopupText("Text_CPTitle"));
        Assert.Empty(EngineHost.OpenedUrls);
        Assert.Empty(TwitterCombo.Tweets);
        Assert.Equal(0, Vungle.AdsPlayed);
        Assert.False(FB.IsLoggedIn);
        Assert.Equal(0, GameController.Coins);
    }

    [Fact]
    public void SettingsFacebookFirstOpensTheFriendsPopupThenLogsOut()
    {
        TestGame.Boot();
        OpenSettings();
        // Not logged in, so the label offers sign-in.
        Assert.Equal("Sign In", FacebookLabel());
        FB.TestHoldLogin = true;
        // Before the first Facebook login the settings button opens the friends popup instead of
        // logging in; the held login shows that no loading bar appears yet.
        TestGame.Do("click Settings OnFacebookSignInButtonPressed", "wait 1");
        Assert.Equal("playWithFriends", TopWindow());
        Assert.Null(EngineHost.Find("LoadingBar"));

        TestGame.Do("click playWithFriends OnFacebookSignInButtonPressed", "wait 1");
        // The loading bar stays up while the login is held and is removed once it is answered.
        Assert.NotNull(EngineHost.Find("LoadingBar"));
        FB.TestAnswerLogin(true);
        TestGame.Do("wait 1");
        Assert.Null(EngineHost.Find("LoadingBar"));
        // A successful first login records FBFirstLogin, and the settings label switches to "Sign
        // Out".
        Assert.Equal(1, PlayerPrefs.GetInt("FBFirstLogin"));
        Assert.Equal("Sign Out", FacebookLabel());

        // Once logged in, the same settings button logs out directly without opening a window.
        TestGame.Do("click playWithFriends OnCloseBtnPressed", "wait 1", "click Settings OnFacebookSignInButtonPressed", "wait 1");
        Assert.False(FB.IsLoggedIn);
        Assert.Equal("Sign In", FacebookLabel());
        Assert.Equal("Settings", TopWindow());
    }

    [Theory]
    [InlineData(true, "Sign Out")]
    [InlineData(false, "Sign In")]
    public void SettingsFacebookLogsInWithTheLoadingBarUntilTheAnswer(bool answer, string label)
    {
        TestGame.Boot();
        // With FBFirstLogin already set, the settings button logs in directly instead of opening
        // the friends popup.
        PlayerPrefs.SetInt("FBFirstLogin", 1);
        OpenSettings();
        FB.TestHoldLogin = true;
        TestGame.Do("click Settings OnFacebookSignInButtonPressed", "wait 1");
        Assert.NotNull(EngineHost.Find("LoadingBar"));
        Assert.Equal("Settings", TopWindow());

        FB.TestAnswerLogin(answer);
        TestGame.Do("wait 1");
        Assert.Null(EngineHost.Find("LoadingBar"));
        // An accepted login ends logged in with "Sign Out", and a refused one ends logged out with
        // "Sign In"; either way the loading bar is gone.
        Assert.Equal(answer, FacebookHelper.instance.isUserLoggedIn());
        Assert.Equal(label, FacebookLabel());
    }

    [Theory]
    [InlineData("Settings")]
    [InlineData("playWithFriends")]
    public void FacebookSignInOfflineShowsTheNote(string window)
    {
        TestGame.Boot();
        OpenSettings();
        if (window == "playWithFriends")
            TestGame.Do("click Settings OnFacebookSignInButtonPressed", "wait 1");
        // Both entry points check connectivity before starting a login, so the offline message
        // shows and no loading bar is created.
        TestGame.Do("offline", "click " + window + " OnFacebookSignInButtonPressed", "wait 1");
        Assert.Equal("p_CommonPopup", TopWindow());
        Assert.Equal("No internet connection. Please connect to the internet and try again.", PopupText("Text_CPmsg"));
        Assert.False(FB.IsLoggedIn);
        Assert.Null(EngineHost.Find("LoadingBar"));
    }

    static void PlayGuillotineToGameOver()
    {
        // Enters Guillotine mode, dismisses its help, then holds a touch on the finger area for 8
        // seconds and releases. The run must end on the game-over window.
        TestGame.Do("click MainMenu OnClassicModeButtonPressed", "wait 1", "click SelectMode-Classic OnGuillitionModeSelected", "wait 2",
            "click Help_Guillition OnHelpInstructionsPressed", "wait 1", "down img-fingerputarea", "wait 8", "up", "wait 1");
        Assert.Equal("gameOver_Ios", TopWindow());
    }

    [Theory]
    [InlineData(true, true, 1)]
    [InlineData(false, true, 1)]
    [InlineData(false, false, 0)]
    public void GameOverSharesTheScoreOnFacebook(bool loggedIn, bool acceptLogin, int posts)
    {
        TestGame.Boot();
        if (loggedIn)
            FacebookHelper.instance.Login(null);
        PlayGuillotineToGameOver();
        // When logged out, the login is held so the test can check that nothing is posted before
        // the answer.
        FB.TestHoldLogin = !loggedIn;
        TestGame.Do("click gameOver_Ios OnShareButtonPressed");
        if (!loggedIn)
        {
            Assert.Empty(FB.Posts);
            FB.TestAnswerLogin(acceptLogin);
        }
        // An accepted login posts once after the answer, and a refused one posts nothing.
        Assert.Equal(posts, FB.Posts.Count);
        if (posts == 0)
            return;
        FeedPost post = FB.Posts[0];
        Assert.Equal("Can you beat my score?", post.title);
        Assert.EndsWith("/fbpost/Guillotine_Mode.png", post.picture);
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", post.link);
        // The description embeds the score of the run just played, read from the game-play
        // singleton.
        Assert.StartsWith("I just scored " + GamePlay_Guillition.instance.score + " points in Guillotine Mode of ", post.description);
    }

    [Fact]
    public void GameOverShareOfflineShowsTheNote()
    {
        TestGame.Boot();
        PlayGuillotineToGameOver();
        TestGame.Do("offline", "click gameOver_Ios OnShareButtonPressed", "wait 1");
        Assert.Equal("p_CommonPopup", TopWindow());
        Assert.False(FB.IsLoggedIn);
        Assert.Empty(FB.Posts);
    }

    [Fact]
    public void UnlockPopupTwitterFollowAndShareUnlockTheMode()
    {
        TestGame.Boot();
        OpenSurvivalUnlockPopup();
        // The follow reward here also pays 10000 on resume and disables the popup's follow button,
        // but it does not unlock the mode by itself.
        TestGame.Do("click UnLockPopup OnFollowOnTwitterPressed", "wait 1", "resume");
        Assert.Equal(10000, GameController.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("isTwitterFollowUs"));
        Assert.False(EngineHost.Find("UnLockPopup").GetComponent<UnLockPopup>().FollowOnTwitter.GetComponent<Button>().enabled);
        Assert.Equal(0, ModeStatus(4));

        // Sharing after following gives 25000 in total, saves it and unlocks mode 4.
        TestGame.Do("click UnLockPopup OnShareOnTwitterPressed", "wait 1");
        Assert.Single(TwitterCombo.Tweets);
        Assert.Equal(25000, GameController.Coins);
        Assert.Equal("25000", GameDataManager.instance.GetGameDataField("Coin"));
        Assert.Equal(1, ModeStatus(4));
        // The unlock closes the unlock popup, leaving only the congratulations popup as a window.
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [p_CommonPopup] coins: 25000", TestGame.State());
        Assert.Equal("Congratulations!", PopupText("Text_CPTitle"));
    }

    [Theory]
    [InlineData(15.0, 1)]
    [InlineData(14.0, 0)]
    public void UnlockPopupWatchedVideoUnlocksTheMode(double watched, int status)
    {
        TestGame.Boot();
        OpenSurvivalUnlockPopup();
        Vungle.TestWatchTime = watched;
        TestGame.Do("click UnLockPopup OnWatchVideoPressed", "wait 1");
        Assert.Equal(1, Vungle.AdsPlayed);
        Assert.Equal(status, ModeStatus(4));
        // A full view unlocks the mode and shows a popup; a short one leaves the unlock popup on
        // top.
        Assert.Equal(status == 1 ? "p_CommonPopup" : "UnLockPopup", TopWindow());
    }

    [Fact]
    public void ClosedUnlockPopupNoLongerCountsVideos()
    {
        TestGame.Boot();
        OpenSurvivalUnlockPopup();
        // Closing the unlock popup and going back returns to the main menu, so the shop can be
        // opened from there.
        TestGame.Do("click UnLockPopup OnCloseBtnPressed", "wait 1", "back", "wait 1");
        OpenFreeCoinsFromShop();
        TestGame.Do("click FreeCoins OnWatchVideoPressed", "wait 1");
        // The video still pays its free-coins reward but no longer unlocks mode 4, and no popup
        // covers the free-coins window.
        Assert.Equal(5000, GameController.Coins);
        Assert.Equal(0, ModeStatus(4));
        Assert.Equal("FreeCoins", TopWindow());
    }

    [Fact]
    public void UnlockPopupFacebookLogsInWithTheLoadingBarAndOut()
    {
        TestGame.Boot();
        OpenSurvivalUnlockPopup();
        FB.TestHoldLogin = true;
        TestGame.Do("click UnLockPopup OnFacebookSignInButtonPressed", "wait 1");
        Assert.NotNull(EngineHost.Find("LoadingBar"));
        FB.TestAnswerLogin(true);
        TestGame.Do("wait 1");
        Assert.Null(EngineHost.Find("LoadingBar"));
        Assert.True(FB.IsLoggedIn);
        // Logging in from the unlock popup does not unlock the mode and keeps the popup on top; a
        // second press logs out.
        Assert.Equal(0, ModeStatus(4));
        Assert.Equal("UnLockPopup", TopWindow());

        TestGame.Do("click UnLockPopup OnFacebookSignInButtonPressed", "wait 1");
        Assert.False(FB.IsLoggedIn);
    }
}
