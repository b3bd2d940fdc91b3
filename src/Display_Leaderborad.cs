/*
 * Shows the end-of-round leaderboard panel for the current game mode. OnEnable reads that mode's
 * score and best score and shows the default container. StartLeaderBoardAnimation then branches on
 * Play Games sign-in. When signed out, it shows a sign-in button, and OnLoginClick plus the login
 * event run the check again. When signed in, setLeaderboardScore submits the higher score and
 * LeaderBoard_Data polls GameServices every second until rows arrive. DisplayLeaderBoard_Data
 * splits those rows by timeScope into today, weekly and overall lists, Update_FBContainer retries
 * every three seconds for scopes still empty, and the tab handlers only switch which list is
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;


public class Display_Leaderborad : MonoBehaviour {
	/// <summary>
	/// Root transform for every FindChild lookup; it is assigned in OnEnable, so the other methods
	/// depend on OnEnable having run first.
	/// </summary>
	private Transform tran_Leaderboard;
	private bool isLoginSuccessfully;

	/// <summary>
	/// Numeric key for the active mode, used by GameDataManager and GameServices; OnEnable leaves
	/// it unchanged if the mode matches none of its branches.
	/// </summary>
	private int LevelNo;
	private int CurrentLevelScore;
	private int CurrentLevelBestScore;
	// Login status
	private bool isAuthenticated;
	/// <summary>
	/// Trophy sprites for the first, second and third distinct scores in a list.
	/// </summary>
	public Sprite Madel1;
	public Sprite Madel2;
	public Sprite Madel3;
	
	//Content Control
	private int Last_Tap_Content_Id = 0;
	public Button Btn_Today;
	public Button Btn_Weekly;
	public Button Btn_OverAll;
	public Sprite TabSelectedImage;
	public Sprite TabDeselectedImage;
	public Sprite TabSelectedImageToday;
	public Sprite TabDeselectedImageToday;
	
    /// <summary>
    /// The Data_container child, which holds the today, weekly and overall containers.
    /// </summary>
    private Transform leaderboardDataObject;
	/// <summary>
	/// Set once the matching time scope has rows built; Display_Leaderboard_Click shows a tab only
	/// when its flag is set, and otherwise shows the loader.
	/// </summary>
	private bool isTodaydata;
	private bool isWeeklydata;
	private bool isOverAllData;
	
	/// <summary>
	/// Set by the login event before StartLeaderBoardAnimation runs; setLeaderboardScore clears it.
	/// </summary>
	private bool isLoginCalled;
	/// <summary>
	/// Becomes true once a signed-in fetch starts; after that, login events are ignored.
	/// </summary>
	private bool isDataFetch;


	void OnEnable()
	{
		// Registering the event to which will be invoked when login is completed
		bool showPanel = false;

		showPanel =true;

		GameServices.OnLoginResponse += HandleOnLoginResponse;

		if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE)
		{
			// Each mode maps to a fixed LevelNo; survival uses 4 and wreckless uses 3, so the
			// numbers do not follow the order of these branches.
			LevelNo = 1;
			CurrentLevelScore = GamePlay_Guillition.instance.score ;
			CurrentLevelBestScore = GamePlay_Guillition.instance.bestScore ;
		}
		else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE)
		{
			LevelNo = 2;
			CurrentLevelScore = GamePlay_Saw.instance.score ;
			CurrentLevelBestScore = GamePlay_Saw.instance.bestScore ;
		}
		else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE)
		{
			LevelNo = 4;
			CurrentLevelScore = GamePlay_Survival.instance.score ;
			CurrentLevelBestScore = GamePlay_Survival.instance.bestScore ;
		}
		else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE)
		{
			LevelNo = 5;
			CurrentLevelScore = GamePlay_RapidForce.instance.score ;
			CurrentLevelBestScore = GamePlay_RapidForce.instance.bestScore ;
		}
		else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE)
		{
			LevelNo = 6;
			CurrentLevelScore = GamePlay_Transformer.instance.score ;
			CurrentLevelBestScore = GamePlay_Transformer.instance.bestScore ;
		}
		else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE)
		{
			LevelNo = 7;
			CurrentLevelScore = GamePlay_BeaKiller.instance.score ;
			CurrentLevelBestScore = GamePlay_BeaKiller.instance.bestScore ;
		}
		else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE)
		{
			LevelNo = 3;
			CurrentLevelScore = GamePlay_WrecklessMode.instance.score ;
			CurrentLevelBestScore = GamePlay_WrecklessMode.instance.bestScore ;
		}
		
		if (showPanel) 
		{			
			tran_Leaderboard = transform;
			tran_Leaderboard.FindChild ("Dafault_container").gameObject.SetActive (true);
			tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (false);
			tran_Leaderboard.FindChild ("Data_container").gameObject.SetActive (false);
			
			// Cached because every later tab and row lookup searches under Data_container.
			leaderboardDataObject = tran_Leaderboard.FindChild ("Data_container");

			//Setting BestScore
			if(CurrentLevelBestScore == 0)
			{
				tran_Leaderboard.FindChild("Dafault_container/txt-score").GetComponent<Text>().text = CurrentLevelBestScore.ToString();
			}
			else
			{
				tran_Leaderboard.FindChild("Dafault_container/txt-score").GetComponent<Text>().text = CurrentLevelBestScore.ToString("##,#",CultureInfo.InvariantCulture);
			}

			// The tiny delay runs the sign-in check on a later frame rather than inside OnEnable.
			Invoke("StartLeaderBoardAnimation",0.0001f);
		} 
		else 
		{
			gameObject.SetActive (false);
		}
	}

	// Content Control : Today
	public void OnTodayPressed(){
		if (GameController.instance.isTouchAvailable) {
			
			// Tapping the tab that is already selected does nothing; 1 stands for today, 2 for
			// weekly and 3 for overall.
			if (Last_Tap_Content_Id != 1 || Last_Tap_Content_Id == 0) {
				print ("OnTodayPressed..");

				// Touch is blocked for half a second so a quick second tap cannot switch the tab
				// again mid-change.
				GameController.instance.DisableTouchForDelay (0.5f, true);
				
				Btn_Today.image.sprite = TabSelectedImageToday;
				
				Btn_Weekly.image.sprite = TabDeselectedImage;
				Btn_OverAll.image.sprite = TabDeselectedImage;
				
				// The selected tab's label gets a shadow colour distinct from the one shared by
				// the other two labels.
				Btn_Today.transform.FindChild ("Txt_today").GetComponent<Shadow>().effectColor = new Color(0.19607843f, 0.039215688f, 0, 0.39215687f);        
				Btn_Weekly.transform.FindChild ("Txt_weekly").GetComponent<Shadow>().effectColor = new Color(0.37254903f, 0.23137255f, 0.05490196f, 0.39215687f);
				Btn_OverAll.transform.FindChild ("Txt_overall").GetComponent<Shadow>().effectColor = new Color(0.37254903f, 0.23137255f, 0.05490196f, 0.39215687f);
				
				Last_Tap_Content_Id = 1;
				
				// Only switches which list is visible; no new data is fetched.
				Display_Leaderboard_Click (Last_Tap_Content_Id);
			}
		}
	}

	// Content Control : Weekly
	public void OnWeeklyPressed(){
		if (GameController.instance.isTouchAvailable) {
			
			if (Last_Tap_Content_Id != 2 || Last_Tap_Content_Id == 0) {
				print ("OnWeeklyPressed..");
				
				GameController.instance.DisableTouchForDelay (0.5f, true);
				
				Btn_Today.image.sprite = TabDeselectedImageToday;
				
				Btn_Weekly.image.sprite = TabSelectedImage;
				
				Btn_OverAll.image.sprite = TabDeselectedImage;
				
				Btn_Today.transform.FindChild ("Txt_today").GetComponent<Shadow>().effectColor = new Color(0.37254903f, 0.23137255f, 0.05490196f, 0.39215687f);
				Btn_Weekly.transform.FindChild ("Txt_weekly").GetComponent<Shadow>().effectColor = new Color(0.19607843f, 0.039215688f, 0, 0.39215687f);
				Btn_OverAll.transform.FindChild ("Txt_overall").GetComponent<Shadow>().effectColor = new Color(0.37254903f, 0.23137255f, 0.05490196f, 0.39215687f);
				
				Last_Tap_Content_Id = 2;
				
				Display_Leaderboard_Click (Last_Tap_Content_Id);
			}
		}
	}

	// Content Control : Overall
	public void OnOverAllPressed(){
		if (GameController.instance.isTouchAvailable) {
			
			if (Last_Tap_Content_Id != 3 || Last_Tap_Content_Id == 0) {
				print ("OnOverAllPressed..");
				
				GameController.instance.DisableTouchForDelay (0.5f, true);
				
				Btn_Today.image.sprite = TabDeselectedImageToday;
				
				Btn_Weekly.image.sprite = TabDeselectedImage;
				
				Btn_OverAll.image.sprite = TabSelectedImage;
				
				Btn_Today.transform.FindChild ("Txt_today").GetComponent<Shadow>().effectColor = new Color(0.37254903f, 0.23137255f, 0.05490196f, 0.39215687f);
				Btn_Weekly.transform.FindChild ("Txt_weekly").GetComponent<Shadow>().effectColor = new Color(0.37254903f, 0.23137255f, 0.05490196f, 0.39215687f);
				Btn_OverAll.transform.FindChild ("Txt_overall").GetComponent<Shadow>().effectColor = new Color(0.19607843f, 0.039215688f, 0, 0.39215687f);
				
				Last_Tap_Content_Id = 3;
				
				Display_Leaderboard_Click (Last_Tap_Content_Id);
			}
		}
	}

	void OnDisable() 
	{
		// Unsubscribing stops the login event from reaching this panel while it is disabled.
		GameServices.OnLoginResponse -= HandleOnLoginResponse;

		gameObject.SetActive (false);
	}

	// On clicking login button
	public void OnLoginClick () 
	{
		if (GameController.instance.isTouchAvailable) 
		{
			// Checking if the internet connection is available or not
			if (GameController.instance.isInternetAvailable ()) 
			{
				// The sign-in screen is swapped for the loader before the request is sent, so the
				// panel shows progress while waiting.
				isAuthenticated = true;
					
				tran_Leaderboard.FindChild ("Dafault_container").gameObject.SetActive (false);
				tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (true);
					
				GameServices.instance.RequestManager ("displayLeaderboard");
			} 
			else 
			{
				// Without a connection, a localized message is shown and no request is made.
				string commonErrorMsg = LocaleManager.instance.GetLocaleString ("common_msg_1");
				string noteText = LocaleManager.instance.GetLocaleString ("txt_note");

				// Informing the user to connect to an active internet connection
				GameController.instance.ShowMessage (commonErrorMsg, noteText, false, string.Empty);
			}
			
			// Runs in both branches, so any tap on this button blocks touch for 0.5 s.
			GameController.instance.DisableTouchForDelay (0.5f, true);
		}
	}


	void HandleOnLoginResponse (bool isSignedIn, string caller) 
	{
		// The isSignedIn argument is ignored; StartLeaderBoardAnimation checks PlayGameServices
		// again. isSingleDataFetch allows LeaderBoard_Data to call GetLeaderboard_Data on its
		// retries.
		if (!isDataFetch) 
		{
			GameServices.instance.isSingleDataFetch = true;
			isLoginCalled = true;
			StartLeaderBoardAnimation ();
		}
	}


	// Waiting for the Login if taking much time
	void Update_LevelFailed () {
		
		// Called 0.01 s after a signed-out check; if sign-in completed in that gap, the sign-in
		// button is hidden, and the title is set again in both cases.
		if (PlayGameServices.isSignedIn ()) {
			tran_Leaderboard.FindChild ("Dafault_container/btn-googleSignIn").gameObject.SetActive (false);
		}
		
		string googleLoginText = LocaleManager.instance.GetLocaleString ("txt_leaderboard_title_google");


		tran_Leaderboard.FindChild ("Dafault_container/lb_title").GetComponent<Text>().text = googleLoginText;
	}

	void StartLeaderBoardAnimation () 
	{		
		// The result is taken only from PlayGameServices.isSignedIn, not from isAuthenticated.
		isLoginSuccessfully = false;
		
		if (PlayGameServices.isSignedIn ()) {
			isLoginSuccessfully = true;
		}
		else
		{
			tran_Leaderboard.FindChild ("Dafault_container/btn-googleSignIn").gameObject.SetActive (true);

			string googleLoginText = LocaleManager.instance.GetLocaleString ("txt_leaderboard_title_google");
            tran_Leaderboard.FindChild("Dafault_container/lb_title").GetComponent<Text>().text = googleLoginText;
		}
		
		if (isLoginSuccessfully) {

            // This blocks any later login event from starting a second fetch.
            isDataFetch = true;

            tran_Leaderboard.FindChild("Dafault_container").gameObject.SetActive(false);
            tran_Leaderboard.FindChild("Data_container").gameObject.SetActive(true);
            tran_Leaderboard.FindChild("leaderboard/Load").gameObject.SetActive(true);

            StartCoroutine(DataContainerDisplay());
		} else {
            tran_Leaderboard.FindChild("Dafault_container").gameObject.SetActive(true);
            tran_Leaderboard.FindChild("leaderboard/Load").gameObject.SetActive(false);
            tran_Leaderboard.FindChild("Data_container").gameObject.SetActive(false);

			// A signed-out check leaves the default container visible with its sign-in button.
			Invoke("Update_LevelFailed",0.01f);
		}
	}

    /// <summary>
    /// Runs setLeaderboardScore at once; the zero-second yield only ends the coroutine.
    /// </summary>
    IEnumerator DataContainerDisplay()
    {
        setLeaderboardScore();

        yield return new WaitForSeconds(0f);
    }

    // Enabling and disabling leader board content depending on the Id
    void Display_Leaderboard_Click (int Content_Id, bool isEnableCalled = false) {
        // All three lists and the loader are hidden first, so at most one list is visible
        // afterwards.
        leaderboardDataObject.FindChild("today_container").gameObject.SetActive(false);
        leaderboardDataObject.FindChild("weekly_container").gameObject.SetActive(false);
        leaderboardDataObject.FindChild("overall_container").gameObject.SetActive(false);
        tran_Leaderboard.FindChild("leaderboard/Load").gameObject.SetActive(false);

        if (isTodaydata && Content_Id == 1)
        {
            leaderboardDataObject.FindChild("today_container").gameObject.SetActive(true);
            // Resetting the scroll content to zero shows the list from its first row.
            leaderboardDataObject.FindChild("today_container/container").transform.localPosition = Vector3.zero;
        }
        else if (isWeeklydata && Content_Id == 2)
        {
            leaderboardDataObject.FindChild("weekly_container").gameObject.SetActive(true);
            leaderboardDataObject.FindChild("weekly_container/container").transform.localPosition = Vector3.zero;
        }
        else if (isOverAllData && Content_Id == 3)
        {
            leaderboardDataObject.FindChild("overall_container").gameObject.SetActive(true);
            leaderboardDataObject.FindChild("overall_container/container").transform.localPosition = Vector3.zero;
        }
        else 
		{	
            // A tab whose scope has no rows yet shows the loader; Update_FBContainer fills it in
            // later.
            tran_Leaderboard.FindChild("leaderboard/Load").gameObject.SetActive(true);        		
		}
    }

    void setLeaderboardScore()
    {
        int levelScore = 0;
        // int.Parse throws if the stored field is not numeric text.
        levelScore = int.Parse(GameDataManager.instance.getlevelDataField(LevelNo, "bestScore"));

		Debug.LogError("LevelScore : "+levelScore);
		Debug.LogError("CurrentLevelScore : "+CurrentLevelScore);

		// The higher of the stored best and this round's score is submitted. For example, stored
		// 900 and current 750 submits 900.
		if(levelScore > CurrentLevelScore)
		{
			CurrentLevelScore = levelScore;
		}

        string GPS_Id = GameDataManager.GetLeaderboard_MarketPlaceId(LevelNo);

        PlayGameServices.submitScore(GPS_Id, CurrentLevelScore, string.Empty);

        if (isLoginCalled)
        {
            // Both branches fetch; this one also clears isLoginCalled.
            LeaderBoard_Data();
            isLoginCalled = false;
        }
        else
        {
            LeaderBoard_Data();
        }
    }

    void LeaderBoard_Data()
    {
        List<SocialFriendsData> friendList = GameServices.instance.Leaderboard_Fetchdata(LevelNo);
        // An empty list schedules this method again one second later. The loop repeats until
        // GameServices returns at least one row.
        if (friendList.Count > 0)
        {
            DisplayLeaderBoard_Data(friendList);
        }
        else
        {
            Invoke("LeaderBoard_Data", 1f);

            if (GameServices.instance.isSingleDataFetch)
				GameServices.instance.GetLeaderboard_Data(LevelNo);
        }
    }

    void Filled_LeaderBoard_Data(List<SocialFriendsData> Display_Data, Transform rowContainer)
    {
        // Rows are ranked by their level field, highest first, and each row's rank number is its
        // position after this sort.
        Display_Data = Display_Data.OrderByDescending(data => data.level).ToList();
        float pos_val = 0;
        int count_val = 0;
        double previousScore = 0;
        int medalRank = 0;

        // Rows of an earlier fetch are removed before the list is filled again.
        for (int i = 0; i < rowContainer.childCount; i++)
            Destroy(rowContainer.GetChild(i).gameObject);

        foreach (SocialFriendsData data in Display_Data)
        {
            GameObject Row_con = GameController.instance.SpawnUIPrefabsFromResources("Prefabs/Popups/Leaderboard_Container");
            Row_con.name = "GoogleContainer_" + count_val;
            Row_con.transform.parent = rowContainer;
            // Rows sit 200 units apart on x, and the container width grows to match. With three
            // rows, x is 0, 200 and 400, and the width is 600.
            Row_con.transform.localPosition = new Vector3(pos_val, 0, 0);

            RectTransform containerRect = rowContainer.GetComponent<RectTransform>();

            // Only the first word of the name is shown. If it is longer than 11 characters, it is
            // cut to 10 and ".." is added, so a 12-character word shows as 12 characters.
            string shortName = data.name.Split(' ')[0];
            if (shortName.Length > 11)
                shortName = shortName.Substring(0, 10) + "..";

            Row_con.transform.FindChild("name_txt").GetComponent<Text>().text = shortName;
			Row_con.transform.FindChild("troffy").gameObject.SetActive(false);

			// Equal scores share a medal: 500, 500, 400 give medal 1, 1, 2. The first row always
			// counts, since previousScore starts at 0 and scores above 0 differ from it, so the first
			// three distinct scores get medals.
			if(previousScore != data.level)
				medalRank++;

            // Ranks of 4 and above keep the trophy that was hidden just above.
            if (medalRank < 4)
            {
                Row_con.transform.FindChild("troffy").gameObject.SetActive(true);
                if (medalRank == 1)
                {
	                Row_con.transform.FindChild("troffy").GetComponent<Image>().sprite = Madel1;
                }
                else if (medalRank == 2)
                {
	                Row_con.transform.FindChild("troffy").GetComponent<Image>().sprite = Madel2;
                }
                else if (medalRank == 3)
                {
	                Row_con.transform.FindChild("troffy").GetComponent<Image>().sprite = Madel3;
                }
            }

			string scoreText = string.Empty;
            previousScore = data.level;

			if (data.level != 0) {
				// "##,#" turns 1500 into "1,500" in every culture, but it prints nothing for 0,
				// hence the separate branch.
				scoreText = data.level.ToString("##,#",CultureInfo.InvariantCulture);
			} else {
				scoreText = data.level.ToString();	
			}

			Row_con.transform.FindChild("score").GetComponent<Text>().text = scoreText;

            if (data.isImageLoaded)
            {
               	// The row keeps its prefab image until the photo texture has loaded.
               	Row_con.transform.FindChild("FBLevelFRImg").GetComponent<Image>().sprite = Sprite.Create(data.photoTexture, new Rect(0, 0, data.photoTexture.width, data.photoTexture.height), new Vector2(0.5f, 0.5f), 96.0f);
            }
            
            count_val++;

            GamePlayController.instance.SetSize(containerRect, new Vector2(count_val * 200, containerRect.rect.size.y));
            Row_con.transform.FindChild("No").GetComponent<Text>().text = count_val.ToString();
            pos_val = pos_val + 200;
        }
    }
    void DisplayLeaderBoard_Data(List<SocialFriendsData> friendList)
    {
        List<SocialFriendsData> Display_Data = new List<SocialFriendsData>();
        Transform rowContainer = null;

        // Flags are cleared so each scope with rows is rebuilt from this fetch.
        isTodaydata = false;
        isWeeklydata = false;
        isOverAllData = false;

        for (int scope = 0; scope < 3; scope++)
        {
            Display_Data.Clear();
            // timeScope 0, 1 and 2 map to the today, weekly and overall lists.
            Display_Data = friendList.FindAll(f => f.timeScope == scope);

            if (scope == 0 && !isTodaydata)
            {
                if (Display_Data.Count > 0)
                {
                    isTodaydata = true;
                    rowContainer = leaderboardDataObject.FindChild("today_container/container");
                }
            }
            else if (scope == 1 && !isWeeklydata)
            {
                if (Display_Data.Count > 0)
                {
                    isWeeklydata = true;
                    rowContainer = leaderboardDataObject.FindChild("weekly_container/container");
                }
            }
            else if (scope == 2 && !isOverAllData)
            {
                if (Display_Data.Count > 0)
                {
                    isOverAllData = true;
                    rowContainer = leaderboardDataObject.FindChild("overall_container/container");
                }
            }
            else
            {
                Display_Data.Clear();
            }

            // A scope with no rows leaves its container untouched, so its flag stays false.
            if (Display_Data.Count > 0)
            {
                Filled_LeaderBoard_Data(Display_Data, rowContainer);
            }
        }
        tran_Leaderboard.FindChild("leaderboard/Load").gameObject.SetActive(false);

        // After every full rebuild the today tab is selected and shown, whatever tab was chosen
        // before.
        Last_Tap_Content_Id = 1;
        Btn_Today.image.sprite = TabSelectedImageToday;
        Btn_Weekly.image.sprite = TabDeselectedImage;
        Btn_OverAll.image.sprite = TabDeselectedImage;

        Display_Leaderboard_Click(Last_Tap_Content_Id);

        // If any scope came back empty, a three-second retry loop starts for the missing ones.
        if (!isTodaydata || !isWeeklydata || !isOverAllData)
        {
            StartCoroutine("Update_FBContainer");
        }
    }

    public IEnumerator Update_FBContainer()
    {
        // Before each check it waits three seconds, then reads the cached rows for LevelNo again.
        yield return new WaitForSeconds(3f);

        List<SocialFriendsData> google_Data = GameServices.instance.Leaderboard_Fetchdata(LevelNo);

        List<SocialFriendsData> Display_Data = new List<SocialFriendsData>();
        Transform rowContainer = null;
        int filledTabId = 0;

        for (int scope = 0; scope < 3; scope++)
        {
            Display_Data = google_Data.FindAll(f => f.timeScope == scope);
            // Only scopes still flagged as empty are filled; lists already built are not rebuilt.
            if (scope == 0 && !isTodaydata)
            {
                if (Display_Data.Count > 0)
                {
                    isTodaydata = true;
                    filledTabId = 1;
                    rowContainer = leaderboardDataObject.FindChild("today_container/container");
                }
            }
            else if (scope == 1 && !isWeeklydata)
            {
                if (Display_Data.Count > 0)
                {
                    isWeeklydata = true;
                    filledTabId = 2;
                    rowContainer = leaderboardDataObject.FindChild("weekly_container/container");
                }
            }
            else if (scope == 2 && !isOverAllData)
            {
                if (Display_Data.Count > 0)
                {
                    isOverAllData = true;
                    filledTabId = 3;
                    rowContainer = leaderboardDataObject.FindChild("overall_container/container");
                }
            }
            else
            {
                Display_Data.Clear();
            }
            if (Display_Data.Count > 0)
            {
                Filled_LeaderBoard_Data(Display_Data, rowContainer);
                // The visible list is refreshed only when the tab just filled is the selected one.
                if (Last_Tap_Content_Id == filledTabId)
                {
                    Display_Leaderboard_Click(Last_Tap_Content_Id);
                }
            }
        }
        // A new run is started while any scope is still empty, so checks repeat every three
        // seconds until all three scopes have rows.
        if (!isTodaydata || !isWeeklydata || !isOverAllData)
        {
            StopCoroutine("Update_FBContainer");
            StartCoroutine("Update_FBContainer");
        }
    }	
}
