// Stand-in for the Prime31 Google Play Game Services plugin's score record and leaderboard time scope.
using System;

public enum GPGLeaderboardTimeScope
{
    Today = 0,
    ThisWeek = 1,
    AllTime = 2
}

public class GPGScore
{
    public string leaderboardId;
    public string playerId;
    public string displayName;
    public long value;
    public DateTime date;
}
