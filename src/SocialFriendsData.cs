using UnityEngine;

/// <summary>
/// One row of a leaderboard: a player's score on one board (levelNo 1-7) in one time scope
/// (0 today, 1 this week, 2 overall).
/// </summary>
public class SocialFriendsData
{
    public string id;
    public string name;
    public long level;
    public string photoUrl;
    public int levelNo;
    public int timeScope;
    public bool isImageLoaded;
    public Texture2D photoTexture;

    public SocialFriendsData(string _id, string _name, long _level, string _photoUrl, int _levelNo, int _timeScope)
    {
        id = _id;
        name = _name;
        level = _level;
        photoUrl = _photoUrl;
        levelNo = _levelNo;
        timeScope = _timeScope;
    }
}
