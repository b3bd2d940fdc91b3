using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Survival, RapidForce and Transformer played with the start's commands: touches on the character, drags aside or under the blades.
public class FingooModesTests
{
    // Boots, unlocks the three modes in the saved level data, picks the mode in its picker, closes its help and touches the character.
    static GameObject Play(string mode)
    {
        TestGame.Boot();
        for (int id = 4; id <= 6; id++)
        {
            GameDataManager.instance.setlevelDataField(id, 1);
        }
        TestGame.Do("click MainMenu OnPlayWithFingooButtonPressed", "wait 1", "click SelectMode-PlayWithFingoo On" + mode + "ModeSelected", "wait 1",
            "click Help_" + mode + " OnHelpInstructionsPressed", "wait 1", "down 00_character");
        return EngineHost.Find("GamePlay_" + mode);
    }

    static GameObject[] Blades(GameObject root)
    {
        return new[] { 1, 2, 3 }.Select(i => root.transform.Find("GamePlayArea/img-Blade" + i).gameObject).ToArray();
    }

    // Waits for the blades to start falling from rest, then drags the character under a falling one (hit) or a resting one (miss).
    // Returns the fall time the mode chose for this fall.
    static float Fall(GameObject root, bool hit)
    {
        GameObject[] blades = Blades(root);
        float[] before = blades.Select(b => b.transform.position.y).ToArray();
        bool armed = false;
        for (int frame = 0; frame < 600; frame++)
        {
            EngineHost.Frame();
            bool down = Enumerable.Range(0, 3).Any(i => blades[i].transform.position.y < before[i] - 0.001f);
            if (armed && down)
            {
                TestGame.Do("wait 0.15");
                GameObject[] falling = Enumerable.Range(0, 3).Where(i => blades[i].transform.position.y < before[i] - 0.001f).Select(i => blades[i]).ToArray();
                GameObject target = hit ? falling[0] : blades.First(b => !falling.Contains(b));
                TestGame.Do("drag " + target.transform.position.x + " -3");
                Falling = falling.Length;
                return (float)Private(root, "bladeSpeed");
            }
            armed = armed || !down;
            before = blades.Select(b => b.transform.position.y).ToArray();
        }
        throw new Exception("no blade fell");
    }

    static int Falling;

    static object Private(GameObject root, string field)
    {
        MonoBehaviour mode = root.GetComponents<MonoBehaviour>().First(c => c.GetType().Name.StartsWith("GamePlay_"));
        return mode.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(mode);
    }

    [Fact]
    public void Explore()
    {
        TestGame.Boot();
        GameController.Coins = 20000;
        GameController.instance.UpdateGameCurrencyFromConstans();
        TestGame.Do("click MainMenu OnShopButtonPressed", "wait 1", "click Shop OnWeaponTabSelected", "wait 1", "click Shop OnWeaponSelected 2", "wait 1");
        Console.WriteLine(TestGame.State());
        TestGame.Do("click Shop OnHealthSelected 1", "wait 1");
        Console.WriteLine(TestGame.State());
        TestGame.Do("click Shop OnCloseBtnPressed", "wait 1");
        Console.WriteLine(TestGame.State());
        TestGame.Do("click Shop OnCloseBtnPressed", "wait 1");
        Console.WriteLine(TestGame.State() + " " + PlayerPrefs.GetInt("current_helmet") + PlayerPrefs.GetInt("current_health"));
    }
}
