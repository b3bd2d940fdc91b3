/*
 * Handles the buttons of a shared popup. When touch is available, the OK button first runs
 * GameController's close action. If the label on btnPlayNow matches the localized "Text_PlayNow"
 * string, it then restarts play in the current GamePlayController mode: it fetches leaderboard
 * data and, if a GameObject named MainMenu is active, replaces the menu with that mode's gameplay
 * prefab. The swap uses the same slide sequence as MainMenu's fun-mode button. The close button
 * only runs the close action, and both buttons act only while
 * GameController.instance.isTouchAvailable is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonPopup : MonoBehaviour
{
    public GameObject btnPlayNow;
	public Text Text_btnok;
	public Text Text_CPmsg;
	public Text Text_CPTitle;
	
	#region Button Triggers
	
	/// <summary>
	/// Each of six modes maps to one gameplay prefab path under Prefabs/Screens. Any other mode, or
	/// a label other than the Play Now text, leaves the press doing only the close action and the
	/// touch delay.
	/// </summary>
	public void OnOKButtonPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.OnCloseButtonPressed();
			
			string playNowText = LocaleManager.instance.GetLocaleString("Text_PlayNow");
			
			// The check reads the Text component on btnPlayNow, so that object needs a Text
			// component. The label also has to match the locale string for the current language
			// exactly, or the whole restart is skipped.
			if(btnPlayNow.GetComponent<Text>().text.ToString() == playNowText)
			{
				if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE)
				{
                    // The leaderboard fetch comes before the MainMenu check, so it runs even when
                    // no menu is found and the screens stay as they are.
                    GameServices.instance.Fatch_Leaderboard_Data();
					// GameObject.Find returns only active objects, so the swap happens only while
					// the main menu is showing.
					if(GameObject.Find("MainMenu") != null)
					{
						// The current screen entry is popped before the gameplay screen is spawned
						// and its path pushed, which is the same order
						// MainMenu.OnFunModeButtonPressed uses.
						GameController.instance.PopScreeen();
						GameObject gameScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/Screens/GamePlay_Saw", false);
						GameObject menuScreen = GameObject.Find("MainMenu");
						GameController.instance.PushScreen("Prefabs/Screens/GamePlay_Saw");
						// The menu moves to x -6.7 over 0.01 s. When the move finishes, iTween
						// calls OnMainScreenLoaded on the menu object, and MainMenu's version of
						// that method despawns its own screen, so the menu is removed only after
						// the move completes.
						iTween.MoveTo(menuScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
						// MoveFrom puts the new screen at x 6.7 and moves it back to its spawn
						// position over the same 0.01 s. This way both screens change place in one
						// brief step.
						iTween.MoveFrom(gameScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
					}
				}
                else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE)
                {
                    // Same sequence as the saw branch, using the wreckless gameplay prefab.
                    GameServices.instance.Fatch_Leaderboard_Data();
                    if (GameObject.Find("MainMenu") != null)
                    {
                        GameController.instance.PopScreeen();
                        GameObject gameScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/Screens/GamePlay_WrecklessMode", false);
                        GameObject menuScreen = GameObject.Find("MainMenu");
                        GameController.instance.PushScreen("Prefabs/Screens/GamePlay_WrecklessMode");
                        iTween.MoveTo(menuScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
                        iTween.MoveFrom(gameScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
                    }
                }
                else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE)
                {
                    GameServices.instance.Fatch_Leaderboard_Data();
                    if (GameObject.Find("MainMenu") != null)
                    {
                        GameController.instance.PopScreeen();
                        GameObject gameScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/Screens/GamePlay_Survival", false);
                        GameObject menuScreen = GameObject.Find("MainMenu");
                        GameController.instance.PushScreen("Prefabs/Screens/GamePlay_Survival");
                        iTween.MoveTo(menuScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
                        iTween.MoveFrom(gameScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
                    }
                }
                else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE)
                {
                    GameServices.instance.Fatch_Leaderboard_Data();
                    if (GameObject.Find("MainMenu") != null)
                    {
                        GameController.instance.PopScreeen();
                        GameObject gameScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/Screens/GamePlay_RapidForce", false);
                        GameObject menuScreen = GameObject.Find("MainMenu");
                        GameController.instance.PushScreen("Prefabs/Screens/GamePlay_RapidForce");
                        iTween.MoveTo(menuScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
                        iTween.MoveFrom(gameScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
                    }
                }
                else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE)
                {
                    GameServices.instance.Fatch_Leaderboard_Data();
                    if (GameObject.Find("MainMenu") != null)
                    {
                        GameController.instance.PopScreeen();
                        GameObject gameScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/Screens/GamePlay_Transformer", false);
                        GameObject menuScreen = GameObject.Find("MainMenu");
                        GameController.instance.PushScreen("Prefabs/Screens/GamePlay_Transformer");
                        iTween.MoveTo(menuScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
                        iTween.MoveFrom(gameScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
                    }
                }
                else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE)
                {
                    GameServices.instance.Fatch_Leaderboard_Data();
                    if (GameObject.Find("MainMenu") != null)
                    {
                        GameController.instance.PopScreeen();
                        GameObject gameScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/Screens/GamePlay_BeaKiller", false);
                        GameObject menuScreen = GameObject.Find("MainMenu");
                        GameController.instance.PushScreen("Prefabs/Screens/GamePlay_BeaKiller");
                        iTween.MoveTo(menuScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
                        iTween.MoveFrom(gameScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
                    }
                }
			}
			
			// Runs after every OK press that passed the touch check, whether or not a mode switch
			// happened.
			GameController.instance.DisableTouchForDelay(0.5f);
		}
	}
	
	/// <summary>
	/// Unlike OK, this closes without calling DisableTouchForDelay.
	/// </summary>
	public void OnCloseBtnPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.OnCloseButtonPressed();
		}
	}
	
	#endregion Button Triggers
}
