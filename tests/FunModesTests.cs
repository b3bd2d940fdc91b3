using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// BeaKiller and the fun mode Wreckless played with the start's commands: touches on the character, drags under or away from the blades.
public class FunModesTests
{
    static object Private(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    // Unlocks the mode in the saved level data (Wreckless is read by the menu at boot, so the game restarts), signs in,
    // runs the extra commands and starts the mode from the menu; its help window opens.
    static MonoBehaviour Start(string mode, params string[] before)
    {
        string folder = TestGame.Boot();
        GameDataManager.instance.setlevelDataField(mode == "Wreckless" ? 3 : 7, 1);
        TestGame.Boot(folder);
        GameController.Coins = 20000;
        GameController.instance.UpdateGameCurrencyFromConstans();
        TestGame.Do("click MainMenu OnGoogleSignInButtonPressed", "wait 1");
        TestGame.Do(before);
        if (mode == "Wreckless")
        {
            TestGame.Do("click MainMenu OnFunModeButtonPressed", "wait 1");
            return GamePlay_WrecklessMode.instance;
        }
        TestGame.Do("click MainMenu OnPlayWithFingooButtonPressed", "wait 1", "click SelectMode-PlayWithFingoo OnBeAKillerModeSelected", "wait 1");
        return GamePlay_BeaKiller.instance;
    }

    // Starts the mode, closes its help and touches the character (the countdown begins).
    static MonoBehaviour Play(string mode, params string[] before)
    {
        MonoBehaviour game = Start(mode, before);
        TestGame.Do("click Help_" + mode + " OnHelpInstructionsPressed", "wait 1", "down 00_character");
        return game;
    }

    // Runs frames until a blade starts to fall, then drags the character: BeaKiller under it (good) or under a resting one;
    // Wreckless away from it (good) or under it. Waits for the fall to end and returns the fall time the mode chose.
    static float Fall(MonoBehaviour mode, bool good)
    {
        Transform area = mode.transform.Find("GamePlayArea");
        Transform[] blades = mode is GamePlay_WrecklessMode
            ? new[] { area.Find("BladeFall") }
            : new[] { area.Find("img-Blade1"), area.Find("img-Blade2"), area.Find("img-Blade3") };
        float[] last = blades.Select(b => b.position.y).ToArray();
        for (int frame = 0; frame < 900; frame++)
        {
            EngineHost.Frame();
            Transform falling = blades.FirstOrDefault(b => b.position.y < last[Array.IndexOf(blades, b)] - 0.01f);
            if (falling != null)
            {
                ScoreBefore = (int)Private(mode, "score");
                float x = mode is GamePlay_WrecklessMode ? Mathf.Clamp(falling.Find("img-Blade").position.x, -2.3f, 2.3f) : falling.position.x;
                if (mode is GamePlay_WrecklessMode && good)
                {
                    x = x > 0 ? -2.2f : 2.2f;
                }
                else if (!good && mode is GamePlay_BeaKiller)
                {
                    x = blades.First(b => b != falling).position.x;
                }
                TestGame.Do("drag " + x.ToString(CultureInfo.InvariantCulture) + " -3", "wait 0.7");
                return (float)Private(mode, "bladeSpeed");
            }
            last = blades.Select(b => b.position.y).ToArray();
        }
        throw new Exception("no blade fell");
    }

    static int ScoreBefore;

    // Runs frames until the condition holds (at most the given seconds).
    static void WaitFor(Func<bool> condition, float seconds)
    {
        for (int frame = 0; frame < seconds * 30 && !condition(); frame++)
        {
            EngineHost.Frame();
        }
    }

    // Drags the character onto a pickup still shown (if the fall's drag did not already take it); returns the coins this
    // fall's pickup pays (one shows on even counts; a heart pays none).
    static int Pickup(MonoBehaviour mode)
    {
        GameObject reward = mode.transform.Find("GamePlayArea/img-Reward").gameObject;
        if (reward.activeSelf)
        {
            TestGame.Do("drag " + reward.transform.position.x + " -3", "wait 0.3");
        }
        Assert.False(reward.activeSelf);
        int type = (int)Private(mode, "coinsType");
        return (int)Private(mode, "successCount") % 2 == 1 || type == 4 ? 0 : new[] { 0, 500, 2000, 5000 }[type];
    }

    static string Windows()
    {
        return TestGame.State().Split(" coins")[0];
    }

    static string SpriteName(MonoBehaviour mode)
    {
        return ((SpriteRenderer)Private(mode, "spriteRendererCharacter")).sprite.name;
    }

    static string LastBoard()
    {
        GPGScore last = PlayGameServices.SubmittedScores.Last();
        return last.leaderboardId + " " + last.value;
    }

    [Fact]
    public void BeaKillerCutsScoreAndPayUntilABladeMisses()
    {
        GamePlay_BeaKiller mode = (GamePlay_BeaKiller)Play("BeaKiller");
        Transform mountain = ((GameObject)Private(mode, "mountain6")).transform;
        int score = 0;
        int coins = 20000;
        for (int cut = 0; cut < 4; cut++)
        {
            score += (int)(35f / Fall(mode, true));
            Assert.Equal("damagecharacter-0-" + cut, SpriteName(mode));
            coins += Pickup(mode);
            Assert.Equal(coins, GameController.Coins);
        }
        Assert.True(coins > 20000);
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_BeaKiller] windows: [] coins: " + coins, TestGame.State());
        Assert.Equal(coins.ToString(), GameDataManager.instance.GetGameDataField("Coin"));
        Assert.NotEqual(0f, mountain.localPosition.y);

        // A fifth cut keeps the last damage sprite; then a blade that misses ends the game.
        score += (int)(35f / Fall(mode, true));
        Assert.Equal("damagecharacter-0-3", SpriteName(mode));
        Fall(mode, false);
        TestGame.Do("wait 1");
        Assert.Equal(score, mode.score);
        Assert.Equal(score, PlayerPrefs.GetInt("BeaKillerBestScore"));
        Assert.Equal(score.ToString(), GameDataManager.instance.getlevelDataField(7, "bestScore"));
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_BeaKiller] windows: [gameOver_Ios]", Windows());
        Assert.Equal("LEADERBOARD_ID_PLACEHOLDER_7 " + score, LastBoard());
        Assert.Empty(EngineHost.Exceptions);
    }

    // With a health pack (+1): a blade hit costs 2, a heart on the 12th fall heals 2, every fall survived scores
    // (int)(100 / speed), Get Ready shows on every 3rd and a streak message on the 5th hit-free dodge, pickups pay,
    // and 2500 points unlock Survival with the banner.
    [Fact]
    public void WrecklessRoundScoresHealsPaysAndUnlocksSurvival()
    {
        GamePlay_WrecklessMode mode = (GamePlay_WrecklessMode)Play("Wreckless", "click MainMenu OnShopButtonPressed", "wait 1",
            "click Shop OnHealthSelected 1", "wait 1", "back", "wait 1", "back", "wait 1");
        SpriteRenderer message = ((GameObject)Private(mode, "countDown")).GetComponent<SpriteRenderer>();
        int coins = 18000;
        int score = (int)(100f / Fall(mode, false));
        Assert.Equal(1, (int)Private(mode, "characterHealth"));
        Assert.Equal(70f, mode.reduceHealth.dimensions.y);
        Assert.Equal("damagecharacter-1-1", SpriteName(mode));
        Assert.Equal(0, PlayerPrefs.GetInt("current_health"));
        bool unlocked = false;
        for (int fall = 2; score < 2500 || fall <= 12; fall++)
        {
            float speed = Fall(mode, true);
            Assert.Equal(score, ScoreBefore);
            score += (int)(100f / speed);
            TestGame.Do("wait 0.2");
            coins += Pickup(mode);
            Assert.Equal(coins, GameController.Coins);
            if (fall == 12)
            {
                Assert.Equal(3, (int)Private(mode, "characterHealth"));
                Assert.Equal(140f, mode.reduceHealth.dimensions.y);
                Assert.Equal("damagecharacter-1-0", SpriteName(mode));
            }
            WaitFor(() => mode.score == score, 1.5f);
            if (fall == 3 || fall == 5)
            {
                Assert.Equal(fall == 3 ? "SpriteCountGetReady" : "successmsg-", message.sprite.name.TrimEnd('1', '2', '3'));
            }
            // The unlock comes at the end of the count that reaches 2500, with the banner.
            if (!unlocked && GameDataManager.instance.getlevelDataField(4, "status") == "1")
            {
                unlocked = true;
                Assert.True(score >= 2500 && ScoreBefore < 2500);
                Assert.Equal(LocaleManager.instance.GetLocaleString("Text_UnlockModeBanner").Replace("###", LocaleManager.instance.GetLocaleString("Text_btnSurvivalMode")),
                    EngineHost.Find("UnlockBanner").transform.Find("PopUpUnlockBanner/Text_UnlockBanner").GetComponent<UnityEngine.UI.Text>().text);
            }
        }
        Assert.True(unlocked);
        Assert.Equal("1", GameDataManager.instance.getlevelDataField(4, "status"));
        Assert.Equal(score, PlayerPrefs.GetInt("WrecklessBestScore"));
        Assert.Equal(score.ToString(), GameDataManager.instance.getlevelDataField(3, "bestScore"));
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_WrecklessMode] windows: [] coins: " + coins, TestGame.State());
        WaitFor(() => EngineHost.Find("UnlockBanner") == null, 3);
        Assert.Null(EngineHost.Find("UnlockBanner"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // Under a comma-decimal locale the first fall keeps the first tier's range; with the super star flag the next falls
    // take the tier's super star range.
    [Theory]
    [InlineData("BeaKiller", 0.45f, 0.55f, 0.6f, 0.8f)]
    [InlineData("Wreckless", 0.55f, 0.65f, 0.5f, 0.6f)]
    public void FallTimesKeepTheirRangeUnderACommaLocaleAndInSuperStarMode(string name, float min, float max, float superMin, float superMax)
    {
        MonoBehaviour mode = Play(name);
        TestGame.InCommaLocale(() =>
        {
            Assert.InRange(Fall(mode, true), min, max);
            mode.GetType().GetField("isSuperStarMode").SetValue(mode, true);
            Assert.InRange(Fall(mode, true), superMin, superMax);
            Assert.InRange(Fall(mode, true), superMin, superMax);
        });
    }

    // A Silver helmet (2) takes the first two hits, breaks and its bar goes; the next hit costs the character's 2 health: game over.
    [Fact]
    public void WrecklessHelmetTakesHitsBeforeHealth()
    {
        GamePlay_WrecklessMode mode = (GamePlay_WrecklessMode)Play("Wreckless", "click MainMenu OnShopButtonPressed", "wait 1",
            "click Shop OnWeaponSelected 2", "wait 1", "back", "wait 1", "back", "wait 1");
        tk2dSprite helmet = EngineHost.Find("SilverHelmet").GetComponent<tk2dSprite>();
        tk2dSlicedSprite bar = EngineHost.Find("HelmetProgressBar").transform.Find("00_HelmetProgress").GetComponent<tk2dSlicedSprite>();
        Fall(mode, false);
        Assert.Equal(1, (int)Private(mode, "helmetHealth"));
        Assert.Equal(helmet.GetSpriteIdByName("Silver_1"), helmet.spriteId);
        Assert.Equal(62.5f, bar.dimensions.y);
        Assert.Equal(0, PlayerPrefs.GetInt("current_helmet"));
        Fall(mode, false);
        TestGame.Do("wait 1.5");
        Assert.False(helmet.gameObject.activeSelf || bar.transform.parent.gameObject.activeSelf);
        Assert.Equal(2, (int)Private(mode, "characterHealth"));
        int score = mode.score;
        Fall(mode, false);
        TestGame.Do("wait 1");
        Assert.Equal(0, (int)Private(mode, "characterHealth"));
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_WrecklessMode] windows: [gameOver_Ios] coins: 16000", TestGame.State());
        Assert.Equal("LEADERBOARD_ID_PLACEHOLDER_3 " + score, LastBoard());
        Assert.Empty(EngineHost.Exceptions);
    }

    // Help_Wreckless swings its finger and holds the play (a touch on the character does nothing) until it is closed;
    // Help_BeaKiller holds it too.
    [Fact]
    public void HelpWindowsHoldThePlayUntilClosed()
    {
        MonoBehaviour mode = Start("Wreckless");
        Transform finger = EngineHost.Find("Help_Wreckless").GetComponent<Help_Wreckless>().finger.transform;
        TestGame.Do("wait 0.5", "tap 00_character");
        Assert.NotEqual(0f, finger.localEulerAngles.z);
        Assert.True(GameController.instance.isGamePaused);
        Assert.Equal(0, (int)Private(mode, "countCountDown"));
        TestGame.Do("click Help_Wreckless OnHelpInstructionsPressed", "wait 1");
        Assert.False(GameController.instance.isGamePaused);
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_WrecklessMode] windows: [] coins: 20000", TestGame.State());
        TestGame.Do("tap 00_character");
        Assert.Equal(1, (int)Private(mode, "countCountDown"));

        Start("BeaKiller");
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_BeaKiller] windows: [Help_BeaKiller] coins: 20000", TestGame.State());
        Assert.True(GameController.instance.isGamePaused);
        TestGame.Do("click Help_BeaKiller OnHelpInstructionsPressed", "wait 1");
        Assert.False(GameController.instance.isGamePaused);
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_BeaKiller] windows: [] coins: 20000", TestGame.State());
    }

    // Pause and resume, game over then Try again, game over then Menu, and the pause window's Menu, for both modes.
    // The second round scores less, so the first round's best stays.
    [Theory]
    [InlineData("Wreckless")]
    [InlineData("BeaKiller")]
    public void PauseTryAgainAndMenu(string name)
    {
        MonoBehaviour mode = Play(name);
        string screen = "Prefabs/Screens/GamePlay_" + (name == "Wreckless" ? "WrecklessMode" : name);
        string key = name + "BestScore";
        TestGame.Do("up", "tap btn_pause", "wait 2");
        Assert.Equal("screens: [" + screen + "] windows: [Pause] coins: 20000", TestGame.State());
        Assert.Equal(0f, Time.timeScale);
        TestGame.Do("click Pause OnResumeClick", "wait 1", "down 00_character");
        Assert.Equal(1f, Time.timeScale);
        Fall(mode, true);
        Fall(mode, false);
        TestGame.Do("wait 1");
        int best = PlayerPrefs.GetInt(key);
        Assert.True(best > 0);
        Assert.Equal("screens: [" + screen + "] windows: [gameOver_Ios]", Windows());

        TestGame.Do("click gameOver_Ios OnTryAgainButtonPressed", "wait 1");
        Assert.Equal(0, (int)Private(mode, "score"));
        TestGame.Do("down 00_character");
        Fall(mode, false);
        TestGame.Do("wait 1");
        Assert.Equal("screens: [" + screen + "] windows: [gameOver_Ios]", Windows());
        Assert.Equal(best, PlayerPrefs.GetInt(key));

        TestGame.Do("click gameOver_Ios OnMenuButtonPressed", "wait 1");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: []", Windows());
        Assert.Null(EngineHost.Find(screen.Substring(16)));
        mode = Play(name);
        TestGame.Do("up", "tap btn_pause", "wait 2", "click Pause OnCloseClick", "wait 1");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [] coins: 20000", TestGame.State());
        Assert.Empty(EngineHost.Exceptions);
    }
}
