using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the game as the start does, in a fresh save folder, and drives it with the start's commands.
public static class TestGame
{
    public static string Boot(string saveFolder = null)
    {
        saveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        GoogleIAB.TestReset();
        PlayGameServices.TestReset();
        TwitterCombo.TestReset();
        Facebook.FB.TestReset();
        Vungle.TestReset();
        InterstitialAds.TestReset();
        UtilityPack.TestReset();
        MultiplayerCommon.TestReset();
        MainScene.Boot(saveFolder);
        return saveFolder;
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    public static string State()
    {
        return Commands.State();
    }

    // Runs the steps on a device whose locale writes decimals with a comma.
    public static void InCommaLocale(Action steps)
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            steps();
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }
}
