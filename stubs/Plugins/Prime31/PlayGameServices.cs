// Stand-in for the Prime31 Google Play Game Services plugin (a local player; scores and achievements kept in memory).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
    public const string LocalPlayerName = "LocalPlayer";

    // Every score accepted, with the time it was submitted.
    public static List<GPGScore> SubmittedScores = new List<GPGScore>();

    // Achievement ids unlocked, each once.
    public static List<string> UnlockedAchievements = new List<string>();

    // What the player was shown: "achievements".
    public static List<string> ShownViews = new List<string>();

    static bool signedIn;

    public static void authenticate()
    {
        // Sign-in always succeeds at once, with no account picker or network, and the success
        // event is raised before authenticate returns; the real plugin signs in with Google Play
        // and reports back later.
        signedIn = true;
        Debug.Log("PlayGameServices.authenticate: " + LocalPlayerName + " signed in");
        GPGManager.raiseAuthenticationSucceeded(LocalPlayerName);
    }

    public static bool isSignedIn()
    {
        return signedIn;
    }

    public static void signOut()
    {
        signedIn = false;
        Debug.Log("PlayGameServices.signOut");
    }

    public static void submitScore(string leaderboardId, long score, string tag)
    {
        if (!signedIn)
        {
            Debug.Log("PlayGameServices.submitScore board " + leaderboardId + " score " + score + " ignored: not signed in");
            return;
        }
        Debug.Log("PlayGameServices.submitScore board " + leaderboardId + " score " + score);
        GPGScore entry = new GPGScore();
        entry.leaderboardId = leaderboardId;
        entry.playerId = LocalPlayerName;
        entry.displayName = LocalPlayerName;
        entry.value = score;
        entry.date = DateTime.Now;
        SubmittedScores.Add(entry);
    }

    public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
    {
        if (!signedIn)
        {
            Debug.Log("PlayGameServices.unlockAchievement " + achievementId + " ignored: not signed in");
            return;
        }
        Debug.Log("PlayGameServices.unlockAchievement " + achievementId);
        if (!UnlockedAchievements.Contains(achievementId))
            UnlockedAchievements.Add(achievementId);
    }

    public static void showAchievements()
    {
        Debug.Log("PlayGameServices.showAchievements: " + string.Join(", ", UnlockedAchievements));
        ShownViews.Add("achievements");
    }

    // Raises GPGManager.loadScoresSucceededEvent with each player's best score on that board
    // within the time scope.
    public static void loadScores(string leaderboardId, GPGLeaderboardTimeScope timeScope)
    {
        Debug.Log("PlayGameServices.loadScores board " + leaderboardId + " " + timeScope);
        DateTime now = DateTime.Now;
        Dictionary<string, GPGScore> best = new Dictionary<string, GPGScore>();
        // Scores come only from this session's submitScore calls, not from a server.
        foreach (GPGScore entry in SubmittedScores)
        {
            if (entry.leaderboardId != leaderboardId)
                continue;
            if (timeScope == GPGLeaderboardTimeScope.Today && entry.date.Date != now.Date)
                continue;
            if (timeScope == GPGLeaderboardTimeScope.ThisWeek && now - entry.date > TimeSpan.FromDays(7))
                continue;
            if (!best.ContainsKey(entry.playerId) || entry.value > best[entry.playerId].value)
                best[entry.playerId] = entry;
        }
        GPGManager.raiseLoadScoresSucceeded(leaderboardId, timeScope, new List<GPGScore>(best.Values));
    }

    // Test hook: signed out, nothing recorded.
    public static void TestReset()
    {
        signedIn = false;
        SubmittedScores.Clear();
        UnlockedAchievements.Clear();
        ShownViews.Clear();
    }
}
