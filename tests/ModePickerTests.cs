/*
 * Boots the game, sets unlocks with setlevelDataField, coins with SetCoins or PlayerPrefs reward
 * flags, clicks through the Classic or Play-with-Fingoo picker and checks the State string: the
 * current screen, the windows with the newest first, and the coin count. The level ids used are 2
 * for Saw, 3 for fun mode, 4 for Survival and 5 to 7 for the coin modes. Purchases are also
 * checked in the saved GameData.dat and LevelData.dat files.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Choosing a mode: the Classic and Play-with-Fingoo pickers, fun mode, unlocks, buying a mode with coins, and the popups' play buttons.
public class ModePickerTests
{
    /// <summary>
    /// State prefix while the main menu is still the screen.
    /// </summary>
    const string Menu = "screens: [Prefabs/MainMenu]";

    static string Started(string screen)
    {
        // State prefix once a mode's gameplay screen has replaced the menu.
        return "screens: [Prefabs/Screens/" + screen + "]";
    }

    static string Status(int id)
    {
        // "1" means unlocked and "0" locked, as the checks expect.
        return GameDataManager.instance.getlevelDataField(id, "status");
    }

    static string Label(string window, string path)
    {
        return EngineHost.Find(window).transform.Find(path).GetComponent<Text>().text;
    }

    static void SetCoins(int coins)
    {
        GameController.Coins = coins;
        // Setting the static alone is not enough; this call makes the running game take up the new
        // count, which the State string's coin count then reflects.
        GameController.instance.UpdateGameCurrencyFromConstans();
    }

    [Theory]
    [InlineData("OnGuillitionModeSelected", false, "GamePlay_Guillition")]
    [InlineData("OnSawModeSelected", true, "GamePlay_Saw")]
    public void ClassicPickerStartsGuillotineAndAnUnlockedSaw(string button, bool sawUnlocked, string screen)
    {
        TestGame.Boot();
        if (sawUnlocked)
        {
            GameDataManager.instance.setlevelDataField(2, 1);
        }
        TestGame.Do("click MainMenu OnClassicModeButtonPressed", "wait 1");
        // The lock overlay is hidden exactly when Saw is unlocked.
        Assert.Equal(sawUnlocked, !SelectModeClassic.instance.sawLock.activeSelf);
        TestGame.Do("click SelectMode-Classic " + button, "wait 1");
        Assert.StartsWith(Started(screen), TestGame.State());
        // Starting a mode replaces the menu screen and closes the picker.
        Assert.Null(EngineHost.Find("MainMenu"));
        Assert.Null(EngineHost.Find("SelectMode-Classic"));
    }

    [Fact]
    public void LockedSawShowsItsUnlockPopupWhoseScoreButtonStartsGuillotine()
    {
        TestGame.Boot();
        TestGame.Do("click MainMenu OnClassicModeButtonPressed", "wait 1", "click SelectMode-Classic OnSawModeSelected", "wait 1");
        Assert.Equal(Menu + " windows: [UnLockPopup, SelectMode-Classic] coins: 0", TestGame.State());
        // The mode is already set to Saw while its unlock popup is up; the score button switches
        // to Guillotine, starts it, and leaves Saw locked.
        Assert.Equal(GamePlayController.GameMode.SAW_MODE, GamePlayController.CurrentGameMode);
        Assert.Equal("1500+", EngineHost.Find("UnLockPopup").GetComponent<UnLockPopup>().scoreValue.text);
        TestGame.Do("click UnLockPopup OnScoreBtnPressed", "wait 1");
        Assert.StartsWith(Started("GamePlay_Guillition"), TestGame.State());
        Assert.Equal(GamePlayController.GameMode.GUILLITION_MODE, GamePlayController.CurrentGameMode);
        Assert.Null(EngineHost.Find("SelectMode-Classic"));
        Assert.Equal("0", Status(2));
    }

    [Theory]
    [InlineData(false, false)]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void SurvivalStartsWhenUnlockedOrBothTwitterRewardsAreHeld(bool unlocked, bool twitter)
    {
        TestGame.Boot();
        if (unlocked)
        {
            GameDataManager.instance.setlevelDataField(4, 1);
        }
        if (twitter)
        {
            PlayerPrefs.SetInt("isTwitterFollowUs", 1);
            PlayerPrefs.SetInt("isTwitterPost", 1);
        }
        TestGame.Do("click MainMenu OnPlayWithFingooButtonPressed", "wait 1", "click SelectMode-PlayWithFingoo OnSurvivalModeSelected", "wait 1");
        // Either unlock route starts Survival, and the reward flags also save its status as
        // unlocked.
        if (unlocked || twitter)
        {
            Assert.StartsWith(Started("GamePlay_Survival"), TestGame.State());
            Assert.Equal("1", Status(4));
        }
        else
        {
            Assert.Equal(Menu + " windows: [UnLockPopup, SelectMode-PlayWithFingoo] coins: 0", TestGame.State());
            // Locked, Survival asks for a score of 2500+.
            Assert.Equal("2500+", EngineHost.Find("UnLockPopup").GetComponent<UnLockPopup>().scoreValue.text);
        }
    }

    [Theory]
    [InlineData("OnRapidForceModeSelected", 200000, 5, "GamePlay_RapidForce", true)]
    [InlineData("OnTransformerModeSelected", 500000, 6, "GamePlay_Transformer", true)]
    [InlineData("OnBeAKillerModeSelected", 1500000, 7, "GamePlay_BeaKiller", true)]
    [InlineData("OnRapidForceModeSelected", 200000, 5, "GamePlay_RapidForce", false)]
    [InlineData("OnTransformerModeSelected", 500000, 6, "GamePlay_Transformer", false)]
    [InlineData("OnBeAKillerModeSelected", 1500000, 7, "GamePlay_BeaKiller", false)]
    public void CoinModeStartsWhenUnlockedOrIsBoughtWithEnoughCoinsThenPlayNowStartsIt(string button, int price, int id, string screen, bool unlocked)
    {
        string folder = TestGame.Boot();
        // Coins one short of the price: enough to show that an unlocked mode starts without
        // spending and a locked one cannot be bought.
        SetCoins(price - 1);
        if (unlocked)
        {
            GameDataManager.instance.setlevelDataField(id, 1);
            TestGame.Do("click MainMenu OnPlayWithFingooButtonPressed", "wait 1", "click SelectMode-PlayWithFingoo " + button, "wait 1");
            Assert.StartsWith(Started(screen), TestGame.State());
            Assert.Equal(price - 1, GameController.Coins);
            return;
        }
        TestGame.Do("click MainMenu OnPlayWithFingooButtonPressed", "wait 1", "click SelectMode-PlayWithFingoo " + button, "wait 1");
        Assert.Equal(Menu + " windows: [UnLockPopup, SelectMode-PlayWithFingoo] coins: " + (price - 1), TestGame.State());
        // The title starts with the price using invariant separators, for example 200000 as
        // "200,000 ".
        Assert.StartsWith(price.ToString("##,#", System.Globalization.CultureInfo.InvariantCulture) + " ", Label("UnLockPopup", "PopupBox/Text_CPTitle"));
        Assert.Equal("0", Status(id));

        TestGame.Do("click UnLockPopup OnCloseBtnPressed", "wait 1");
        // Five over the price: buying leaves 5 coins, for example 500005 - 500000 = 5, and the
        // purchase is saved in both data files before the Play Now popup shows.
        SetCoins(price + 5);
        TestGame.Do("click SelectMode-PlayWithFingoo " + button, "wait 1");
        Assert.Equal(Menu + " windows: [p_CommonPopup] coins: 5", TestGame.State());
        Assert.Contains("<Coin value=\"5\"", File.ReadAllText(Path.Combine(folder, "GameData.dat")));
        Assert.Contains("<mode id=\"" + id + "\" status=\"1\"", File.ReadAllText(Path.Combine(folder, "LevelData.dat")));
        Assert.Equal("Play Now", Label("p_CommonPopup", "PopupBox/btn_CP_OK/Text_btn_CP_OK"));
        TestGame.Do("click p_CommonPopup OnOKButtonPressed", "wait 1");
        Assert.StartsWith(Started(screen), TestGame.State());
    }

    [Theory]
    [InlineData("OnRapidForceModeSelected")]
    [InlineData("OnSurvivalModeSelected")]
    public void UnlockPopupScoreButtonOpensTheCoinShopOrFunMode(string button)
    {
        TestGame.Boot();
        // Set to 0 first, so the shop opening on tab 2 is visible.
        PlayerPrefs.SetInt("ActivatedTab", 0);
        TestGame.Do("click MainMenu OnPlayWithFingooButtonPressed", "wait 1", "click SelectMode-PlayWithFingoo " + button, "wait 1", "click UnLockPopup OnScoreBtnPressed", "wait 1");
        if (button == "OnRapidForceModeSelected")
        {
            // RapidForce's score button opens the coin shop over the picker.
            Assert.Equal(Menu + " windows: [Shop, SelectMode-PlayWithFingoo] coins: 0", TestGame.State());
            Assert.Equal(2, PlayerPrefs.GetInt("ActivatedTab"));
            return;
        }
        // Survival's score is earned in fun mode: locked, its unlock popup comes next, whose score button opens Classic.
        Assert.Equal(Menu + " windows: [UnLockPopup] coins: 0", TestGame.State());
        Assert.Equal(GamePlayController.GameMode.WRECKLESS_MODE, GamePlayController.CurrentGameMode);
        // From fun mode's unlock popup, the score button opens the Classic picker.
        TestGame.Do("click UnLockPopup OnScoreBtnPressed", "wait 1");
        Assert.Equal(Menu + " windows: [SelectMode-Classic] coins: 0", TestGame.State());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void UnlockedFunModeStartsWrecklessFromTheMenuAndFromSurvivalsUnlockPopup(bool viaSurvivalPopup)
    {
        string folder = TestGame.Boot();
        // Fun mode (level 3) is unlocked and the game restarted from the saved folder, so the
        // unlock is read back from saved data.
        GameDataManager.instance.setlevelDataField(3, 1);
        TestGame.Boot(folder);
        if (viaSurvivalPopup)
        {
            // With fun mode unlocked, Survival's unlock popup score button starts the Wreckless
            // mode directly.
            TestGame.Do("click MainMenu OnPlayWithFingooButtonPressed", "wait 1", "click SelectMode-PlayWithFingoo OnSurvivalModeSelected", "wait 1", "click UnLockPopup OnScoreBtnPressed", "wait 1");
        }
        else
        {
            TestGame.Do("click MainMenu OnFunModeButtonPressed", "wait 1");
        }
        Assert.StartsWith(Started("GamePlay_WrecklessMode"), TestGame.State());
        Assert.Null(EngineHost.Find("MainMenu"));
    }

    [Theory]
    [InlineData("OnClassicModeButtonPressed", "SelectMode-Classic", "click SelectMode-Classic OnCloseBtnPressed")]
    [InlineData("OnClassicModeButtonPressed", "SelectMode-Classic", "back")]
    [InlineData("OnPlayWithFingooButtonPressed", "SelectMode-PlayWithFingoo", "click SelectMode-PlayWithFingoo OnCloseBtnPressed")]
    [InlineData("OnPlayWithFingooButtonPressed", "SelectMode-PlayWithFingoo", "back")]
    public void PickerClosesOnCloseAndBackAndOpensAgain(string opener, string picker, string close)
    {
        TestGame.Boot();
        TestGame.Do("click MainMenu " + opener, "wait 1");
        // The instance is captured before closing so the closed picker can be checked afterwards.
        MonoBehaviour first = picker == "SelectMode-Classic" ? (MonoBehaviour)SelectModeClassic.instance : SelectModePlayWithFingoo.instance;
        TestGame.Do(close, "wait 1");
        Assert.Equal(Menu + " windows: [] coins: 0", TestGame.State());
        // == null uses Unity's object equality, which is also true for a destroyed object, so the
        // closed picker must be destroyed, not just hidden.
        Assert.True(first == null);
        TestGame.Do("click MainMenu " + opener, "wait 1");
        Assert.Equal(Menu + " windows: [" + picker + "] coins: 0", TestGame.State());
        MonoBehaviour second = picker == "SelectMode-Classic" ? (MonoBehaviour)SelectModeClassic.instance : SelectModePlayWithFingoo.instance;
        Assert.True(second != null);
        // Reopening makes a new picker, and its instance points at the object now on screen.
        Assert.Same(EngineHost.Find(picker), second.gameObject);
    }
}
