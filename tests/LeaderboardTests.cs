/*
 * Drives the booted game through scripted clicks, holds and waits, then checks sign-in state,
 * submitted scores, leaderboard rows, unlocked achievements, ad counters and the window stack that
 * TestGame.State reports. Boards are seeded by appending GPGScore entries to
 * PlayGameServices.SubmittedScores before anything fetches them. A scored Guillotine round comes
 * from StartGuillotine, then DodgeUntil, then LiftEarly, in that order, since each step expects
 * the screen the one before leaves. The path helpers resolve "root/child/path" strings against
 * objects EngineHost finds by name, so each path assumes its root object exists.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Google sign-in, the game-over window (score submit, leaderboard panel, interstitial, banner), the leaderboard popup,
// achievements and the multiplayer buttons.
public class LeaderboardTests
{
    static T Find<T>(string path) where T : Component
    {
        // Splits only at the first slash, so "main_leaderboard/Data_container/today_container"
        // gives the root name and "Data_container/today_container", which Transform.Find walks as
        // a nested path. A missing root or child throws instead of returning null.
        string[] parts = path.Split(new char[] { '/' }, 2);
        GameObject root = EngineHost.Find(parts[0]);
        return (parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject).GetComponent<T>();
    }

    static bool Active(string path)
    {
        // Reads activeSelf rather than activeInHierarchy, so a child reports its own flag even
        // while a parent container is hidden.
        return Find<Transform>(path).gameObject.activeSelf;
    }

    static string Locale(string key)
    {
        // Expected label text comes from the same locale table the game reads, so the checks hold
        // whichever language strings are loaded.
        return LocaleManager.instance.GetLocaleString(key);
    }

    // Another player's score on board levelNo, submitted daysAgo days ago.
    static void OtherScore(int levelNo, string name, long value, int daysAgo = 0)
    {
        GPGScore score = new GPGScore();
        // The board id comes from the game's own mapping for levelNo, so the seeded score sits on
        // the board the game later fetches; level 1 is the one the Guillotine round is checked
        // against.
        score.leaderboardId = GameDataManager.GetLeaderboard_MarketPlaceId(levelNo);
        score.playerId = name;
        // The same name fills playerId and displayName, and the row checks compare against these
        // names.
        score.displayName = name;
        score.value = value;
        // Backdating moves a score out of today and weekly but keeps it in overall: the 10-day-old
        // 99999 later heads only the overall list.
        score.date = DateTime.Now.AddDays(-daysAgo);
        PlayGameServices.SubmittedScores.Add(score);
    }

    static void StartGuillotine()
    {
        // Main menu, Classic picker, Guillotine, then dismisses its help instructions; each wait
        // lets the window transition finish before the next click lands.
        TestGame.Do("click MainMenu OnClassicModeButtonPressed", "wait 1", "click SelectMode-Classic OnGuillitionModeSelected", "wait 1.5",
            "click Help_Guillition OnHelpInstructionsPressed", "wait 1");
    }

    // Holds the finger through the countdown and lifts it on "go" (touchStarted cleared), before the blade lands, until
    // done() holds; a hold the round ignores is retried.
    static void Dodge(MonoBehaviour mode, Func<bool> done)
    {
        // touchStarted is private and read through reflection; GetField returns null if the type
        // has no such field, and GetValue then throws.
        FieldInfo started = mode.GetType().GetField("touchStarted", BindingFlags.NonPublic | BindingFlags.Instance);
        // At most 40 holds, stopping early once done() is true; if 40 tries never reach it, the
        // final Assert fails the test.
        for (int tries = 0; tries < 40 && !done(); tries++)
        {
            TestGame.Do("down img-fingerputarea", "wait 0.1");
            // Polls every 0.03 s, up to 200 polls (about 6 s of waiting), while touchStarted is
            // still true, so the lift follows right after it turns false.
            for (int i = 0; i < 200 && (bool)started.GetValue(mode); i++)
                TestGame.Do("wait 0.03");
            // The 3 s wait gives the round time to settle before the next hold or the caller's
            // next step.
            TestGame.Do("up", "wait 3");
        }
        Assert.True(done());
    }

    static void DodgeUntil(int score)
    {
        // The threshold is checked against the live Guillotine score before each hold.
        Dodge(GamePlay_Guillition.instance, () => GamePlay_Guillition.instance.score >= score);
    }

    // Lifting during the countdown ends the round; a hold the round ignores is retried.
    static void LiftEarly()
    {
        // Up to 5 tries while no gameOver instance exists; each holds for 1 s and lifts, which
        // ends the round.
        for (int tries = 0; tries < 5 && gameOver.instance == null; tries++)
            TestGame.Do("down img-fingerputarea", "wait 1", "up", "wait 2");
        // The game-over window must be the only window and the coin count must be 0.
        Assert.EndsWith("windows: [gameOver_Ios] coins: 0", TestGame.State());
    }

    static Transform Rows(string scope)
    {
        // scope is "today", "weekly" or "overall"; the rows are the children of that scope's inner
        // container.
        return Find<Transform>("main_leaderboard/Data_container/" + scope + "_container/container");
    }

    [Fact]
    public void GoogleSignInFromMainMenuAndSettingsMovesEveryLabelAndSettingsSignsOut()
    {
        TestGame.Boot();
        // Signing in from the main menu also turns on Constants.ISGOOGLEAVAILABLE, which is
        // checked next.
        TestGame.Do("click MainMenu OnGoogleSignInButtonPressed", "wait 1");
        Assert.True(PlayGameServices.isSignedIn());
        Assert.True(Constants.ISGOOGLEAVAILABLE);
        TestGame.Do("click MainMenu OnSettingsButtonPressed", "wait 1");
        // The Text reference is kept and reread after each toggle, so the game must update this
        // same label in place.
        Text label = Find<Settings>("Settings").googlesigninText;
        Assert.Equal(Locale("Text_BtnLogOut"), label.text);

        // The same Settings button toggles: while signed in it signs out and stores
        // googleLoginDone as 0; the -1 default would mean the key was never written.
        TestGame.Do("click Settings OnGoogleSignInButtonPressed", "wait 1");
        Assert.False(PlayGameServices.isSignedIn());
        Assert.False(Constants.ISGOOGLEAVAILABLE);
        Assert.Equal(Locale("Text_BtnLogin"), label.text);
        Assert.Equal(0, PlayerPrefs.GetInt("googleLoginDone", -1));

        TestGame.Do("click Settings OnGoogleSignInButtonPressed", "wait 1");
        Assert.True(PlayGameServices.isSignedIn());
        Assert.Equal(Locale("Text_BtnLogOut"), label.text);
    }

    [Fact]
    public void SignInOfflineShowsTheNoteAndStaysSignedOut()
    {
        TestGame.Boot();
        TestGame.Do("click MainMenu OnSettingsButtonPressed", "wait 1", "offline", "click Settings OnGoogleSignInButtonPressed", "wait 1");
        Assert.False(PlayGameServices.isSignedIn());
        Assert.EndsWith("windows: [p_CommonPopup, Settings] coins: 0", TestGame.State());
        Assert.Equal(Locale("common_msg_1"), Find<Text>("p_CommonPopup/PopupBox/Text_CPmsg").text);
    }

    [Fact]
    public void GameOverSubmitsTheScoreAndThePanelListsTodayWeeklyOverallWithMedals()
    {
        TestGame.Boot();
        // Board 1 gets two ties at 900, three lower scores and one 99999 from 10 days ago; the
        // board 2 score must not show in any list.
        OtherScore(1, "Ann Lee", 900);
        OtherScore(1, "Bob", 900);
        OtherScore(1, "Cy", 50);
        OtherScore(1, "Dee", 10);
        OtherScore(1, "Eve", 5);
        OtherScore(1, "Old", 99999, 10);
        OtherScore(2, "Saw", 5);
        // Signing in before play is what makes the game-over window submit the score.
        TestGame.Do("click MainMenu OnGoogleSignInButtonPressed", "wait 1");
        StartGuillotine();
        DodgeUntil(1);
        // The score is read before LiftEarly ends the round.
        int score = GamePlay_Guillition.instance.score;
        LiftEarly();

        string board = GameDataManager.GetLeaderboard_MarketPlaceId(1);
        Assert.Contains(PlayGameServices.SubmittedScores, s => s.leaderboardId == board && s.playerId == PlayGameServices.LocalPlayerName && s.value == score);
        gameOver window = gameOver.instance;
        Assert.Equal(score.ToString(), window.txtScore.text);
        // On a fresh save this round is also the best score.
        Assert.Equal(score.ToString(), window.txtBestScore.text);
        Assert.Equal(score.ToString(), Find<Text>("main_leaderboard/Dafault_container/txt-score").text);

        Display_Leaderborad panel = Find<Display_Leaderborad>("main_leaderboard");
        Assert.True(Active("main_leaderboard/Data_container/today_container"));
        Assert.False(Active("main_leaderboard/Data_container/overall_container"));
        Assert.False(Active("main_leaderboard/leaderboard/Load"));
        Transform today = Rows("today");
        // The display name "Ann Lee" is listed as "Ann", so only its first word is shown; the two
        // 900s keep the order they were seeded in.
        Assert.Equal(new[] { "Ann", "Bob", "Cy", "Dee", "Eve" }, Enumerable.Range(0, today.childCount).Select(i => today.GetChild(i).Find("name_txt").GetComponent<Text>().text));
        Assert.Equal(new[] { "900", "900", "50", "10", "5" }, Enumerable.Range(0, today.childCount).Select(i => today.GetChild(i).Find("score").GetComponent<Text>().text));
        // Tied scores share a medal: both 900s get Madel1, 50 gets Madel2, 10 gets Madel3, and the
        // fifth row's trophy is hidden.
        Assert.Equal(new[] { panel.Madel1, panel.Madel1, panel.Madel2, panel.Madel3 }, Enumerable.Range(0, 4).Select(i => today.GetChild(i).Find("troffy").GetComponent<Image>().sprite));
        Assert.False(today.GetChild(4).Find("troffy").gameObject.activeSelf);
        Assert.Equal(5, Rows("weekly").childCount);
        Transform overall = Rows("overall");
        // Overall ignores the date, so the backdated 99999 comes first and the list has six rows
        // against five for today and weekly.
        Assert.Equal(new[] { "Old", "Ann", "Bob", "Cy", "Dee", "Eve" }, Enumerable.Range(0, overall.childCount).Select(i => overall.GetChild(i).Find("name_txt").GetComponent<Text>().text));
        // Four or more digits get a thousands separator: 99999 shows as "99,999".
        Assert.Equal("99,999", overall.GetChild(0).Find("score").GetComponent<Text>().text);

        // Only one scope container is active at a time; the selected tab gets TabSelectedImage and
        // Today's tab falls back to its own deselected sprite.
        TestGame.Do("click main_leaderboard OnOverAllPressed", "wait 1");
        Assert.True(Active("main_leaderboard/Data_container/overall_container"));
        Assert.False(Active("main_leaderboard/Data_container/today_container"));
        Assert.Same(panel.TabSelectedImage, panel.Btn_OverAll.image.sprite);
        Assert.Same(panel.TabDeselectedImageToday, panel.Btn_Today.image.sprite);
        TestGame.Do("click main_leaderboard OnWeeklyPressed", "wait 1");
        Assert.True(Active("main_leaderboard/Data_container/weekly_container"));
        Assert.False(Active("main_leaderboard/Data_container/overall_container"));

        // Closed and opened again, the panel fetches anew and lists each row once.
        panel.gameObject.SetActive(false);
        panel.gameObject.SetActive(true);
        TestGame.Do("wait 1");
        // The counts match the first fetch, so the fresh fetch replaced the rows rather than
        // appending to them.
        Assert.Equal(5, Rows("today").childCount);
        Assert.Equal(6, Rows("overall").childCount);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GameOverSignedOutOffersSignInThroughThePanel(bool online)
    {
        TestGame.Boot();
        OtherScore(1, "Ann", 900);
        StartGuillotine();
        DodgeUntil(1);
        int score = GamePlay_Guillition.instance.score;
        LiftEarly();
        // Signed out, nothing is submitted under the local player's name.
        Assert.Empty(PlayGameServices.SubmittedScores.Where(s => s.playerId == PlayGameServices.LocalPlayerName));
        Assert.True(Active("main_leaderboard/Dafault_container/btn-googleSignIn"));
        // Signed out, the panel shows its sign-in button and keeps Data_container hidden.
        Assert.False(Active("main_leaderboard/Data_container"));
        Assert.Equal(Locale("txt_leaderboard_title_google"), Find<Text>("main_leaderboard/Dafault_container/lb_title").text);

        // "online" or "offline" before the press decides whether the panel's sign-in succeeds.
        TestGame.Do(online ? "online" : "offline", "click main_leaderboard OnLoginClick", "wait 2");
        Assert.Equal(online, PlayGameServices.isSignedIn());
        if (!online)
        {
            // A failed sign-in stacks the common popup above the game-over window, and the test
            // ends there.
            Assert.EndsWith("windows: [p_CommonPopup, gameOver_Ios] coins: 0", TestGame.State());
            return;
        }
        Assert.False(Active("main_leaderboard/Dafault_container"));
        Transform today = Rows("today");
        // After signing in, the panel fetches again and lists the local player under the seeded
        // 900.
        Assert.Equal(new[] { "Ann", PlayGameServices.LocalPlayerName }, Enumerable.Range(0, today.childCount).Select(i => today.GetChild(i).Find("name_txt").GetComponent<Text>().text));
        // "##,#" prints 12 as "12" and 1200 as "1,200", but prints 0 as an empty string, which
        // DodgeUntil(1) avoids.
        Assert.Equal(score.ToString("##,#"), today.GetChild(1).Find("score").GetComponent<Text>().text);
    }

    [Fact]
    public void MainMenuLeaderboardOpensThePopupThatSignsInAndListsTheBoardAndAchievementsShowAfterSignIn()
    {
        TestGame.Boot();
        OtherScore(1, "Ann", 1200);
        OtherScore(1, "Bob", 300);
        // Signed out, the popup opens on its login container with the tab buttons hidden.
        TestGame.Do("click MainMenu OnLedarboardButtonPressed", "wait 1.2");
        Assert.EndsWith("windows: [Leaderboard] coins: 0", TestGame.State());
        leaderboard popup = Find<leaderboard>("Leaderboard");
        Assert.True(Active("Leaderboard/leaderboardContainer/LoginContainer"));
        Assert.False(popup.Btn_Today.gameObject.activeSelf);

        TestGame.Do("click Leaderboard OnGoogleSignInButtonPressed", "wait 2");
        Assert.True(PlayGameServices.isSignedIn());
        Assert.False(Active("Leaderboard/leaderboardContainer/LoginContainer"));
        Assert.True(popup.Btn_Today.gameObject.activeSelf);
        Assert.True(Active("Leaderboard/leaderboardContainer/today_container"));
        Transform rows = Find<Transform>("Leaderboard/leaderboardContainer/today_container/container");
        // This popup's rows use "Text-Name" and "Text-Score" children, unlike the game-over
        // panel's "name_txt" and "score".
        Assert.Equal(new[] { "Ann", "Bob" }, Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i).Find("Text-Name").GetComponent<Text>().text));
        Assert.Equal("1,200", rows.GetChild(0).Find("Text-Score").GetComponent<Text>().text);
        TestGame.Do("click Leaderboard OnOverAllPressed", "wait 1");
        Assert.True(Active("Leaderboard/leaderboardContainer/overall_container"));
        TestGame.Do("click Leaderboard OnCloseBtnPressed", "wait 1");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [] coins: 0", TestGame.State());

        // The Settings button signs out and then back in; after closing Settings, the achievements
        // button opens the achievements view exactly once.
        TestGame.Do("click MainMenu OnSettingsButtonPressed", "wait 1", "click Settings OnGoogleSignInButtonPressed", "wait 1",
            "click Settings OnCloseBtnPressed", "wait 1", "click MainMenu OnAchivementButtonPressed", "wait 1.2");
        Assert.True(PlayGameServices.isSignedIn());
        Assert.Equal(new[] { "achievements" }, PlayGameServices.ShownViews);
    }

    [Fact]
    public void GuillotineAndSawDodgesAndTheSawUnlockRecordAchievements()
    {
        TestGame.Boot();
        TestGame.Do("click MainMenu OnGoogleSignInButtonPressed", "wait 1");
        StartGuillotine();
        // Reaching unlockSawModeScore sets Saw's status (level 2) to "1" during the round, before
        // game over, and the success count is already saved.
        DodgeUntil(GamePlayController.unlockSawModeScore);
        Assert.Equal("1", GameDataManager.instance.getlevelDataField(2, "status"));
        Assert.Equal(GamePlay_Guillition.instance.successCount, PlayerPrefs.GetInt("GuillotineSuccessCount"));
        LiftEarly();
        TestGame.Do("click gameOver_Ios OnMenuButtonPressed", "wait 2", "click MainMenu OnClassicModeButtonPressed", "wait 1",
            "click SelectMode-Classic OnSawModeSelected", "wait 1.5", "click Help_Saw OnHelpInstructionsPressed", "wait 1");
        // The Saw round is dodged until five successes.
        Dodge(GamePlay_Saw.instance, () => GamePlay_Saw.instance.successCount >= 5);
        // Assert.Equal on sequences checks order, so the unlocks must be reported in exactly this
        // order, the Saw one last.
        Assert.Equal(new[] { "ACHIEVEMENT_ID_PLACEHOLDER_3", "ACHIEVEMENT_ID_PLACEHOLDER_2", "ACHIEVEMENT_ID_PLACEHOLDER_1", "ACHIEVEMENT_ID_PLACEHOLDER", "YOUR_SAW_ACHIEVEMENT_ID" }, PlayGameServices.UnlockedAchievements);
    }

    [Theory]
    [InlineData(3, 0, 1)]
    [InlineData(4, 0, 0)]
    [InlineData(26, 0, 0)]
    [InlineData(30, 0, 1)]
    [InlineData(3, 1, 0)]
    public void GameOverInterstitialFollowsTheCountUnlessAdsAreRemoved(int gameOverCount, int removeAds, int shown)
    {
        TestGame.Boot();
        // The count is seeded one below the case value, so this round's game over brings it to
        // gameOverCount: for the case (3, 0, 1) the prefs hold 2, become 3, and one interstitial
        // shows.
        PlayerPrefs.SetInt("GameOverCount", gameOverCount - 1);
        // With RemoveAds at 1 no interstitial shows, even at a count of 3 that shows one
        // otherwise.
        GameController.RemoveAds = removeAds;
        StartGuillotine();
        LiftEarly();
        Assert.Equal(gameOverCount, PlayerPrefs.GetInt("GameOverCount", 0));
        Assert.Equal(shown, InterstitialAds.Shown);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void GameOverBannerShowsUnlessAdsAreRemovedAndGoesWithTheWindow(int removeAds)
    {
        TestGame.Boot();
        GameController.RemoveAds = removeAds;
        StartGuillotine();
        LiftEarly();
        GameObject banner = EngineHost.Find("BannerAd");
        // The banner object exists only while ads are on.
        Assert.Equal(removeAds == 0, banner != null);
        // With a banner the panel stays at local y 0; with ads removed it sits at -90.
        Assert.Equal(removeAds == 0 ? 0f : -90f, Find<Transform>("main_leaderboard").localPosition.y);
        if (banner != null)
            Assert.Equal("Popup-Canavs", banner.transform.parent.name);

        Assert.False(gameOver.instance.gamecenterBtn.activeSelf);
        // Pressing the video button leaves touch available; the game center button turns it off.
        TestGame.Do("click gameOver_Ios OnPlayVideoPressed");
        Assert.True(GameController.instance.isTouchAvailable);
        TestGame.Do("click gameOver_Ios OnGameCenterButtonPressed");
        Assert.False(GameController.instance.isTouchAvailable);

        TestGame.Do("wait 1", "click gameOver_Ios OnMenuButtonPressed", "wait 2");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [] coins: 0", TestGame.State());
        // Going back to the menu removes the banner along with the game-over window.
        Assert.Null(EngineHost.Find("BannerAd"));
    }

    [Fact]
    public void MultiplayerAndSendReachTheMultiplayerService()
    {
        TestGame.Boot();
        TestGame.Do("click MainMenu OnMultiplayerPressed", "click MainMenu OnSendPressed");
        // Each button press records one call string with its arguments, in press order.
        Assert.Equal(new[] { "autoMatch 1 1", "sendMessageToAll TestPlayer False" }, MultiplayerCommon.Calls);
    }
}
