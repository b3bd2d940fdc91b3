// Stand-in for the Prime31 Google Play Game Services plugin's GPGManager (the Play Games events).
using System;
using System.Collections.Generic;

public static class GPGManager
{
    public static event Action<string> authenticationSucceededEvent;
    public static event Action<string, GPGLeaderboardTimeScope, List<GPGScore>> loadScoresSucceededEvent;

    internal static void raiseAuthenticationSucceeded(string playerName)
    {
        if (authenticationSucceededEvent != null)
            authenticationSucceededEvent(playerName);
    }

    internal static void raiseLoadScoresSucceeded(string leaderboardId, GPGLeaderboardTimeScope timeScope, List<GPGScore> scores)
    {
        if (loadScoresSucceededEvent != null)
            loadScoresSucceededEvent(leaderboardId, timeScope, scores);
    }
}
