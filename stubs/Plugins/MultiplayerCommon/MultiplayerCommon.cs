// Stand-in for the MultiplayerCommon real-time multiplayer plugin (prints and records what it is asked).
using System.Collections.Generic;
using UnityEngine;

public static class MultiplayerCommon
{
    // Calls made, in order, e.g. "autoMatch 1 1", "sendMessageToAll TestPlayer False".
    public static List<string> Calls = new List<string>();

    public static void autoMatch(int minOpponents, int maxOpponents)
    {
        record("autoMatch " + minOpponents + " " + maxOpponents);
    }

    public static void sendMessageToAll(string message, bool reliable)
    {
        record("sendMessageToAll " + message + " " + reliable);
    }

    static void record(string call)
    {
        Calls.Add(call);
        Debug.Log("MultiplayerCommon." + call);
    }

    // Test hook: nothing recorded.
    public static void TestReset()
    {
        Calls.Clear();
    }
}
