using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Google Play Games sign-in, leaderboards and achievements for the screens. Leaderboard rows
/// loaded for each board (levelNo 1-7, see leaderBoardManager.xml) are kept in Leaderboard_data.
/// </summary>
public class GameServices : MonoBehaviour
{
    public static GameServices instance;

    /// <summary>
    /// Raised after a sign-in asked through RequestManager: (signed in, caller name).
    /// </summary>
    public static event Action<bool, string> OnLoginResponse;

    public List<SocialFriendsData> Leaderboard_data = new List<SocialFriendsData>();

    /// <summary>
    /// While true, screens polling an empty leaderboard ask for it to be loaded again.
    /// </summary>
    public bool isSingleDataFetch = true;

    private string requestCaller = string.Empty;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnEnable()
    {
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
    }

    void OnDisable()
    {
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
    }

    /// <summary>
    /// Signs in, then does what the caller needs: "displayLeaderboard" loads the current mode's
    /// board, "achievement" shows the Play Games achievements.
    /// </summary>
    public void RequestManager(string callerName)
    {
        requestCaller = callerName;
        if (PlayGameServices.isSignedIn())
        {
            authenticationSucceededEvent(PlayGameServices.LocalPlayerName);
        }
        else
        {
            PlayGameServices.authenticate();
        }
    }

    void authenticationSucceededEvent(string playerName)
    {
        string caller = requestCaller;
        requestCaller = string.Empty;
        PlayerPrefs.SetInt("googleLoginDone", 1);

        if (OnLoginResponse != null)
            OnLoginResponse(true, caller);

        if (caller == "displayLeaderboard")
            Fatch_Leaderboard_Data();
        else if (caller == "achievement")
            PlayGameServices.showAchievements();
    }

    /// <summary>
    /// Opens the leaderboard popup; it asks for sign-in itself while signed out.
    /// </summary>
    public void OnLeaderBoardClick()
    {
        GameObject popup = GameController.instance.SpawnUIWindowFromResources("Prefabs/Popups/Leaderboard");
        GameController.instance.PushWindow(popup);
    }

    public void OnAchievementClick()
    {
        if (PlayGameServices.isSignedIn())
            PlayGameServices.showAchievements();
        else
            RequestManager("achievement");
    }

    /// <summary>
    /// Loads the board of the current game mode. The board numbers do not follow the enum:
    /// Guillotine 1, Saw 2, Wreckless 3, Survival 4, RapidForce 5, Transformer 6, BeAKiller 7.
    /// </summary>
    public void Fatch_Leaderboard_Data()
    {
        int levelNo = 1;
        switch (GamePlayController.CurrentGameMode)
        {
            case GamePlayController.GameMode.GUILLITION_MODE:
                levelNo = 1;
                break;
            case GamePlayController.GameMode.SAW_MODE:
                levelNo = 2;
                break;
            case GamePlayController.GameMode.WRECKLESS_MODE:
                levelNo = 3;
                break;
            case GamePlayController.GameMode.SURVIVAL_MODE:
                levelNo = 4;
                break;
            case GamePlayController.GameMode.RAPIDFORECE_MODE:
                levelNo = 5;
                break;
            case GamePlayController.GameMode.TRANSFORMER_MODE:
                levelNo = 6;
                break;
            case GamePlayController.GameMode.BE_A_KILLER_MODE:
                levelNo = 7;
                break;
        }
        GetLeaderboard_Data(levelNo);
    }

    /// <summary>
    /// Loads board levelNo for today, this week and overall, replacing the rows held for it.
    /// Nothing is loaded while signed out.
    /// </summary>
    public void GetLeaderboard_Data(int levelNo)
    {
        if (!PlayGameServices.isSignedIn())
            return;

        Leaderboard_data.RemoveAll(data => data.levelNo == levelNo);
        string boardId = GameDataManager.GetLeaderboard_MarketPlaceId(levelNo);
        PlayGameServices.loadScores(boardId, GPGLeaderboardTimeScope.Today);
        PlayGameServices.loadScores(boardId, GPGLeaderboardTimeScope.ThisWeek);
        PlayGameServices.loadScores(boardId, GPGLeaderboardTimeScope.AllTime);
    }

    void loadScoresSucceededEvent(string leaderboardId, GPGLeaderboardTimeScope timeScope, List<GPGScore> scores)
    {
        int levelNo = GameDataManager.GetLeaderBoard(leaderboardId);
        foreach (GPGScore score in scores)
        {
            Leaderboard_data.Add(new SocialFriendsData(score.playerId, score.displayName, score.value, string.Empty, levelNo, (int)timeScope));
        }
    }

    /// <summary>
    /// The rows held for board levelNo, all time scopes.
    /// </summary>
    public List<SocialFriendsData> Leaderboard_Fetchdata(int levelNo)
    {
        return Leaderboard_data.FindAll(data => data.levelNo == levelNo);
    }
}
