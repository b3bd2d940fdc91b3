/*
 * Runs the game-over screen: on creation it counts game-overs in PlayerPrefs, and on enable it may
 * show an interstitial ad and pauses play. Start reads the finished mode's score and stored best
 * score, submits the score to that mode's leaderboard, shows both numbers and starts a short
 * finger animation. The button handlers either leave for the main menu, restart the current mode,
 * or open sharing, achievements and leaderboards. Every handler first checks
 * GameController.instance.isTouchAvailable, and most then lock touch for a short delay so a second
 * tap is ignored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class gameOver : MonoBehaviour {
	/// <summary>
	/// Singleton reference, set by the first instance to wake; later copies destroy their own
	/// GameObject in Awake.
	/// </summary>
	public static gameOver instance = null;
	public Text txtScore;
	public Text txtBestScore;
	/// <summary>
	/// Score of the run that just ended, copied from the active mode in Start and reused later in
	/// the share text.
	/// </summary>
	private int Score;


	public GameObject gamecenterBtn;
	public GameObject googleSignInBtn;
	/// <summary>
	/// Vertical distance that FingerAnim moves FingerImg: 2.5 for Saw and Guillotine modes, and 2.2
	/// for every other mode.
	/// </summary>
	private float FingerImgPos = 2.5f;
	public GameObject FingerImg;
	/// <summary>
	/// Leaderboard group that Start moves down when no banner ad is shown.
	/// </summary>
	public GameObject main_leaderboard;

    /// <summary>
    /// Alternate finger sprite that Guillotine and Saw modes show when their gameplay instance
    /// reports missingChanse.
    /// </summary>
    public Sprite FingerImg1;
    /// <summary>
    /// Total number of game-overs, persisted under the "GameOverCount" key so the count carries
    /// across sessions.
    /// </summary>
    private int  GameOverCount;

    /// <summary>
    /// Created lazily by Start or PostHandler1, so its setup calls run only while it is still null.
    /// </summary>
    private UtilityPack utilityPack;
	
	/// <summary>
	/// Unity calls Awake before OnEnable, so the counter is already incremented when OnEnable
	/// checks it for the ad schedule.
	/// </summary>
	void Awake () {
		if(instance == null)
			instance = this;
		else
			Destroy(this.gameObject);

		gamecenterBtn.SetActive(false);

        // Reads the stored total, adds one, and writes it back; for example, a stored 9 becomes 10
        // for this screen.
        GameOverCount = PlayerPrefs.GetInt ("GameOverCount", 0);
        GameOverCount++;
        PlayerPrefs.SetInt ("GameOverCount", GameOverCount);
    }
	
	/// <summary>
	/// An interstitial shows on the 3rd, 10th and 25th game-over, and after that on each multiple
	/// of 15 (30, 45, 60 …). It shows only when RemoveAds is 0; a count of 26 or 40 shows nothing.
	/// </summary>
	void OnEnable () {
        if (GameOverCount == 3 || GameOverCount == 10 || GameOverCount == 25 || (GameOverCount > 25 && ((GameOverCount % 15) == 0))) {
            if (GameController.RemoveAds == 0) {
                FrequencyManager.instance.ShowInterstitial (0f);
            }
        }
		// Pauses play while this screen is up; OnDisable clears isGamePaused again, and the
		// try-again path sets isGamePlay back to true.
		GameController.instance.isGamePaused = true;
		GameController.instance.isGamePlay = false;
	}

	/// <summary>
	/// Undoes what enabling and Start set up: removes the banner ad, clears the pause flag and
	/// stops the finger animation.
	/// </summary>
	void OnDisable () {
		GameController.instance.BannerAdRemove ();
		GameController.instance.isGamePaused = false;
		// The string overload can stop only coroutines started by name, which is why Start
		// launches FingerAnim with StartCoroutine("FingerAnim").
		StopCoroutine("FingerAnim");
	}
	
	/// <summary>
	/// Runs once, after Awake and the first OnEnable, so the values it reads come from the mode
	/// that was active when the screen first appeared.
	/// </summary>
	void Start () {
        if (GameController.RemoveAds == 0)
        {
            GameController.instance.BannerAdShow(0.01f);
        }
        else
        {
            // With ads removed there is no banner, so the leaderboard group moves 90 units down in
            // local y to take the free space.
            main_leaderboard.transform.localPosition = new Vector3(main_leaderboard.transform.localPosition.x, main_leaderboard.transform.localPosition.y - 90, main_leaderboard.transform.localPosition.z);
        }
        // Default best score; Guillotine mode reads the same key again, and each other mode
        // replaces it with its own key.
        int BestScore = PlayerPrefs.GetInt ("classicBestScore", 0);
		Score = 0;
        string LeaderBoardID = string.Empty;
		// Each case reads that mode's best-score key and the score from its gameplay singleton,
		// then submits the score to the leaderboard ID that GameDataManager returns for the mode's
		// index. A mode not listed here keeps Score at 0 and submits nothing.
		switch(GamePlayController.CurrentGameMode) {
		case GamePlayController.GameMode.GUILLITION_MODE:
			// Guillotine and Saw modes keep the finger sprite unless missingChanse is set, in
			// which case FingerImg1 is used.
			if(GamePlay_Guillition.instance.missingChanse)
				FingerImg.GetComponent<Image>().sprite = FingerImg1;
            BestScore = PlayerPrefs.GetInt ("classicBestScore", 0);
			Score = GamePlay_Guillition.instance.score;
                LeaderBoardID = GameDataManager.GetLeaderboard_MarketPlaceId(1);
            PlayGameServices.submitScore (LeaderBoardID, Score, string.Empty);
			break;
		case GamePlayController.GameMode.SAW_MODE:
			if(GamePlay_Saw.instance.missingChanse)
				FingerImg.GetComponent<Image>().sprite = FingerImg1;
            BestScore = PlayerPrefs.GetInt ("SawBestScore", 0);
			Score = GamePlay_Saw.instance.score;
                LeaderBoardID = GameDataManager.GetLeaderboard_MarketPlaceId(2);
            PlayGameServices.submitScore (LeaderBoardID, Score, string.Empty);
			break;
		case GamePlayController.GameMode.SURVIVAL_MODE:
			// Character modes replace the finger with the character's current sprite and resize it
			// to 130 by 170 to fit that art.
			FingerImg.GetComponent<Image>().sprite = GamePlay_Survival.instance.spriteRendererCharacter.sprite;
			GamePlayController.instance.SetWidth(FingerImg.GetComponent<RectTransform>(), 130f );
			GamePlayController.instance.SetHeight(FingerImg.GetComponent<RectTransform>(), 170f );
			BestScore = PlayerPrefs.GetInt ("SurvivalBestScore", 0);
			Score = GamePlay_Survival.instance.score;
                LeaderBoardID = GameDataManager.GetLeaderboard_MarketPlaceId(4);
			PlayGameServices.submitScore (LeaderBoardID, Score, string.Empty);
			break;
		case GamePlayController.GameMode.RAPIDFORECE_MODE:
			FingerImg.GetComponent<Image>().sprite = GamePlay_RapidForce.instance.spriteRendererCharacter.sprite;
			GamePlayController.instance.SetWidth(FingerImg.GetComponent<RectTransform>(), 130f );
			GamePlayController.instance.SetHeight(FingerImg.GetComponent<RectTransform>(), 170f );
			BestScore = PlayerPrefs.GetInt ("RapidForceBestScore", 0);
			Score = GamePlay_RapidForce.instance.score;
                LeaderBoardID = GameDataManager.GetLeaderboard_MarketPlaceId(5);
			PlayGameServices.submitScore (LeaderBoardID, Score, string.Empty);
			break;
		case GamePlayController.GameMode.TRANSFORMER_MODE:
			FingerImg.GetComponent<Image>().sprite = GamePlay_Transformer.instance.spriteRendererCharacter.sprite;
			GamePlayController.instance.SetWidth(FingerImg.GetComponent<RectTransform>(), 130f );
			GamePlayController.instance.SetHeight(FingerImg.GetComponent<RectTransform>(), 170f );
			BestScore = PlayerPrefs.GetInt ("TransformerBestScore", 0);
			Score = GamePlay_Transformer.instance.score;
                LeaderBoardID = GameDataManager.GetLeaderboard_MarketPlaceId(6);
			PlayGameServices.submitScore (LeaderBoardID, Score, string.Empty);
			break;
		case GamePlayController.GameMode.BE_A_KILLER_MODE:
			FingerImg.GetComponent<Image>().sprite = GamePlay_BeaKiller.instance.spriteRendererCharacter.sprite;
			GamePlayController.instance.SetWidth(FingerImg.GetComponent<RectTransform>(), 130f );
			GamePlayController.instance.SetHeight(FingerImg.GetComponent<RectTransform>(), 170f );
			BestScore = PlayerPrefs.GetInt ("BeaKillerBestScore", 0);
			Score = GamePlay_BeaKiller.instance.score;
                LeaderBoardID = GameDataManager.GetLeaderboard_MarketPlaceId(7);
			PlayGameServices.submitScore (LeaderBoardID, Score, string.Empty);
			break;
		case GamePlayController.GameMode.WRECKLESS_MODE:
			FingerImg.GetComponent<Image>().sprite = GamePlay_WrecklessMode.instance.spriteRendererCharacter.sprite;
			GamePlayController.instance.SetWidth(FingerImg.GetComponent<RectTransform>(), 130f );
			GamePlayController.instance.SetHeight(FingerImg.GetComponent<RectTransform>(), 170f );
			BestScore = PlayerPrefs.GetInt ("WrecklessBestScore", 0);
			Score = GamePlay_WrecklessMode.instance.score;
                LeaderBoardID = GameDataManager.GetLeaderboard_MarketPlaceId(3);
			PlayGameServices.submitScore (LeaderBoardID, Score, string.Empty);
			break;
		}
		// Only shows the stored best score; this screen never writes a best score back.
		txtBestScore.text = BestScore.ToString ();
		txtScore.text = Score.ToString();
		// Started by name so that OnDisable can stop it with StopCoroutine("FingerAnim").
		StartCoroutine ("FingerAnim");
		// Prepares UtilityPack only once per screen instance; InitializeImmersiveMode is called
		// right after init, in that order.
		if (utilityPack == null) {	
			utilityPack = UtilityPack.getInstance ();
			utilityPack.init ();
			utilityPack.InitializeImmersiveMode ();
		}
	}
	
	IEnumerator SpotAdShow()
	{
		yield return new WaitForSeconds(0.1f);
	}
	
	/// <summary>
	/// Picks the move distance for the current mode, waits half a second, then slides the finger
	/// image up over half a second at a linear pace.
	/// </summary>
	IEnumerator FingerAnim()
	{
		if(GamePlayController.CurrentGameMode != GamePlayController.GameMode.SAW_MODE && GamePlayController.CurrentGameMode != GamePlayController.GameMode.GUILLITION_MODE)
			FingerImgPos = 2.2f ;
		yield return new WaitForSeconds(0.5f);
		// MoveBy is relative, so the image ends FingerImgPos units above wherever it was placed in
		// the layout.
		iTween.MoveBy(FingerImg, iTween.Hash("y", FingerImgPos, "time", 0.5f, "easeType", iTween.EaseType.linear));
	}
	
	
	
	/// <summary>
	/// Returns to the main menu from whichever mode is active. Each branch looks up that mode's
	/// screen object by name and, when found, pops the current screen, spawns and pushes the main
	/// menu, and tweens the two screens. The branch then despawns the mode's screen.
	/// </summary>
	public void OnMenuButtonPressed()
	{
		if (GameController.instance.isTouchAvailable) {
			GameController.instance.OnCloseButtonPressed (true);
			// Touch stays locked for half a second so the screen change cannot be triggered twice.
			GameController.instance.DisableTouchForDelay (0.5f, true);
			
			// Guillotine mode may be shown under either of two object names, so "GUI_Guillotine"
			// is tried first and "GamePlay_Guillition" second.
			if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE) {
				if (GameObject.Find ("GUI_Guillotine") != null) {
					GameController.instance.PopScreeen ();
					// The menu is spawned and its prefab path pushed onto GameController's screen
					// stack after the current entry is popped.
					GameObject menu = GameController.instance.SpawnUIScreenFromResources ("Prefabs/MainMenu", true);
					GameObject gameScreen = GameObject.Find ("GUI_Guillotine");
					GameController.instance.PushScreen ("Prefabs/MainMenu");
					
					// The game screen slides to x = -6.7 while the menu comes in from x = 6.7; the
					// 0.01 s duration makes this almost instant, and ignoretimescale keeps the
					// tweens running whatever Time.timeScale is.
					iTween.MoveTo (gameScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
					iTween.MoveFrom (menu, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
					// Despawns the Guillotine screen after the tweens have been set up on it.
					GameController.instance.DespawnUIScreen (GameObject.Find ("GUI_Guillotine").transform);
				} else {
					if (GameObject.Find ("GamePlay_Guillition") != null) {
						GameController.instance.PopScreeen ();
						GameObject menu = GameController.instance.SpawnUIScreenFromResources ("Prefabs/MainMenu", true);
						GameObject gameScreen = GameObject.Find ("GamePlay_Guillition");
						GameController.instance.PushScreen ("Prefabs/MainMenu");
						
						iTween.MoveTo (gameScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
						iTween.MoveFrom (menu, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
					}
					GameController.instance.DespawnUIScreen (GameObject.Find ("GamePlay_Guillition").transform);
				}
			} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE) {
				// Saw mode repeats the Guillotine steps with the "GamePlay_Saw" object.
				if (GameObject.Find ("GamePlay_Saw") != null) {
					GameController.instance.PopScreeen ();
					
					GameObject menu = GameController.instance.SpawnUIScreenFromResources ("Prefabs/MainMenu", true);
					GameObject gameScreen = GameObject.Find ("GamePlay_Saw");
					GameController.instance.PushScreen ("Prefabs/MainMenu");
					
					iTween.MoveTo (gameScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
					iTween.MoveFrom (menu, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 

				}
				
				GameController.instance.DespawnUIScreen (GameObject.Find ("GamePlay_Saw").transform);
			} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE) {
				if (GameObject.Find ("GamePlay_Survival") != null) {
					GameController.instance.PopScreeen ();
					GameObject menu = GameController.instance.SpawnUIScreenFromResources ("Prefabs/MainMenu", true);
					GameObject gameScreen = GameObject.Find ("GamePlay_Survival");
					GameController.instance.PushScreen ("Prefabs/MainMenu");
					
					iTween.MoveTo (gameScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
					iTween.MoveFrom (menu, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
				}
				
				GameController.instance.DespawnUIScreen (GameObject.Find ("GamePlay_Survival").transform);
			} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE) {
				if (GameObject.Find ("GamePlay_RapidForce") != null) {
					GameController.instance.PopScreeen ();
					GameObject menu = GameController.instance.SpawnUIScreenFromResources ("Prefabs/MainMenu", true);
					GameObject gameScreen = GameObject.Find ("GamePlay_RapidForce");
					GameController.instance.PushScreen ("Prefabs/MainMenu");
					
					iTween.MoveTo (gameScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
					iTween.MoveFrom (menu, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
				}
				
				GameController.instance.DespawnUIScreen (GameObject.Find ("GamePlay_RapidForce").transform);
			} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE) {
				if (GameObject.Find ("GamePlay_Transformer") != null) {
					GameController.instance.PopScreeen ();
					GameObject menu = GameController.instance.SpawnUIScreenFromResources ("Prefabs/MainMenu", true);
					GameObject gameScreen = GameObject.Find ("GamePlay_Transformer");
					GameController.instance.PushScreen ("Prefabs/MainMenu");
					
					iTween.MoveTo (gameScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
					iTween.MoveFrom (menu, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
				}
				
				GameController.instance.DespawnUIScreen (GameObject.Find ("GamePlay_Transformer").transform);
			} else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE) {
				if (GameObject.Find ("GamePlay_BeaKiller") != null) {
					GameController.instance.PopScreeen ();
					GameObject menu = GameController.instance.SpawnUIScreenFromResources ("Prefabs/MainMenu", true);
					GameObject gameScreen = GameObject.Find ("GamePlay_BeaKiller");
					GameController.instance.PushScreen ("Prefabs/MainMenu");
					
					iTween.MoveTo (gameScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
					iTween.MoveFrom (menu, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true)); 
				}
				
				GameController.instance.DespawnUIScreen (GameObject.Find ("GamePlay_BeaKiller").transform);
			}
            else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE) {
                if (GameObject.Find("GamePlay_WrecklessMode") != null) {
                    GameController.instance.PopScreeen();
                    GameObject menu = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainMenu", true);
                    GameObject gameScreen = GameObject.Find("GamePlay_WrecklessMode");
                    GameController.instance.PushScreen("Prefabs/MainMenu");

                    iTween.MoveTo(gameScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                    iTween.MoveFrom(menu, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                }
                GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_WrecklessMode").transform);
            }
        }
	}
	
	/// <summary>
	/// Restarts the current mode through a coroutine, so the close call happens before the short
	/// wait.
	/// </summary>
	public void OnTryAgainButtonPressed()
	{
		if (GameController.instance.isTouchAvailable) {
			StartCoroutine (OnTryAgainButton ());
        }
	}
	
	/// <summary>
	/// Closes this screen, waits 0.01 seconds, sets isGamePlay back to true, then calls retryGame
	/// on the singleton of the active mode; if no listed mode matches, nothing is retried.
	/// </summary>
	IEnumerator OnTryAgainButton()
	{
		GameController.instance.OnCloseButtonPressed (true);
		
		yield return new WaitForSeconds(0.01f);
		GameController.instance.isGamePlay = true;
		if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE) {
			// Both branches retry the Guillotine mode.
			if (GameObject.Find ("GUI_Guillotine") != null) {
				GamePlay_Guillition.instance.retryGame ();
			} else {
				GamePlay_Guillition.instance.retryGame();
			}
			
		} else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE) {
			GamePlay_Saw.instance.retryGame();
		} else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE) {
			GamePlay_Survival.instance.retryGame();
		} else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE) {
			GamePlay_RapidForce.instance.retryGame();
		} else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE) {
			GamePlay_Transformer.instance.retryGame();
		} else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE) {
			GamePlay_BeaKiller.instance.retryGame();
        } else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE) {
            GamePlay_WrecklessMode.instance.retryGame();
        }
    }
	
	/// <summary>
	/// Logs touch and recording-permission state; when both are true it only locks touch for half a
	/// second.
	/// </summary>
	public void OnPlayVideoPressed()
	{
		Debug.LogError ("OnPlayVideoPressed ....."+GameController.instance.isTouchAvailable + " : " + GameController.instance.recordingPermissionGranted);
		if(GameController.instance.isTouchAvailable && GameController.instance.recordingPermissionGranted) {
			GameController.instance.DisableTouchForDelay(0.5f, true);
		}
	}
	
	
	
	/// <summary>
	/// When online it goes to the sharing flow, and otherwise it shows the localized "common_msg_1"
	/// message with the "txt_note" note.
	/// </summary>
	public void OnShareButtonPressed()
	{
		if(GameController.instance.isTouchAvailable) {
			
			GameController.instance.DisableTouchForDelay(0.5f, true);
			if(GameController.instance.isInternetAvailable()) {
				btnFBShare();
			} else {
				
				string msg = "";
                string instruction = "";

				msg = LocaleManager.instance.GetLocaleString ("common_msg_1");
				instruction = LocaleManager.instance.GetLocaleString ("txt_note");
				GameController.instance.ShowMessage(msg, instruction, false, string.Empty); 
			}
		}
	}
	
	
	
	/// <summary>
	/// Asks FacebookHelper to log in and, on success, calls btnFBShare again, which then finds the
	/// user logged in and posts.
	/// </summary>
	void FBLogin() {
		FacebookHelper.instance.Login (delegate(bool isLoggedIn) {
			if(isLoggedIn) {
				btnFBShare();
			}
		});
	}
	
	/// <summary>
	/// Checks the connection again, then either builds and posts the share dialog or starts a login
	/// that returns here on success. With no connection it does nothing, without any message.
	/// </summary>
	void btnFBShare() {
		if(GameController.instance.isInternetAvailable()) {
			if(FacebookHelper.instance.isUserLoggedIn()) {
					
					// Guillotine labels are the defaults, so a mode that matches no branch below
					// still gets a filled-in post.
					string Game_Type = "Guillotine Mode";
					string Share_Image = "https://media.fingergame.example/serverdata/finger_slayer/fbpost/Guillotine_Mode.png";
					
					if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE) {
						Game_Type = "Guillotine Mode";
						Share_Image = "https://media.fingergame.example/serverdata/finger_slayer/fbpost/Guillotine_Mode.png";
					} else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE) {
						Game_Type = "Saw Mode";
						Share_Image ="https://media.fingergame.example/serverdata/finger_slayer/fbpost/Saw_Mode.png";
					} else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE) {
						// Wreckless mode is labeled "Fun Mode" in the shared post.
						Game_Type = "Fun Mode";
						Share_Image ="https://media.fingergame.example/serverdata/finger_slayer/fbpost/Fun_Mode.png";
					} else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE) {
						Game_Type = "Survival Mode";
						Share_Image ="https://media.fingergame.example/serverdata/finger_slayer/fbpost/Survival_Mode.png";
					} else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE) {
						Game_Type = "Rapidforce Mode";
						Share_Image ="https://media.fingergame.example/serverdata/finger_slayer/fbpost/Rapidforce_Mode.png";
					} else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE) {
						Game_Type = "Transformer Mode";
						Share_Image ="https://media.fingergame.example/serverdata/finger_slayer/fbpost/Transformer_Mode.png";
					} else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE) {
						Game_Type = "Be A Killer Mode";
						Share_Image ="https://media.fingergame.example/serverdata/finger_slayer/fbpost/Be_A_Killer_Mode.png";
					}
				
                     string description = "I just scored " + Score + " points in "+ Game_Type+" of Finger Slayer.";
                    
					string title = "Can you beat my score?";
					
					string link = "https://play.google.com/store/apps/details?id=com.lannolin.fingerslayer";
					
					// PostHandler1 is passed as the callback that runs when the dialog finishes.
					FacebookHelper.instance.facebookInstance.PostDialog(link, title, Share_Image , description , PostHandler1);
				
			} else {
				FBLogin();
			}
		}
	}
	
	
	/// <summary>
	/// Callback for the share dialog. Only if utilityPack is still null does it create and set it
	/// up, and then it reports that the app has regained focus.
	/// </summary>
	void PostHandler1(bool isresult)
	{
		if (utilityPack == null) {	
			Debug.LogError ("PostHandler1 isresult : " + isresult);
			utilityPack = UtilityPack.getInstance ();
			utilityPack.init ();
			utilityPack.InitializeImmersiveMode ();
			
			// Called only inside the null check, after init and InitializeImmersiveMode.
			utilityPack.OnApplicationFocus (true);
		}
	}
	
	/// <summary>
	/// Locks touch for a full second while the achievements view opens through GameServices.
	/// </summary>
	public void OnAchivementButtonPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			UnityEngine.Debug.LogError ("OnAchivementButtonPressed .....");
			GameController.instance.DisableTouchForDelay(1.0f, true);
			GameServices.instance.OnAchievementClick();
		}
	}
	
	/// <summary>
	/// Same one-second lock as for achievements, then opens the leaderboard view through
	/// GameServices.
	/// </summary>
	public void OnLedarboardButtonPressed()
	{
		if(GameController.instance.isTouchAvailable) {
			UnityEngine.Debug.LogError ("OnLedarboardButtonPressed .....");
			GameController.instance.DisableTouchForDelay(1.0f, true);
			GameServices.instance.OnLeaderBoardClick();
		}
	}
	
	/// <summary>
	/// Online, it asks GameServices to handle "displayLeaderboard"; offline, it shows the same
	/// localized message as the share button.
	/// </summary>
	public void OnGoogleSignInButtonPressed()
	{
		print("Google..");
		if(GameController.instance.isTouchAvailable) {
			GameController.instance.DisableTouchForDelay(0.5f, true);
			if(GameController.instance.isInternetAvailable()) {
				GameServices.instance.RequestManager("displayLeaderboard");
			} else {
				
				string msg = "";
                string instruction = "";

				msg = LocaleManager.instance.GetLocaleString ("common_msg_1");
				instruction = LocaleManager.instance.GetLocaleString ("txt_note");
				GameController.instance.ShowMessage(msg, instruction, false, string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Logs the press and, when touch is available, only locks touch for half a second; the button
	/// itself is hidden in Awake.
	/// </summary>
	public void OnGameCenterButtonPressed()
	{
		print("OnGameCenterButtonPressed..");
		if(GameController.instance.isTouchAvailable) {
			GameController.instance.DisableTouchForDelay(0.5f, true);
		}
	}
	
	
	
}
