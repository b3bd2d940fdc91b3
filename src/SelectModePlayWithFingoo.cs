/*
 * Runs the second mode picker, for Survival, RapidForce, Transformer and BeaKiller. OnEnable reads
 * each mode's unlock status from GameDataManager level entries 4 to 7 and hides the lock icons of
 * unlocked modes. Each select handler records the mode in GamePlayController.CurrentGameMode. If
 * the mode is unlocked, the handler swaps the main menu for that mode's gameplay screen; if it is
 * locked, it shows a message. The three paid modes instead spend coins from the static
 * GameController.Coins to unlock when the balance is enough. Survival is unlocked by two
 * PlayerPrefs flags rather than by coins.
 */
using UnityEngine;
using System.Globalization;

public class SelectModePlayWithFingoo : MonoBehaviour {

	

	public static SelectModePlayWithFingoo instance;


	/// <summary>
	/// Cached unlock states, loaded in OnEnable and updated in memory after an unlock; a value
	/// above 0 means unlocked.
	/// </summary>
	[HideInInspector]
	public int SurvivalModeStatus,RapidForceModeStatus,TransformerModeStatus,BeaKillerModeStatus;
	
	
	/// <summary>
	/// Lock overlays, one per mode; this class only ever deactivates them.
	/// </summary>
	public GameObject SurvivalLock,RapidForceLock,TransformerLock,BeaKillerLock;

	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
			Destroy(this.gameObject);
	}
	void OnEnable()
	{
		// Entries 4 to 7 map to Survival, RapidForce, Transformer and BeaKiller in that order,
		// matching the setlevelDataField calls below. int.Parse throws if a stored status is not a
		// whole number.
		SurvivalModeStatus = int.Parse(GameDataManager.instance.getlevelDataField(4,"status"));
		RapidForceModeStatus = int.Parse(GameDataManager.instance.getlevelDataField(5,"status"));
		TransformerModeStatus = int.Parse(GameDataManager.instance.getlevelDataField(6,"status"));
		BeaKillerModeStatus = int.Parse(GameDataManager.instance.getlevelDataField(7,"status"));
		
		if(SurvivalModeStatus >0 )
		{
			SurvivalLock.SetActive(false);
		}
		else if (PlayerPrefs.GetInt("isTwitterFollowUs",0) == 1 && PlayerPrefs.GetInt("isTwitterPost",0) == 1)
		{
			GameDataManager.instance.setlevelDataField(4,1);
			SurvivalLock.SetActive(false);
			SurvivalModeStatus = 1;
		}
		if(RapidForceModeStatus >0 )
		{
			RapidForceLock.SetActive(false);
		}
		if(TransformerModeStatus >0 )
		{
			TransformerLock.SetActive(false);
		}
		if(BeaKillerModeStatus >0 )
		{
			BeaKillerLock.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// A locked Survival cannot be bought; tapping it only shows localized text on how to unlock
	/// it.
	/// </summary>
	public void OnSurvivalModeSelected()
	{
		if (GameController.instance.isTouchAvailable) {
			GamePlayController.CurrentGameMode = GamePlayController.GameMode.SURVIVAL_MODE;
			if(SurvivalModeStatus > 0)
			{
				GameController.instance.OnCloseButtonPressed(true);
				GameController.instance.DisableTouchForDelay(0.5f,true);
				GameServices.instance.Fatch_Leaderboard_Data();
				if (GameObject.Find ("MainMenu") != null)
				{
					
					GameController.instance.PopScreeen ();
					
					GameObject survival = GameController.instance.SpawnUIScreenFromResources ("Prefabs/Screens/GamePlay_Survival", false);
					
					GameObject menuScreen = GameObject.Find ("MainMenu");
					
					GameController.instance.PushScreen ("Prefabs/Screens/GamePlay_Survival");
					
					// The menu slides out to x -6.7 and then receives OnMainScreenLoaded. The
					// gameplay screen slides in from x 6.7, both within 0.01 s.
					iTween.MoveTo (menuScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
					
					iTween.MoveFrom (survival, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
				}
			}
			else 
			{
				GameController.instance.DisableTouchForDelay(0.5f,true);
				print("Survival Mode Locked.....");
				string head = LocaleManager.instance.GetLocaleString("Text_Survival");
				string msgtxt = LocaleManager.instance.GetLocaleString("Text_UnlockSurvival");
				
				GameController.instance.UnLockShowMessage(head, msgtxt,false,string.Empty);
				
			}
		}
	}
	public void OnRapidForceModeSelected()
	{
		if (GameController.instance.isTouchAvailable) {
			GamePlayController.CurrentGameMode = GamePlayController.GameMode.RAPIDFORECE_MODE;
			if(RapidForceModeStatus > 0)
			{
				GameServices.instance.Fatch_Leaderboard_Data();
				GameController.instance.OnCloseButtonPressed(true);
				GameController.instance.DisableTouchForDelay(0.5f,true);
				if (GameObject.Find ("MainMenu") != null) {
				
					GameController.instance.PopScreeen ();
				
					GameObject gameScreen = GameController.instance.SpawnUIScreenFromResources ("Prefabs/Screens/GamePlay_RapidForce", false);
				
					GameObject menuScreen = GameObject.Find ("MainMenu");
				
					GameController.instance.PushScreen ("Prefabs/Screens/GamePlay_RapidForce");
				
					iTween.MoveTo (menuScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
				
					iTween.MoveFrom (gameScreen, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
				}
			}
			else if(GameController.Coins >= GamePlayController.rapidForce_Value)
			{
				GameController.Coins -= GamePlayController.rapidForce_Value;
				GameController.instance.UpdateGameCurrencyFromConstans (0);
				GameDataManager.instance.setlevelDataField(5,1);
				// Setting the cached status lets the next tap on RapidForce take the launch branch
				// without re-reading data. The purchase itself does not start the mode.
				RapidForceModeStatus = 1;
				RapidForceLock.SetActive(false);
				GameController.instance.OnCloseButtonPressed(true);
				print("Successfully Unlocked RapidForce Mode.....");
				string head = LocaleManager.instance.GetLocaleString("Text_PlayNow");
				
				string msgtxt = LocaleManager.instance.GetLocaleString("Text_UnlockMode");
				// The localized unlock text contains a ### placeholder, which is replaced here
				// with the localized mode name.
				msgtxt = msgtxt.Replace("###",LocaleManager.instance.GetLocaleString("Text_btnRapidForce"));
				
				string head2 = LocaleManager.instance.GetLocaleString("Text_Congratulations");
				GameController.instance.ShowMessage(msgtxt,head2,false,head);
				
			}
			else
			{
				GameController.instance.DisableTouchForDelay(0.5f,true);
				string head = LocaleManager.instance.GetLocaleString("Text_EnoughCoins");
				// The price is formatted with digit grouping under the invariant culture, so 25000
				// becomes "25,000" whatever the device locale.
				string msgtxt = GamePlayController.rapidForce_Value.ToString("##,#",CultureInfo.InvariantCulture) + " " + LocaleManager.instance.GetLocaleString("Text_CoinsRequired");
				
				GameController.instance.UnLockShowMessage(head, msgtxt,false,string.Empty);
			}
		}
	}
	public void OnTransformerModeSelected()
	{
		if (GameController.instance.isTouchAvailable) {
			GamePlayController.CurrentGameMode = GamePlayController.GameMode.TRANSFORMER_MODE;
		
			if(TransformerModeStatus > 0)
			{
				GameServices.instance.Fatch_Leaderboard_Data();
				GameController.instance.OnCloseButtonPressed(true);
				GameController.instance.DisableTouchForDelay(0.5f,true);
				if (GameObject.Find ("MainMenu") != null) {
				
					GameController.instance.PopScreeen ();
				
					GameObject gameScreen = GameController.instance.SpawnUIScreenFromResources ("Prefabs/Screens/GamePlay_Transformer", false);
				
					GameObject menuScreen = GameObject.Find ("MainMenu");
				
					GameController.instance.PushScreen ("Prefabs/Screens/GamePlay_Transformer");
				
					iTween.MoveTo (menuScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
				
					iTween.MoveFrom (gameScreen, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
				}
			}
			else if(GameController.Coins >= GamePlayController.transformer_value)
			{
				// Same purchase order as RapidForce: deduct coins, refresh the currency, persist
				// the status at entry 6, update the cache, then hide the lock.
				GameController.Coins -= GamePlayController.transformer_value;
				GameController.instance.UpdateGameCurrencyFromConstans (0);
				GameDataManager.instance.setlevelDataField(6,1);
				TransformerModeStatus = 1;
				TransformerLock.SetActive(false);
				GameController.instance.OnCloseButtonPressed(true);
				print("Successfully Unlocked Transformer Mode.....");
				string head = LocaleManager.instance.GetLocaleString("Text_PlayNow");
				
				string msgtxt = LocaleManager.instance.GetLocaleString("Text_UnlockMode");
				msgtxt = msgtxt.Replace("###",LocaleManager.instance.GetLocaleString("Text_btnTransformer"));
				
				string head2 = LocaleManager.instance.GetLocaleString("Text_Congratulations");
				GameController.instance.ShowMessage(msgtxt,head2,false,head);
			}
			else
			{
				GameController.instance.DisableTouchForDelay(0.5f,true);
				string head = LocaleManager.instance.GetLocaleString("Text_EnoughCoins");
				string msgtxt = GamePlayController.transformer_value.ToString("##,#",CultureInfo.InvariantCulture) + " " + LocaleManager.instance.GetLocaleString("Text_CoinsRequired");
				
				GameController.instance.UnLockShowMessage(head, msgtxt,false,string.Empty);
			}
		}
	}
	public void OnBeAKillerModeSelected()
	{
		if (GameController.instance.isTouchAvailable) {
			GamePlayController.CurrentGameMode = GamePlayController.GameMode.BE_A_KILLER_MODE;
			if(BeaKillerModeStatus > 0)
			{
				GameController.instance.OnCloseButtonPressed(true);
				GameController.instance.DisableTouchForDelay(0.5f,true);
				// In this mode the leaderboard fetch runs only when the main menu is found, while
				// the other handlers fetch before that check.
				if (GameObject.Find ("MainMenu") != null) {
					GameServices.instance.Fatch_Leaderboard_Data();
					GameController.instance.PopScreeen ();
				
					GameObject gameScreen = GameController.instance.SpawnUIScreenFromResources ("Prefabs/Screens/GamePlay_BeaKiller", false);
				
					GameObject menuScreen = GameObject.Find ("MainMenu");
				
					GameController.instance.PushScreen ("Prefabs/Screens/GamePlay_BeaKiller");
				
					iTween.MoveTo (menuScreen, iTween.Hash ("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnMainScreenLoaded", "oncompletetarget", menuScreen));
				
					iTween.MoveFrom (gameScreen, iTween.Hash ("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack));
				}
			}
			else if(GameController.Coins >= GamePlayController.be_a_killer_value)
			{
				// Deducts the BeaKiller price and persists the unlock at entry 7; here the success
				// print runs after the message is shown.
				GameController.Coins -= GamePlayController.be_a_killer_value;
				GameController.instance.UpdateGameCurrencyFromConstans (0);
				GameDataManager.instance.setlevelDataField(7,1);
				BeaKillerModeStatus = 1;
				BeaKillerLock.SetActive(false);
				GameController.instance.OnCloseButtonPressed(true);
				
				string head = LocaleManager.instance.GetLocaleString("Text_PlayNow");
				
				string msgtxt = LocaleManager.instance.GetLocaleString("Text_UnlockMode");
				msgtxt = msgtxt.Replace("###",LocaleManager.instance.GetLocaleString("Text_btnBeAKiller"));
				
				string head2 = LocaleManager.instance.GetLocaleString("Text_Congratulations");
				GameController.instance.ShowMessage(msgtxt,head2,false,head);
				print("Successfully Unlocked BeAKiller Mode.....");
			}
			else
			{
				GameController.instance.DisableTouchForDelay(0.5f,true);
				string head = LocaleManager.instance.GetLocaleString("Text_EnoughCoins");
				string msgtxt = GamePlayController.be_a_killer_value.ToString("##,#",CultureInfo.InvariantCulture) + " " + LocaleManager.instance.GetLocaleString("Text_CoinsRequired");
				
				GameController.instance.UnLockShowMessage(head, msgtxt,false,string.Empty);
			}
			
		}

	}
	/// <summary>
	/// Closes the picker only while touch is available, and unlike the mode handlers it sets no
	/// touch delay afterward.
	/// </summary>
	public void OnCloseBtnPressed()
	{
		if (GameController.instance.isTouchAvailable) {
			GameController.instance.OnCloseButtonPressed (true);
		}
	}
	
	
	
}
