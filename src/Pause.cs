/*
 * Pauses and resumes play as this object is enabled and disabled, and offers buttons to leave for
 * the main menu or to resume. OnEnable stops the current mode's music, sets Time.timeScale to 0
 * and sets GameController.instance.isGamePaused. OnDisable reverses all three, so the frozen state
 * lasts as long as this component stays enabled. The mode comes from the static
 * GamePlayController.CurrentGameMode and is mapped to that mode's singleton, whose AudioSource on
 * its transform plays the music. OnCloseClick swaps the running mode's screen for a fresh main
 * menu through GameController's screen stack.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	/// <summary>
	/// Runs each time the pause object becomes active, so every pause stops the music and freezes
	/// time again. Unlike OnDisable, this uses each mode's instance directly, so the branch for the
	/// current mode expects its gameplay singleton to exist.
	/// </summary>
	void OnEnable () 
	{
	
		// Pausing is gated on the music flag, as resuming in OnDisable is.
		if(GameController.instance.isMusicEnabled)
		{
		
			// Only the branch that matches the current mode runs. A mode outside these seven
			// leaves the music playing while time is still frozen below.
			if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE)
			{
				GamePlay_Guillition.instance.transform.audio.Pause();
				
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE)
			{
				GamePlay_Saw.instance.transform.audio.Pause();
				
			}
			else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE)
			{
				GamePlay_WrecklessMode.instance.transform.audio.Pause();
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE)
			{
				GamePlay_Survival.instance.transform.audio.Pause();
				
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE)
			{
				GamePlay_RapidForce.instance.transform.audio.Pause();
				
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE)
			{
				GamePlay_Transformer.instance.transform.audio.Pause();
				
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE)
			{
				GamePlay_BeaKiller.instance.transform.audio.Pause();
				
			}
		}
		// A time scale of 0 halts delta-time driven movement, physics steps and WaitForSeconds
		// timers across the game. That is why the tweens in OnCloseClick ask iTween to ignore the
		// time scale.
		Time.timeScale = 0f;		
		// Cleared again in OnDisable, so the flag matches the time scale set on the line above.
		GameController.instance.isGamePaused = true;
	}
	/// <summary>
	/// Undoes OnEnable when the pause object is deactivated or destroyed, and restarts the current
	/// mode's music only if music is on.
	/// </summary>
	void OnDisable()
	{
		if(GameController.instance.isMusicEnabled)
		{
			if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE)
			{
				// A Unity object compares as false once it is destroyed, so this test skips the
				// audio call when the mode's gameplay object is already gone.
				if(GamePlay_Guillition.instance)
					GamePlay_Guillition.instance.transform.audio.Play();
				
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE)
			{
				if(GamePlay_Saw.instance)
					GamePlay_Saw.instance.transform.audio.Play();

				
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE)
			{
				if(GamePlay_WrecklessMode.instance)
					GamePlay_WrecklessMode.instance.transform.audio.Play();
				
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE)
			{
				if(GamePlay_Survival.instance)
					GamePlay_Survival.instance.transform.audio.Play();
				
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE)
			{
				if(GamePlay_RapidForce.instance)
					GamePlay_RapidForce.instance.transform.audio.Play();
				
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE)
			{
				if(GamePlay_Transformer.instance)
					GamePlay_Transformer.instance.transform.audio.Play();
				
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE)
			{
				if(GamePlay_BeaKiller.instance)
					GamePlay_BeaKiller.instance.transform.audio.Play();
				
			}
		}
		// Restores normal speed, so game time runs at real time again.
		Time.timeScale = 1f;		
		GameController.instance.isGamePaused = false;
	}
	/// <summary>
	/// Leaves the paused game for the main menu. The body runs only while GameController reports
	/// touch as available. It then closes the top screen and asks GameController to disable touch
	/// for 0.5 s before swapping screens.
	/// </summary>
	public void OnCloseClick()
	{
		if (GameController.instance.isTouchAvailable) {
			GameController.instance.OnCloseButtonPressed(true);
			GameController.instance.DisableTouchForDelay(0.5f,true);
			// Guillotine mode may show its screen under either of two object names, and the first
			// one found is used. The other modes each check a single name.
			if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE) {
				if (GameObject.Find ("GUI_Guillotine") != null) {
					// Each mode follows the same order: pop the stack top, spawn the main menu
					// prefab, find the game screen, push the menu's resource path, slide both
					// screens, then despawn the game screen.
					GameController.instance.PopScreeen ();
				
					GameObject menu = GameController.instance.SpawnUIScreenFromResources ("Prefabs/MainMenu", true);			
					GameObject gameScreen = GameObject.Find ("GUI_Guillotine");
				
					GameController.instance.PushScreen ("Prefabs/MainMenu");
				
					// The tweens pass ignoretimescale because Time.timeScale is 0 while this pause
					// screen is enabled, and without it they would not advance. The game screen
					// moves to x -6.7 and the menu moves from x 6.7 to its own position, both over
					// 0.01 s, so the swap looks instant.
					iTween.MoveTo (gameScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				
					iTween.MoveFrom (menu, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				
					// Finds the screen by name again for despawning rather than reusing
					// gameScreen.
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
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE)
			{
				if (GameObject.Find ("GamePlay_Saw") != null) {
					GameController.instance.PopScreeen();
				
					GameObject menu = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainMenu", true);			
					GameObject gameScreen = GameObject.Find("GamePlay_Saw");
				
					GameController.instance.PushScreen("Prefabs/MainMenu");
				
					iTween.MoveTo(gameScreen,iTween.Hash("x", - 6.7f,"time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				
					iTween.MoveFrom(menu,iTween.Hash("x", 6.7f ,"time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				}
				GameController.instance.DespawnUIScreen(GameObject.Find ("GamePlay_Saw").transform);
				
			}
			
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE)
			{
				if (GameObject.Find ("GamePlay_Survival") != null) {
					GameController.instance.PopScreeen();
				
					GameObject menu = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainMenu", true);			
					GameObject gameScreen = GameObject.Find("GamePlay_Survival");
				
					GameController.instance.PushScreen("Prefabs/MainMenu");
				
					iTween.MoveTo(gameScreen,iTween.Hash("x", - 6.7f,"time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				
					iTween.MoveFrom(menu,iTween.Hash("x", 6.7f ,"time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				}
				GameController.instance.DespawnUIScreen(GameObject.Find ("GamePlay_Survival").transform);
				
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE)
			{
				if (GameObject.Find ("GamePlay_RapidForce") != null) {
					GameController.instance.PopScreeen();
				
					GameObject menu = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainMenu", true);			
					GameObject gameScreen = GameObject.Find("GamePlay_RapidForce");
				
					GameController.instance.PushScreen("Prefabs/MainMenu");
				
					iTween.MoveTo(gameScreen,iTween.Hash("x", - 6.7f,"time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				
					iTween.MoveFrom(menu,iTween.Hash("x", 6.7f ,"time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				}
				GameController.instance.DespawnUIScreen(GameObject.Find ("GamePlay_RapidForce").transform);
				
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE)
			{
				if (GameObject.Find ("GamePlay_Transformer") != null) {
					GameController.instance.PopScreeen();
				
					GameObject menu = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainMenu", true);			
					GameObject gameScreen = GameObject.Find("GamePlay_Transformer");
				
					GameController.instance.PushScreen("Prefabs/MainMenu");
				
					iTween.MoveTo(gameScreen,iTween.Hash("x", - 6.7f,"time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				
					iTween.MoveFrom(menu,iTween.Hash("x", 6.7f ,"time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				}
				GameController.instance.DespawnUIScreen(GameObject.Find ("GamePlay_Transformer").transform);
				
			}

			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE)
			{

				if (GameObject.Find ("GamePlay_BeaKiller") != null) {
					GameController.instance.PopScreeen();
				
					GameObject menu = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainMenu", true);			
					GameObject gameScreen = GameObject.Find("GamePlay_BeaKiller");
				
					GameController.instance.PushScreen("Prefabs/MainMenu");
				
					iTween.MoveTo(gameScreen,iTween.Hash("x", - 6.7f,"time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				
					iTween.MoveFrom(menu,iTween.Hash("x", 6.7f ,"time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				}

				GameController.instance.DespawnUIScreen(GameObject.Find ("GamePlay_BeaKiller").transform);
			}
			else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE)
			{
				if (GameObject.Find ("GamePlay_WrecklessMode") != null) {
					GameController.instance.PopScreeen();
				
					GameObject menu = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainMenu", true);			
					GameObject gameScreen = GameObject.Find("GamePlay_WrecklessMode");
				
					GameController.instance.PushScreen("Prefabs/MainMenu");
				
					iTween.MoveTo(gameScreen,iTween.Hash("x", - 6.7f,"time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				
					iTween.MoveFrom(menu,iTween.Hash("x", 6.7f ,"time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
				}
				GameController.instance.DespawnUIScreen(GameObject.Find ("GamePlay_WrecklessMode").transform);				
			}

		}
	
	}
	/// <summary>
	/// Resume only closes the top screen through GameController. Music and time scale come back in
	/// OnDisable if that close deactivates this object.
	/// </summary>
	public void OnResumeClick()
	{
		GameController.instance.OnCloseButtonPressed (true);
	}

}
