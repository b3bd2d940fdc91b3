// The start: boots the game from its loading scene and reads typed commands, one a line.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        string saveFolder = Environment.GetEnvironmentVariable("GAME_SAVE_FOLDER") ?? "savedata";
        MainScene.Boot(saveFolder);
        Console.WriteLine("ready");
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
            if (line.Trim() == "quit")
            {
                break;
            }
        }
    }
}
