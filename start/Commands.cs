// The start's typed commands: each line drives the engine stand-in the way a player's input would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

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
            case "down":
                GameObject touched = Named(words[1]);
                if (touched == null)
                {
                    return;
                }
                EngineHost.TouchDown(Camera.main.WorldToScreenPoint(touched.transform.position));
                if (words[0] == "tap")
                {
                    EngineHost.Frame();
                    EngineHost.TouchUp();
                }
                break;
            case "up":
                EngineHost.TouchUp();
                break;
            case "drag":
                Vector3 world = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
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
                EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "state":
                Console.WriteLine(State());
                return;
            case "show":
                GameObject shown = Named(words[1]);
                if (shown == null)
                {
                    return;
                }
                if (!shown.activeInHierarchy)
                {
                    Console.WriteLine(shown.name + " is not active");
                    return;
                }
                Show(shown.transform, shown.name);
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

    // A UI button's click: SendMessage to that object, with the button's int or string argument when it has one;
    // without a method, the listeners added to the object's Button.
    static void Click(string[] words)
    {
        GameObject target = Named(words[1]);
        if (target == null)
        {
            return;
        }
        string blocked = Blocked(target);
        if (blocked != null)
        {
            Console.WriteLine("click ignored: " + blocked);
            return;
        }
        if (words.Length < 3)
        {
            target.GetComponent<Button>().onClick.Invoke();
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

    // What the engine would draw on this object and its active children: texts, and the names of shown sprites.
    static void Show(Transform shown, string path)
    {
        GameObject target = shown.gameObject;
        IEnumerable<string> texts = target.GetComponents<Text>().Where(t => t.enabled).Select(t => t.text)
            .Concat(target.GetComponents<TextMesh>().Select(t => t.text))
            .Concat(target.GetComponents<EasyFontTextMesh>().Where(t => t.enabled).Select(t => t.text));
        foreach (string text in texts)
        {
            Console.WriteLine(path + ": \"" + text + "\"");
        }
        IEnumerable<Sprite> sprites = target.GetComponents<Image>().Where(i => i.enabled).Select(i => i.sprite)
            .Concat(target.GetComponents<SpriteRenderer>().Where(r => r.enabled).Select(r => r.sprite));
        foreach (Sprite sprite in sprites.Where(s => s != null))
        {
            Console.WriteLine(path + ": sprite " + sprite.name);
        }
        for (int i = 0; i < shown.childCount; i++)
        {
            Transform child = shown.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                Show(child, path + "/" + child.name);
            }
        }
    }

    // The object of that name or path, or null after saying there is none.
    static GameObject Named(string name)
    {
        GameObject target = EngineHost.Find(name);
        if (target == null)
        {
            Console.WriteLine("no object: " + name);
        }
        return target;
    }

    // Why Unity's EventSystem would not hand a click to the target: it is inactive, the touch lock has
    // turned the EventSystem off, or a window has turned off the raycaster of the canvas it sits under.
    static string Blocked(GameObject target)
    {
        if (!target.activeInHierarchy)
        {
            return target.name + " is not active";
        }
        if (!GameController.instance.UIEventSystem.enabled)
        {
            return "touch is locked";
        }
        for (Transform parent = target.transform; parent != null; parent = parent.parent)
        {
            // GetComponents, as GetComponent would give a view's object a blank Canvas.
            if (parent.gameObject.GetComponents<Canvas>().Length > 0)
            {
                GraphicRaycaster[] raycasters = parent.gameObject.GetComponents<GraphicRaycaster>();
                return raycasters.Length > 0 && !raycasters[0].enabled ? "a window covers " + parent.name : null;
            }
        }
        return null;
    }
}
