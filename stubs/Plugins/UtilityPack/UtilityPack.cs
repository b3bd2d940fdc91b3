// Stand-in for the UtilityPack native Android device plugin (prints and records what it is asked).
using System.Collections.Generic;
using UnityEngine;

public class UtilityPack
{
    // Calls made, in order, e.g. "init", "InitializeImmersiveMode", "OnApplicationFocus True".
    public static List<string> Calls = new List<string>();

    static UtilityPack instance;

    public static UtilityPack getInstance()
    {
        if (instance == null)
            instance = new UtilityPack();
        return instance;
    }

    public void init()
    {
        record("init");
    }

    public void InitializeImmersiveMode()
    {
        record("InitializeImmersiveMode");
    }

    public void OnApplicationFocus(bool focusState)
    {
        record("OnApplicationFocus " + focusState);
    }

    static void record(string call)
    {
        Calls.Add(call);
        Debug.Log("UtilityPack." + call);
    }

    // Test hook: nothing recorded.
    public static void TestReset()
    {
        Calls.Clear();
    }
}
