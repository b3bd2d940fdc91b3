/*
 * Runs the classic mode picker. It reads from GameDataManager whether Saw mode is unlocked and
 * hides its lock icon if so. It launches Guillotine or Saw by replacing the main menu with the
 * chosen gameplay screen. The chosen mode is stored in the static
 * GamePlayController.CurrentGameMode before the screen swap, and leaderboard data is fetched
 * through GameServices. A locked Saw choice shows a localized unlock message instead.
 */
using UnityEngine;

public class SelectModeClassic : MonoBehaviour {

	public static SelectModeClassic instance;
	[HideInInspector]
	public int SawModeStatus;
	
	public GameObject sawLock;
	
	/// <summary>
	/// Keeps the first instance as the static singleton; any later copy destroys its whole game
	/// object.
	/// </summary>
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
	void OnEnable()
	{
		// Level data entry 2 holds Saw's status as text. int.Parse throws if the text is not a
		// whole number, and any value above 0 counts as unlocked. The lock is only hidden here and
		// is never shown again.
		SawModeStatus = int.Parse(GameDataManager.instance.getlevelDataField(2,"status"));
		if(SawModeStatus >0 )
		{
			sawLock.SetActive(false);
		}
	}

	public void OnGuillitionModeSelected()
	{
		if (GameController.instance.isTouchAvailable) {
			GameController.instance.OnCloseButtonPressed(true);			
			GameController.instance.DisableTouchForDelay(0.5f,true);			
			
			GamePlayController.CurrentGameMode = GamePlayController.GameMode.GUILLITION_MODE;
			GameServices.instance.Fatch_Leaderboard_Data ();
			if (GameObject.Find ("MainMenu") != null) {
			
				GameController.instance.PopScreeen ();
			
				GameObject gameScreen = GameController.instance.SpawnUIScreenFromResources ("Prefabs/Screens/GamePlay_Guillition", false);
			
				GameObject menuScreen = GameObject.Find ("MainMenu");
			
				GameController.instance.PushScreen ("Prefabs/Screens/GamePlay_Guillition");
			
				// The menu slides to x -6.7 and, when the tween finishes, iTween sends
				// OnMainScreenLoaded to the menu object. The new screen slides in from x 6.7.
				iTween.MoveTo (menuScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
			
				iTween.MoveFrom (gameScreen, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
			}
		}
	}
	
	public void OnSawModeSelected()
	{
		if (GameController.instance.isTouchAvailable) {
			// The mode is set before the unlock test, so even a locked choice changes
			// CurrentGameMode.
			GamePlayController.CurrentGameMode = GamePlayController.GameMode.SAW_MODE;
			if(SawModeStatus > 0)
			{
				GameController.instance.OnCloseButtonPressed(true);			
				GameController.instance.DisableTouchForDelay(0.5f,true);	
				GameServices.instance.Fatch_Leaderboard_Data ();
				if (GameObject.Find ("MainMenu") != null) {
				
					GameController.instance.PopScreeen ();
				
					GameObject gameScreen = GameController.instance.SpawnUIScreenFromResources ("Prefabs/Screens/GamePlay_Saw", false);
				
					GameObject menuScreen = GameObject.Find ("MainMenu");
				
					GameController.instance.PushScreen ("Prefabs/Screens/GamePlay_Saw");
				
					iTween.MoveTo (menuScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
				
					iTween.MoveFrom (gameScreen, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
				}
			}
			else
			{
				GameController.instance.DisableTouchForDelay(0.5f,true);
				print("Saw Mode Locked.....");
				string head = LocaleManager.instance.GetLocaleString("Text_Sawmode");
				string msgtxt = LocaleManager.instance.GetLocaleString("Text_UnlockSaw");
			
				GameController.instance.UnLockShowMessage(head, msgtxt,false,string.Empty);
			}
		}
	}
	public void OnCloseBtnPressed()
	{
		if (GameController.instance.isTouchAvailable) {
			GameController.instance.OnCloseButtonPressed (true);
		}
	}
}
