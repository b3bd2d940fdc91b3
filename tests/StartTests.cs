/*
 * Checks starting the game: the first boot creates the save files, and later boots read saved data
 * and import a legacy SQLite database only once. The harness boots on a folder, and later boots on
 * the same folder must see coins, level status and music settings stored by the earlier run. The
 * back key, the quit popup's slide animations and the touch lock are tested by sending commands
 * with short waits and reading window state and positions between them. Clicks during the lock, or
 * on the menu under an open window, are expected to be dropped.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootsToTheMainMenuWithItsSaveData()
    {
        string folder = TestGame.Boot();
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [] coins: 0", TestGame.State());
        Assert.True(File.Exists(Path.Combine(folder, "GameData.dat")));
        Assert.True(File.Exists(Path.Combine(folder, "LevelData.dat")));
        Assert.Contains("init", UtilityPack.Calls);
        // On a fresh save the locked overlay is shown and the menu music plays.
        Assert.True(MainMenu.instance.FunLock.activeSelf);
        Assert.True(MainMenu.instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(2, GamePlayController.instance.currenrCharacterHealth);
    }

    [Fact]
    public void SavedDataIsReadBackByTheNextRun()
    {
        string folder = TestGame.Boot();
        GameController.Coins = 4321;
        // Setting Coins only changes memory; this call writes it into the save data, so the reboot
        // reads back 4321.
        GameController.instance.UpdateGameCurrencyFromConstans();
        GameDataManager.instance.setlevelDataField(3, 1);
        PlayerPrefs.SetInt("Music_Status", 0);
        TestGame.Boot(folder);
        Assert.Equal(4321, GameController.Coins);
        // Marking level 3 with status 1 hides the overlay, and Music_Status 0 keeps the music off
        // after the reboot.
        Assert.False(MainMenu.instance.FunLock.activeSelf);
        Assert.False(MainMenu.instance.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ImportsALegacyDatabaseOnce()
    {
        // A unique temp folder keeps this database away from every other test's save data.
        string folder = Path.Combine(Path.GetTempPath(), "game-test-db-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        using (SqliteConnection db = new SqliteConnection("Data Source=" + Path.Combine(folder, "GameData.db")))
        {
            db.Open();
            Execute(db, "create table character_manager(id int, name text, health int, unlockValue int, status int)");
            Execute(db, "insert into character_manager values($a, 'c', 2, 100, $b)", 3, 1);
            Execute(db, "create table game_data(id int, coin int, currentCharacter int)");
            Execute(db, "insert into game_data values(1, $a, $b)", 12345, 3);
            Execute(db, "create table mode_manager(id int, name text, x int, bestScore int, bestTime real, totalAtempt int, successAtempt int, status int, unlockType text)");
            Execute(db, "insert into mode_manager values($a, 'm', 0, $b, 12.5, 4, 2, 1, 'score')", 3, 777);
            Execute(db, "create table power_manager(id int, count int, a int, b int, status int, usedCount int)");
            // $a is bound to both id and count, so this row is id 2, count 2, used 3 times, which
            // surfaces as weapon 2's usedCount. The next row, id 6, surfaces as health item 1.
            Execute(db, "insert into power_manager values($a, $a, 0, 0, 1, $b)", 2, 3);
            Execute(db, "insert into power_manager values($a, $b, 0, 0, 1, 1)", 6, 1);
        }
        // Clears the provider's pooled connections so none of them keeps the database file open
        // when the game reads it.
        SqliteConnection.ClearAllPools();

        TestGame.Boot(folder);
        Assert.Equal(12345, GameController.Coins);
        Assert.Equal("3", GameDataManager.instance.GetGameDataField("currentCharecter"));
        Assert.Equal(1, GameDataManager.instance.GetGameDataField("Character", 3, "status"));
        Assert.Equal("777", GameDataManager.instance.getlevelDataField(3, "bestScore"));
        Assert.Equal(3, GameDataManager.instance.GetGameDataField("Weapon", 2, "usedCount"));
        Assert.Equal(1, GameDataManager.instance.GetGameDataField("Health", 1, "status"));
        Assert.False(MainMenu.instance.FunLock.activeSelf);
        // The import records dbDataRead. The second boot still finds 12345 coins rather than a
        // doubled or reset balance.
        Assert.Equal(1, PlayerPrefs.GetInt("dbDataRead"));

        TestGame.Boot(folder);
        Assert.Equal(12345, GameController.Coins);
    }

    static void Execute(SqliteConnection db, string sql, params object[] values)
    {
        SqliteCommand command = db.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; i < values.Length; i++)
        {
            // Index 0 binds $a and every later index binds $b, so callers here pass at most two
            // values.
            command.Parameters.AddWithValue(i == 0 ? "$a" : "$b", values[i]);
        }
        command.ExecuteNonQuery();
    }

    [Fact]
    public void BackOpensTheQuitPopupAndYesQuits()
    {
        TestGame.Boot();
        TestGame.Do("back", "wait 0.1");
        Transform box = EngineHost.Find("QuitGamePopup").transform.Find("PopupBox");
        // After 0.1 seconds the box is still sliding in from the right. By 1.1 seconds it has
        // reached x = 0 and the popup is a window.
        Assert.True(box.position.x > 0.5f);
        TestGame.Do("wait 1");
        Assert.Contains("windows: [QuitGamePopup]", TestGame.State());
        Assert.Equal(0f, box.position.x, 3);
        TestGame.Do("click QuitGamePopup OnNoBtnPressed", "wait 0.3");
        // "No" slides the box out to the left, and the popup is destroyed once the slide ends.
        Assert.True(box.position.x < -0.5f);
        TestGame.Do("wait 1");
        Assert.Contains("windows: []", TestGame.State());
        Assert.Null(EngineHost.Find("QuitGamePopup"));
        TestGame.Do("back", "wait 1", "click QuitGamePopup OnYesButtonPressed", "wait 0.3");
        // The quit request is made only after a delay, between 0.3 and 0.8 seconds after "Yes".
        Assert.False(EngineHost.QuitRequested);
        TestGame.Do("wait 0.5");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void TouchLockHoldsBackUntilItsDelayHasPassed()
    {
        TestGame.Boot();
        // Backs sent in quick succession and shortly after opening the popup still leave exactly
        // the quit popup open.
        TestGame.Do("back", "back", "wait 0.3", "back");
        Assert.Contains("windows: [QuitGamePopup]", TestGame.State());
        // This "No" arrives with no wait after the last back, so the lock drops it and the popup
        // stays.
        TestGame.Do("click QuitGamePopup OnNoBtnPressed");
        Assert.Contains("windows: [QuitGamePopup]", TestGame.State());
        // Once 0.3 seconds have passed, back is accepted again and closes the popup.
        TestGame.Do("wait 0.3", "back", "wait 1");
        Assert.Contains("windows: []", TestGame.State());
    }

    // A click in the lockout, or on the menu under an open window, is not delivered; after the lock it is.
    [Fact]
    public void ClicksAreIgnoredDuringTheTouchLockAndUnderAWindow()
    {
        TestGame.Boot();
        // The second click arrives within the lock started by the first, so only Settings opens.
        TestGame.Do("click MainMenu OnSettingsButtonPressed", "click MainMenu OnHelpButtonPressed");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [Settings] coins: 0", TestGame.State());
        TestGame.Do("wait 1", "click MainMenu OnHelpButtonPressed");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [Settings] coins: 0", TestGame.State());
        // After Settings closes and the lock has passed, the same menu click opens Help.
        TestGame.Do("click Settings OnCloseBtnPressed", "wait 1", "click MainMenu OnHelpButtonPressed");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [Help] coins: 0", TestGame.State());
    }
}
