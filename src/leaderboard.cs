/*
 * Shows a three-tab leaderboard (today, weekly, overall) inside a popup. If PlayGameServices
 * reports a signed-in player, scores are read from GameServices; otherwise a login panel is shown,
 * and its button starts a request that is answered through OnLoginResponse. Scores arrive
 * asynchronously, so LeaderBoard_Data polls until any entries exist. DisplayLeaderBoard_Data then
 * builds rows for each scope that has entries, and Update_FBContainer keeps polling every 3 s
 * until all three scopes are filled. The three data flags decide whether a tab shows its rows or
 * the loading indicator.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class leaderboard : MonoBehaviour
{
    private Transform tran_Leaderboard;
    private bool isLoginSuccessfully = false;
    private bool isAuthenticated = false;
	/// <summary>
	/// Tab currently shown: 1 today, 2 weekly, 3 overall. It stays 0 until a tab is picked, so the
	/// first press on any tab goes through.
	/// </summary>
	private int Last_Tap_Content_Id;
	public Button Btn_Today;
	public Button Btn_Weekly;
	public Button Btn_OverAll;
	public Sprite TabSelectedImage;
	public Sprite TabDeselectedImage;
	
	/// <summary>
	/// Same child as tran_Leaderboard; that reference is used for the login and loading panels,
	/// this one for the three tab containers.
	/// </summary>
	private Transform leaderboardDataObject;
	private bool isTodaydata = false;
	private bool isWeeklydata = false;
	private bool isOverAllData = false;
	/// <summary>
	/// Passed to Leaderboard_Fetchdata on every read; this class never changes it.
	/// </summary>
	int LevelNo = 1;
	/// <summary>
	/// Set by a login response, so the next StartLeaderBoardAnimation asks GameServices for fresh
	/// data before reading.
	/// </summary>
	bool isLoginCalled = false;
	/// <summary>
	/// Once the signed-in path has run, later login responses are ignored.
	/// </summary>
	bool isDataFetch = false;

	/// <summary>
	/// Adds 25 placeholder entries per scope to GameServices' list, using timeScope 0 for overall,
	/// 1 for weekly and 2 for today, the same mapping DisplayLeaderBoard_Data uses.
	/// </summary>
	void AddDummyData ()
	{
		SocialFriendsData data;
		for (int i=0; i<25; i++) {
			data = new SocialFriendsData ("player_" + i, "Over_Name_" + (i + 1), Random.Range (1500, 7800), string.Empty, 1, 0);
			GameServices.instance.Leaderboard_data.Add (data);

			data = new SocialFriendsData ("player_" + i, "Week_Name_" + (i + 1), Random.Range (5000, 1000), string.Empty, 1, 1);
			GameServices.instance.Leaderboard_data.Add (data);

			data = new SocialFriendsData ("player_" + i, "Today_Name_" + (i + 1), Random.Range (100, 500), string.Empty, 1, 2);
			GameServices.instance.Leaderboard_data.Add (data);
		}
	}

    void OnEnable()
    {
        GameServices.OnLoginResponse += HandleOnLoginResponse;

        tran_Leaderboard = this.transform.FindChild("leaderboardContainer");
		leaderboardDataObject = this.transform.FindChild("leaderboardContainer");
		// Deferred by a tiny delay, so the sign-in check runs on a later frame instead of inside
		// OnEnable.
		Invoke("StartLeaderBoardAnimation",0.001f);
    }

    public void OnCloseBtnPressed()
    {
        GameController.instance.OnCloseButtonPressed(true);
    }

    public void OnGoogleSignInButtonPressed()
    {
        print("OnGoogleSignInButtonPressed..");
        // The login runs half a second later, and touch is disabled for the same half second.
        Invoke("OnLoginClick", 0.5f);
		GameController.instance.DisableTouchForDelay (0.5f);
    }
	
	public void OnTodayPressed()
	{
		// Ignores the press while touch is blocked or when this tab is already shown; the other
		// two tab handlers follow the same pattern.
		if(GameController.instance.isTouchAvailable && Last_Tap_Content_Id != 1)
		{
			print("OnTodayPressed..");
			GameController.instance.DisableTouchForDelay (0.5f);
			Btn_Today.image.sprite = TabSelectedImage;
			Btn_Weekly.image.sprite = TabDeselectedImage;
			Btn_OverAll.image.sprite = TabDeselectedImage;
			Last_Tap_Content_Id = 1;
			Display_Leaderboard_Click(1);
		}
	}
	
	public void OnWeeklyPressed()
	{
		if(GameController.instance.isTouchAvailable && Last_Tap_Content_Id != 2)
		{
			print("OnWeeklyPressed..");
			GameController.instance.DisableTouchForDelay (0.5f);
			Btn_Today.image.sprite = TabDeselectedImage;
			Btn_Weekly.image.sprite = TabSelectedImage;
			Btn_OverAll.image.sprite = TabDeselectedImage;
			Last_Tap_Content_Id = 2;
			Display_Leaderboard_Click(2);
		}
	}
	
	public void OnOverAllPressed()
	{
		if(GameController.instance.isTouchAvailable && Last_Tap_Content_Id != 3)
		{
			print("OnOverAllPressed..");
			GameController.instance.DisableTouchForDelay (0.5f);
			Btn_Today.image.sprite = TabDeselectedImage;
			Btn_Weekly.image.sprite = TabDeselectedImage;
			Btn_OverAll.image.sprite = TabSelectedImage;
			Last_Tap_Content_Id = 3;
			Display_Leaderboard_Click(3);
		}
	}

    void OnDisable()
    {
        GameServices.OnLoginResponse -= HandleOnLoginResponse;
        gameObject.SetActive(false);
    }

    void OnLoginClick()
    {
        // Hides the login panel and passes the request to GameServices; rows are filled later
        // through this class's OnLoginResponse subscription.
        if (GameController.instance.isInternetAvailable())
        {
            isAuthenticated = true;
            tran_Leaderboard.FindChild("LoginContainer").gameObject.SetActive(false);
            GameServices.instance.RequestManager("displayLeaderboard");
        }
        else
        {
            // Offline: a localized note is shown instead and no request is made.
            string Msg = LocaleManager.instance.GetLocaleString("common_msg_1");
            string HeaderMsg = LocaleManager.instance.GetLocaleString("txt_note");
            GameController.instance.ShowMessage(Msg, HeaderMsg);
        }
    }

    void HandleOnLoginResponse(bool isSignedIn, string caller)
    {
		// Both arguments are ignored. Any response before data has been fetched turns on
		// single-fetch mode and reruns the sign-in check with a fresh fetch.
		if (!isDataFetch)
		{
			GameServices.instance.isSingleDataFetch = true;
			isLoginCalled = true;
			StartLeaderBoardAnimation();
		}
	}
	
	
	/// <summary>
	/// Chooses between the data view and the login panel from the current sign-in state; it runs
	/// once from OnEnable and again on a login response.
	/// </summary>
	void StartLeaderBoardAnimation()
	{
		isLoginSuccessfully = false;
		if(PlayGameServices.isSignedIn())
		{
			isLoginSuccessfully = true;
		}
		if(isLoginSuccessfully){
			isDataFetch = true;
			{
				tran_Leaderboard.FindChild ("LoginContainer").gameObject.SetActive(false);
				tran_Leaderboard.FindChild ("Load").gameObject.SetActive(true);
			}
			// After a login response, fresh data is requested and given 1 s before the first read;
			// otherwise whatever GameServices already holds is read at once.
			if(isLoginCalled)
			{ 
				GameServices.instance.Fatch_Leaderboard_Data();
				Invoke ("LeaderBoard_Data",1f);
				isLoginCalled = false;
			}
			else
			{
				LeaderBoard_Data();
			}
			
			Btn_OverAll.gameObject.SetActive(true);
			Btn_Today.gameObject.SetActive(true);
			Btn_Weekly.gameObject.SetActive(true);
		}else{
		
			tran_Leaderboard.FindChild ("LoginContainer").gameObject.SetActive(true);
			tran_Leaderboard.FindChild ("Load").gameObject.SetActive(false);
			
			Btn_OverAll.gameObject.SetActive(false);
			Btn_Today.gameObject.SetActive(false);
			Btn_Weekly.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hides all three tab containers and the loader, then shows only the requested tab if its rows
	/// exist, resetting its scroll content to the top. A tab with no rows yet shows the loading
	/// indicator instead.
	/// </summary>
	void Display_Leaderboard_Click(int Content_Id, bool isEnableCalled = false)
	{
		{
			leaderboardDataObject.FindChild("today_container").gameObject.SetActive(false);
			leaderboardDataObject.FindChild("weekly_container").gameObject.SetActive(false);
			leaderboardDataObject.FindChild("overall_container").gameObject.SetActive(false);

			tran_Leaderboard.FindChild("Load").gameObject.SetActive(false);

			if( isTodaydata && Content_Id == 1)
			{
				leaderboardDataObject.FindChild ("today_container").gameObject.SetActive(true);
				leaderboardDataObject.FindChild ("today_container/container").transform.localPosition = Vector3.zero;
			}else if( isWeeklydata && Content_Id == 2)
			{
				leaderboardDataObject.FindChild ("weekly_container").gameObject.SetActive(true);
				leaderboardDataObject.FindChild ("weekly_container/container").transform.localPosition = Vector3.zero;
			}else if( isOverAllData && Content_Id == 3)
			{
				leaderboardDataObject.FindChild ("overall_container").gameObject.SetActive(true);
				leaderboardDataObject.FindChild ("overall_container/container").transform.localPosition = Vector3.zero;
			}
			else
			{
				tran_Leaderboard.FindChild("Load").gameObject.SetActive(true);
			}
		}
	}
	
	
	void LeaderBoard_Data()
	{
		List<SocialFriendsData> friendList = GameServices.instance.Leaderboard_Fetchdata (LevelNo);
		// An empty result means data has not arrived yet. The read is retried every 1.5 s, and in
		// single-fetch mode the fetch is also re-requested each time.
		if (friendList.Count > 0)
		{
			DisplayLeaderBoard_Data(friendList);
			
		}
		else
		{
			Invoke ("LeaderBoard_Data",1.5f);
			if(GameServices.instance.isSingleDataFetch){
			GameServices.instance.Fatch_Leaderboard_Data();
			}
		}
	}
	
	
	/// <summary>
	/// Sorts entries by level, highest first, and stacks one row prefab per entry 120 units apart
	/// from y = -140. The container height grows to count × 120 so it can scroll; for example,
	/// three entries sit at -140, -260 and -380 in a container 360 tall.
	/// </summary>
	void Filled_LeaderBoard_Data(List<SocialFriendsData> Display_Data, Transform rowContainer)
	{
		Display_Data = Display_Data.OrderByDescending(data => data.level).ToList();
		float newY = -140;
		int count = 0;
		rowContainer.localPosition = Vector3.zero;
		foreach (SocialFriendsData data in Display_Data)
		{
			GameObject row = GameController.instance.SpawnUIWindowFromResources("Prefabs/Popups/Leaderboard_No");
			row.name = "GoogleContainer_" + count;
			row.transform.parent = rowContainer;
			row.transform.localPosition = new Vector3(0, newY, 0);
			RectTransform containerRect = rowContainer.GetComponent<RectTransform>();
			
			// Only the first space-separated word of the name is shown; a name without spaces is
			// shown whole.
			string firstName = data.name.Split(new char[] { ' ' })[0];
			row.transform.FindChild("Text-Name").GetComponent<Text>().text = firstName;
			string scoreText = string.Empty;
			// The "##,#" format groups thousands (7800 becomes "7,800") but yields an empty string
			// for zero, so zero is printed plainly.
			if (data.level != 0)
			{
				scoreText = data.level.ToString("##,#", CultureInfo.InvariantCulture);
			}
			else
			{
				scoreText = data.level.ToString();
			}
			row.transform.FindChild("Text-Score").GetComponent<Text>().text = scoreText;
			if (data.isImageLoaded)
			{
				// Builds a sprite over the whole downloaded photo, centre pivot, 96 pixels per
				// unit; rows without a loaded image keep the prefab's picture.
				row.transform.FindChild("Image-Character").GetComponent<Image>().sprite = Sprite.Create(data.photoTexture,new Rect(0,0,data.photoTexture.width,data.photoTexture.height),new Vector2(0.5f,0.5f), 96);
			}
			count++;
			
			GamePlayController.instance.SetSize(containerRect, new Vector2(containerRect.rect.size.x, count * 120));
			newY -= 120;
		}
	}
	
	/// <summary>
	/// Splits the list by timeScope (0 overall, 1 weekly, 2 today) and builds rows for each
	/// non-empty scope, then opens the Today tab. The flags are reset first; any scope still empty
	/// starts Update_FBContainer to wait for it.
	/// </summary>
	void DisplayLeaderBoard_Data (List<SocialFriendsData> friendList)
	{
		List<SocialFriendsData> Display_Data = new List<SocialFriendsData> ();
		Transform rowContainer = null;
		isTodaydata = false;
		isWeeklydata = false;
		isOverAllData = false;
		for (int scope = 0; scope < 3; scope ++)
		{
			Display_Data.Clear ();
			Display_Data = friendList.FindAll (f => f.timeScope == scope);
			
			if (scope == 0 && !isOverAllData)
			{
				if (Display_Data.Count > 0)
				{
					isOverAllData = true;
					rowContainer = leaderboardDataObject.FindChild ("overall_container/container");
				}
			}
			else if (scope == 1 && !isWeeklydata)
			{
				if (Display_Data.Count > 0)
				{
					isWeeklydata = true;
					rowContainer = leaderboardDataObject.FindChild ("weekly_container/container");
				}
			}
			else if (scope == 2 && !isTodaydata)
			{
				if (Display_Data.Count > 0)
				{
					isTodaydata = true;
					rowContainer = leaderboardDataObject.FindChild ("today_container/container");
				}
			}
			else
			{
				Display_Data.Clear();
			}
			
			if (Display_Data.Count > 0)
			{
				Filled_LeaderBoard_Data (Display_Data, rowContainer);
			}
		}

		tran_Leaderboard.FindChild("Load").gameObject.SetActive(false);
		Last_Tap_Content_Id = 1;
		Btn_Today.image.sprite = TabSelectedImage;
		Btn_Weekly.image.sprite = TabDeselectedImage;
		Btn_OverAll.image.sprite = TabDeselectedImage;
		Display_Leaderboard_Click(1);

		if(!isTodaydata || !isWeeklydata || !isOverAllData)
		{
			StartCoroutine("Update_FBContainer");
		}
	}
	
	/// <summary>
	/// Every 3 s it re-reads GameServices and fills only the scopes that are still empty, leaving
	/// built tabs alone. If the tab being viewed just got rows, it is redrawn so its loader
	/// disappears.
	/// </summary>
	public IEnumerator Update_FBContainer()
	{
		yield return new WaitForSeconds(3f);
		List<SocialFriendsData> google_Data = GameServices.instance.Leaderboard_Fetchdata (LevelNo);
		List<SocialFriendsData> Display_Data = new List<SocialFriendsData> ();
		Transform rowContainer = null;
		int filledTabId = 0;
		for (int scope = 0; scope < 3; scope++)
		{
			Display_Data = google_Data.FindAll (f => f.timeScope == scope);
			
			if (scope == 0 && !isOverAllData)
			{
				if (Display_Data.Count > 0) 
				{
					isOverAllData = true;
					filledTabId = 3;
					rowContainer = leaderboardDataObject.FindChild ("overall_container/container");
				}
			} 
			else if (scope == 1 && !isWeeklydata) 
			{
				if (Display_Data.Count > 0) 
				{
					isWeeklydata = true;
					filledTabId = 2;
					rowContainer = leaderboardDataObject.FindChild ("weekly_container/container");
				}
			} 
			else if (scope == 2 && !isTodaydata) 
			{
				if (Display_Data.Count > 0) 
				{
					isTodaydata = true;
					filledTabId = 1;
					rowContainer = leaderboardDataObject.FindChild ("today_container/container");
				}
			} 
			else 
			{
				Display_Data.Clear ();
			}
			
			if (Display_Data.Count > 0)
			{
				Filled_LeaderBoard_Data (Display_Data, rowContainer);
				// filledTabId maps the scope to its tab id (overall 3, weekly 2, today 1), so it
				// can be compared with the tab on screen.
				if(Last_Tap_Content_Id == filledTabId)
				{
					Display_Leaderboard_Click(Last_Tap_Content_Id);
				}
			}
		}
		if(!isTodaydata || !isWeeklydata || !isOverAllData)
		{
			// Stops every coroutine of this name, including this one, then starts a fresh one, so
			// one polling loop goes on until all three flags are set.
			StopCoroutine("Update_FBContainer");
			StartCoroutine("Update_FBContainer");
		}
	}
}
