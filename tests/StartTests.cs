using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootsToTheMainMenuWithItsSaveData()
    {
        string folder = TestGame.Boot();
        Assert.Equal("screens: [MainMenu] windows: [] coins: 0", TestGame.State());
        Assert.True(File.Exists(Path.Combine(folder, "GameData.dat")));
        Assert.True(File.Exists(Path.Combine(folder, "LevelData.dat")));
        Assert.NotNull(MainMenu.instance);
        Assert.True(MainMenu.instance.FunLock.activeSelf);
        Assert.True(MainMenu.instance.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void BackOpensTheQuitPopupAndYesQuits()
    {
        TestGame.Boot();
        TestGame.Do("back", "wait 1");
        Assert.Contains("windows: [QuitGamePopup]", TestGame.State());
        TestGame.Do("click QuitGamePopup OnNoBtnPressed", "wait 1");
        Assert.Contains("windows: []", TestGame.State());
        TestGame.Do("back", "wait 1", "click QuitGamePopup OnYesButtonPressed", "wait 0.3");
        Assert.False(EngineHost.QuitRequested);
        TestGame.Do("wait 0.5");
        Assert.True(EngineHost.QuitRequested);
    }
}
