// The start's typed commands: each line drives the engine stand-in the way a player's input would.
using System;
using System.Linq;
using UnityEngine;

public static class Commands
{
    // Runs one command line and then one frame, so the input it gives is seen by the scripts.
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "click":
                Click(words);
                break;
            case "tap":
                EngineHost.TouchDown(ScreenPoint(words[1]));
                EngineHost.Frame();
                EngineHost.TouchUp();
                break;
            case "down":
                EngineHost.TouchDown(ScreenPoint(words[1]));
                break;
            case "up":
                EngineHost.TouchUp();
                break;
            case "drag":
                Vector3 world = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                EngineHost.TouchMove(Camera.main.WorldToScreenPoint(world));
                break;
            case "back":
                EngineHost.KeyDown(KeyCode.Escape);
                break;
            case "gui":
                EngineHost.ClickGui(string.Join(" ", words.Skip(1)));
                break;
            case "pause":
            case "resume":
                EngineHost.SendApplicationMessage("OnApplicationFocus", words[0] == "resume");
                EngineHost.SendApplicationMessage("OnApplicationPause", words[0] == "pause");
                break;
            case "quit":
                EngineHost.SendApplicationMessage("OnApplicationQuit", null);
                break;
            case "offline":
            case "online":
                EngineHost.Online = words[0] == "online";
                break;
            case "wait":
                EngineHost.Run(float.Parse(words[1]));
                return;
            case "state":
                Console.WriteLine(State());
                return;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        EngineHost.Frame();
    }

    // The screen stack, the window stack and the coins, top first.
    public static string State()
    {
        GameController controller = GameController.instance;
        return "screens: [" + string.Join(", ", controller.ScreenStack) + "]"
            + " windows: [" + string.Join(", ", controller.WindowStack.Select(w => w == null ? "(destroyed)" : w.name)) + "]"
            + " coins: " + GameController.Coins;
    }

    // A UI button's click: SendMessage to that object, with the button's int or string argument when it has one.
    static void Click(string[] words)
    {
        GameObject target = EngineHost.Find(words[1]);
        if (target == null)
        {
            Console.WriteLine("no object: " + words[1]);
            return;
        }
        if (words.Length < 4)
        {
            target.SendMessage(words[2]);
            return;
        }
        string argument = string.Join(" ", words.Skip(3));
        int number;
        if (int.TryParse(argument, out number))
        {
            target.SendMessage(words[2], number);
        }
        else
        {
            target.SendMessage(words[2], argument);
        }
    }

    static Vector2 ScreenPoint(string name)
    {
        GameObject target = EngineHost.Find(name);
        return Camera.main.WorldToScreenPoint(target.transform.position);
    }
}
