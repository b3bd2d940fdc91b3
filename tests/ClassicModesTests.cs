/*
 * Plays the Guillotine and Saw classic modes end to end by feeding TestGame command strings
 * (clicks, finger down and up, waits, pause and back) through the engine's frame loop. It then
 * checks the screen and window summary from TestGame.State, the saved level data, PlayerPrefs and
 * the mode's own fields. Open and Play bring a mode up from the main menu, and Play also closes
 * the help window so that a round can start. HoldUntilGo and Dodge play one round by watching the
 * countdown sprite frame by frame, and the expected scores are derived from the fall time read
 * back after the lift.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Guillotine ("Guillition") and Saw played with the start's commands: hold the finger area through 3-2-1, lift after Go.
public class ClassicModesTests
{
    // Boots, opens the classic picker from the menu and picks the mode (Saw unlocked first in the saved level data).
    // The mode's help window is left open.
    static MonoBehaviour Open(string mode)
    {
        TestGame.Boot();
        if (mode == "Saw")
        {
            // Mode 2 is the one the tests read back as Saw through Level(2, ...), and the 1
            // matches the "1" status an unlocked mode shows later; it is written before the menu
            // click below.
            GameDataManager.instance.setlevelDataField(2, 1);
        }
        // The mode name completes the handler name and, in Play, the help window name: "Saw" gives
        // OnSawModeSelected and Help_Saw.
        TestGame.Do("click MainMenu OnClassicModeButtonPressed", "wait 1", "click SelectMode-Classic On" + mode + "ModeSelected", "wait 1.5");
        return mode == "Saw" ? (MonoBehaviour)GamePlay_Saw.instance : GamePlay_Guillition.instance;
    }

    static MonoBehaviour Play(string mode)
    {
        MonoBehaviour game = Open(mode);
        // Touches are ignored while help is open (see SawHelpAnimatesAndClosingItResumesTheGame),
        // so rounds can only be played after this click.
        TestGame.Do("click Help_" + mode + " OnHelpInstructionsPressed", "wait 1");
        return game;
    }

    static T Get<T>(MonoBehaviour game, string field)
    {
        // This reads public or private instance fields; a misspelt name makes GetField return
        // null, so the call throws NullReferenceException.
        return (T)game.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(game);
    }

    static void Set(MonoBehaviour game, string field, object value)
    {
        // GetField without binding flags finds only public fields, so this can set fields such as
        // score but not the private ones Get reads.
        game.GetType().GetField(field).SetValue(game, value);
    }

    // Puts the finger down and holds it through 3-2-1 until "Go" shows: the countdown sprite hides on the
    // Go sprite for the random wait, then comes back.
    static void HoldUntilGo(MonoBehaviour game)
    {
        GameObject countDown = Get<GameObject>(game, "countDown");
        // The first test sees index 0 half a second after the finger goes down and index 1 after
        // 0.6 more; index 3 is Go.
        Sprite go = Get<Sprite[]>(game, "sprites321Go")[3];
        TestGame.Do("down img-fingerputarea");
        bool waiting = false;
        // This waits at most 300 frames; if the countdown never comes back, the exception below
        // fails the test instead of letting the loop run on.
        for (int frame = 0; frame < 300; frame++)
        {
            EngineHost.Frame();
            if (!countDown.activeSelf && countDown.GetComponent<SpriteRenderer>().sprite == go)
            {
                waiting = true;
            }
            else if (waiting && countDown.activeSelf)
            {
                return;
            }
        }
        throw new Exception("no Go");
    }

    // Lifts the finger at Go and waits until the blade has landed and the score counted up; returns the fall time.
    // The next round can start after another "wait 2".
    static float Dodge(MonoBehaviour game)
    {
        HoldUntilGo(game);
        TestGame.Do("up");
        // This is read right after the lift; the tests turn it into the expected score as (int)(35
        // / speed).
        float speed = Get<float>(game, "bladeFallSpeed");
        TestGame.Do("wait 2.6");
        return speed;
    }

    static string Level(int mode, string field)
    {
        return GameDataManager.instance.getlevelDataField(mode, field);
    }

    [Fact]
    public void GuillotineHelpCountdownDodgeAndCut()
    {
        MonoBehaviour game = Open("Guillition");
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_Guillition] windows: [Help_Guillition] coins: 0", TestGame.State());
        // The game counts as paused while the help window is up.
        Assert.True(GameController.instance.isGamePaused);
        TestGame.Do("click Help_Guillition OnHelpInstructionsPressed", "wait 1", "down img-fingerputarea", "wait 0.5");
        Assert.True(Get<bool>(game, "touchStarted"));
        // The countdown is still running here, so the lift below comes before Go.
        Assert.Same(Get<Sprite[]>(game, "sprites321Go")[0], Get<GameObject>(game, "countDown").GetComponent<SpriteRenderer>().sprite);
        TestGame.Do("wait 0.6");
        Assert.Same(Get<Sprite[]>(game, "sprites321Go")[1], Get<GameObject>(game, "countDown").GetComponent<SpriteRenderer>().sprite);
        TestGame.Do("up", "wait 1");

        // Lifting during the countdown ended that round; try again and dodge.
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_Guillition] windows: [gameOver_Ios] coins: 0", TestGame.State());
        // Try again brings the help window back, so it must be closed before Dodge can play.
        TestGame.Do("click gameOver_Ios OnTryAgainButtonPressed", "wait 1.5", "click Help_Guillition OnHelpInstructionsPressed", "wait 1");
        float speed = Dodge(game);
        // The cast truncates: a fall time of 0.5 gives 70 points, and 0.3 gives 116.67 and so 116.
        int score = (int)(35f / speed);
        TestGame.Do("wait 2");
        GamePlay_Guillition g = GamePlay_Guillition.instance;
        Assert.Equal(score, g.score);
        Assert.Equal(score.ToString(), g.txtScore.text);
        // Precision 3 compares after rounding to three decimals; 3.2 is where the Guillotine blade
        // rests between rounds, and the Saw blade rests at 2.7.
        Assert.Equal(3.2f, g.imgBlade.transform.position.y, 3);
        Assert.True(g.countDown.activeSelf);
        Assert.Same(g.SpriteCountGetReady, g.countDown.GetComponent<SpriteRenderer>().sprite);
        // The best score is written twice, as an int in PlayerPrefs and as a string in mode 1's
        // level data.
        Assert.Equal(score, PlayerPrefs.GetInt("classicBestScore"));
        Assert.Equal(score.ToString(), Level(1, "bestScore"));

        // Keeping the finger down when the blade lands cuts it.
        TestGame.Do("down img-fingerputarea", "wait 9");
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_Guillition] windows: [gameOver_Ios] coins: 0", TestGame.State());
        Assert.True(g.blood.activeSelf);
        // A cut ends the game with missingChanse false and adds no points for that round.
        Assert.False(g.missingChanse);
        Assert.Equal(score, g.score);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GuillotineUnlocksSawAt1500AndWrecklessAt2000WithTheBanner()
    {
        MonoBehaviour game = Play("Guillition");
        // Each dodge adds at least 50 points, since fall times stay at or under 0.7 and 35 / 0.7
        // is 50, so 1450 always crosses 1500 and, below, 1950 crosses 2000.
        Set(game, "score", 1450);
        Dodge(game);
        Assert.Equal("1", Level(2, "status"));
        // Mode 3 stays locked at 1500; it opens at 2000 with the Fun Mode banner.
        Assert.Equal("0", Level(3, "status"));
        Assert.Equal("Saw Mode Unlocked!", EngineHost.Find("Text_UnlockBanner").GetComponent<Text>().text);
        TestGame.Do("wait 2");
        Assert.Null(EngineHost.Find("UnlockBanner"));

        Set(game, "score", 1950);
        Dodge(game);
        Assert.Equal("1", Level(3, "status"));
        Assert.Equal("Fun Mode Unlocked!", EngineHost.Find("Text_UnlockBanner").GetComponent<Text>().text);
        // Unlocking a mode does not switch the mode being played.
        Assert.Equal(GamePlayController.GameMode.GUILLITION_MODE, GamePlayController.CurrentGameMode);
    }

    [Fact]
    public void SawHelpDodgeCutAndUnlockAt2000()
    {
        MonoBehaviour game = Open("Saw");
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_Saw] windows: [Help_Saw] coins: 0", TestGame.State());
        TestGame.Do("click Help_Saw OnHelpInstructionsPressed", "wait 1");
        float speed = Dodge(game);
        int score = (int)(35f / speed);
        TestGame.Do("wait 2");
        GamePlay_Saw s = GamePlay_Saw.instance;
        Assert.Equal(score, s.score);
        Assert.Equal(2.7f, s.imgBlade.transform.position.y, 3);
        Assert.Same(s.SpriteCountGetReady, s.countDown.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(score, PlayerPrefs.GetInt("SawBestScore"));
        Assert.Equal(score.ToString(), Level(2, "bestScore"));
        // The Saw record goes only to SawBestScore and mode 2, and the mode 1 record stays "0".
        Assert.Equal("0", Level(1, "bestScore"));

        Set(game, "score", 1950);
        Dodge(game);
        Assert.Equal("1", Level(3, "status"));
        Assert.Equal("Fun Mode Unlocked!", EngineHost.Find("Text_UnlockBanner").GetComponent<Text>().text);
        Assert.Equal(s.score, PlayerPrefs.GetInt("SawBestScore"));

        // After the usual "wait 2", the finger is put down and held through the landing, so it is
        // cut as in the Guillotine test.
        TestGame.Do("wait 2", "down img-fingerputarea", "wait 9");
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_Saw] windows: [gameOver_Ios] coins: 0", TestGame.State());
        Assert.True(s.blood.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    // Lifting the finger, or the app going to the background, before Go ends the round.
    [Theory]
    [InlineData("Guillition", "up", true)]
    [InlineData("Guillition", "pause", false)]
    [InlineData("Saw", "up", true)]
    [InlineData("Saw", "pause", false)]
    public void GameOverShowsTheScoresAndMenuReturnsToTheMainMenu(string mode, string leave, bool missed)
    {
        MonoBehaviour game = Play(mode);
        // The stored best of 500 is above the 321 set below, so the window must show the saved
        // best and not the round's score.
        PlayerPrefs.SetInt(mode == "Saw" ? "SawBestScore" : "classicBestScore", 500);
        TestGame.Do("down img-fingerputarea", "wait 1");
        // The score is set after a second of holding, while the countdown runs, so the window has
        // a known score to show.
        Set(game, "score", 321);
        TestGame.Do(leave, "wait 1");
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_" + mode + "] windows: [gameOver_Ios] coins: 0", TestGame.State());
        Assert.Equal("321", gameOver.instance.txtScore.text);
        Assert.Equal("500", gameOver.instance.txtBestScore.text);
        // Only a lift shows FingerImg1 on the game-over window; the app pause leaves the other
        // finger picture.
        Assert.Equal(missed, gameOver.instance.FingerImg.GetComponent<Image>().sprite == gameOver.instance.FingerImg1);

        TestGame.Do("click gameOver_Ios OnMenuButtonPressed", "wait 1");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [] coins: 0", TestGame.State());
        Assert.NotNull(MainMenu.instance);
        Assert.Null(EngineHost.Find("GamePlay_" + mode));
    }

    // The app pause in the countdown schedules game over, and the lift ends the round first: one window opens.
    [Theory]
    [InlineData("Guillition")]
    [InlineData("Saw")]
    public void PauseThenLiftInTheCountdownOpensOneGameOver(string mode)
    {
        Play(mode);
        TestGame.Do("down img-fingerputarea", "wait 0.5", "pause", "resume", "up", "wait 1");
        // A single gameOver_Ios in the list shows that the lift did not open a second window on
        // top of the one the pause scheduled.
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_" + mode + "] windows: [gameOver_Ios] coins: 0", TestGame.State());
        TestGame.Do("click gameOver_Ios OnMenuButtonPressed", "wait 1");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [] coins: 0", TestGame.State());
        Assert.Empty(EngineHost.Exceptions);
    }

    // On a device whose locale writes decimals with a comma, the fall times keep their range as they are narrowed.
    [Theory]
    [InlineData("Guillition")]
    [InlineData("Saw")]
    public void FallTimesKeepTheirRangeUnderACommaLocale(string mode)
    {
        TestGame.InCommaLocale(() =>
        {
            MonoBehaviour game = Play(mode);
            for (int round = 0; round < 5; round++)
            {
                // Each of the five rounds draws a new fall time, and every one must stay within
                // 0.18 to 0.7.
                Assert.InRange(Dodge(game), 0.18f, 0.7f);
                TestGame.Do("wait 2");
            }
        });
    }

    [Theory]
    [InlineData("Guillition")]
    [InlineData("Saw")]
    public void TryAgainRestartsTheModeEveryTime(string mode)
    {
        MonoBehaviour game = Play(mode);
        // The score is set before the first retry so that the reset to 0 after Try again can be
        // seen.
        Set(game, "score", 99);
        for (int retry = 1; retry <= 3; retry++)
        {
            TestGame.Do("down img-fingerputarea", "wait 1");
            Assert.True(Get<bool>(game, "touchStarted"));
            TestGame.Do("up", "wait 1", "click gameOver_Ios OnTryAgainButtonPressed", "wait 1.5");
            Assert.Equal(0, Get<int>(game, "score"));
            // The Guillotine shows help again only after the first two retries, with text keyed by
            // attempt: retry 1 shows Help_Guillition2 and retry 2 shows Help_Guillition3; the
            // third retry and every Saw retry go straight to play.
            if (mode == "Guillition" && retry < 3)
            {
                Assert.Equal("screens: [Prefabs/Screens/GamePlay_Guillition] windows: [Help_Guillition] coins: 0", TestGame.State());
                Text help = EngineHost.Find("Help_Guillition").GetComponent<Help_Guillition>().HelpText;
                Assert.Equal(LocaleManager.instance.GetLocaleString("Help_Guillition" + (retry + 1)), help.text);
                TestGame.Do("click Help_Guillition OnHelpInstructionsPressed", "wait 1");
            }
            Assert.Equal("screens: [Prefabs/Screens/GamePlay_" + mode + "] windows: [] coins: 0", TestGame.State());
        }
        TestGame.Do("down img-fingerputarea", "wait 1");
        Assert.True(Get<bool>(game, "touchStarted"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Theory]
    [InlineData("Guillition", "back")]
    [InlineData("Guillition", "tap btn_pause")]
    [InlineData("Guillition", "pause")]
    [InlineData("Saw", "back")]
    [InlineData("Saw", "tap btn_pause")]
    [InlineData("Saw", "pause")]
    public void PauseStopsTimeAndMusicUntilResumed(string mode, string how)
    {
        MonoBehaviour game = Play(mode);
        AudioSource music = game.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        // Each of the three ways must end at the Pause window with timeScale 0 and the music
        // stopped.
        TestGame.Do(how, "wait 2");
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_" + mode + "] windows: [Pause] coins: 0", TestGame.State());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.True(GameController.instance.isGamePaused);

        TestGame.Do("click Pause OnResumeClick", "wait 1");
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_" + mode + "] windows: [] coins: 0", TestGame.State());
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        TestGame.Do("down img-fingerputarea", "wait 1");
        Assert.True(Get<bool>(game, "touchStarted"));
    }

    [Theory]
    [InlineData("Guillition")]
    [InlineData("Saw")]
    public void PauseMenuQuitsToTheMainMenu(string mode)
    {
        Play(mode);
        TestGame.Do("back", "wait 1", "click Pause OnCloseClick", "wait 1");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [] coins: 0", TestGame.State());
        // Quitting from the pause menu undoes the pause, setting time back to 1 and clearing
        // isGamePaused, though Resume was never pressed.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameController.instance.isGamePaused);
        Assert.Null(EngineHost.Find("GamePlay_" + mode));
        Assert.NotNull(MainMenu.instance);
    }

    [Fact]
    public void SawHelpAnimatesAndClosingItResumesTheGame()
    {
        MonoBehaviour game = Open("Saw");
        Help_Saw help = EngineHost.Find("Help_Saw").GetComponent<Help_Saw>();
        Vector3 arrow = help.Arrow.transform.position;
        TestGame.Do("wait 0.8");
        Assert.NotEqual(arrow, help.Arrow.transform.position);
        Assert.NotEqual(0f, help.finger.transform.localEulerAngles.z);
        TestGame.Do("down img-fingerputarea", "wait 1", "up");
        // While help is open, a finger held down for a second does not start a round.
        Assert.False(Get<bool>(game, "touchStarted"));

        TestGame.Do("click Help_Saw OnHelpInstructionsPressed", "wait 1");
        Assert.Equal("screens: [Prefabs/Screens/GamePlay_Saw] windows: [] coins: 0", TestGame.State());
        Assert.False(GameController.instance.isGamePaused);
        TestGame.Do("down img-fingerputarea", "wait 1");
        Assert.True(Get<bool>(game, "touchStarted"));
    }

    // The house-ad banner a mode shows opens the link that goes with its picture.
    [Fact]
    public void TheBannerOpensItsLink()
    {
        Play("Guillition");
        TestGame.Do("click BannerAd");
        // Assert.Equal on the collections means exactly one link was opened, and it is the first
        // redirect URL.
        Assert.Equal(new[] { GameController.instance.redirectURL[0] }, EngineHost.OpenedUrls);
    }
}
