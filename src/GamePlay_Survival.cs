/*
 * Runs the survival round. The player taps the character to start a 3-2-1 countdown, then one of
 * three blades falls again and again while the player drags the character sideways to dodge. Each
 * fall is chained through iTween onComplete callbacks: bladeFallAnimation moves a blade down,
 * bladeReverseAnimation (or bladeReverseAnimation_1 after a hit reported to reduceCharacterHealth)
 * lifts it back, and beforeBladefall or getReadyAnimation starts the next fall. successCount sets
 * the blade speed tier, brings a reward every second fall, and lowers the blade's resting height
 * with a get-ready pause every third fall. A helmet absorbs hits before character health does,
 * zero health opens the game over window, and retryGame resets the shared state for another run.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class GamePlay_Survival : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the first instance; any later copy destroys its own GameObject, so other
	/// code reaches the live round through this field.
	/// </summary>
	public static GamePlay_Survival instance;
	/// <summary>
	/// Moved to the reward's position and shown by rewardGiven when coins are collected; hidden
	/// again on every odd fall.
	/// </summary>
	public GameObject				coinCollect;									// Coin Collect.
	/// <summary>
	/// Shown at the reward's position by rewardGiven when a health reward (coinsType 4) is
	/// collected.
	/// </summary>
	public GameObject				heartHeal;										// Heart Heal.
	/// <summary>
	/// Placed at the character's x and shown when the helmet absorbs a hit; bladeFallAnimation
	/// hides it at the start of every fall.
	/// </summary>
	public GameObject				wieldingHelmet;									// Helmet Wielding.

	// Required Game Objects
	
	public GameObject				mCharacter;										// Active Character Game Object.			
	/// <summary>
	/// Shown at the character's x for about 0.6 s by characterBloodAnimation after a hit that does
	/// not kill.
	/// </summary>
	public GameObject				mCharacterBlood;								// Active Character Blood Game Object. 
	/// <summary>
	/// bladeFallAnimation picks one of the three blades at random for each fall and keeps it in
	/// blade; retryGame puts all three back at originalBladePosition.
	/// </summary>
	public GameObject				blade1;											// Blade 1.
	public GameObject				blade2;											// Blade 2.
	public GameObject				blade3;											// Blade 3.
	/// <summary>
	/// Pickup shown on even falls; its sprite is ruby, silver, gold or health, matching coinsType.
	/// </summary>
	public GameObject				reward;											// Reward.
	public GameObject				rewardStars;									// Reward Stars.
	/// <summary>
	/// Also reused for the Go sprite and for the get-ready slide, with its sprite swapped each
	/// time.
	/// </summary>
	public GameObject				countDown;										// Countdown image from 1 to 3.
	/// <summary>
	/// Activated when the character dies; showPauseDialog checks it so no pause window opens during
	/// the death sequence.
	/// </summary>
	public GameObject				bloodBg;										// Blood Splash.
	public GameObject				mountain1;										// Mountain1, part of Parallax Background.
	public GameObject				mountain2;										// Mountain2, part of Parallax Background.
	public GameObject				mountain3;										// Mountain3, part of Parallax Background.
	public GameObject				mountain4;										// Mountain4, part of Parallax Background.
	public GameObject				mountain5;										// Mountain5, part of Parallax Background.
	public GameObject				mountain6;										// Mountain6, part of Parallax Background
	/// <summary>
	/// The three ribbons are shown together at most once per run, when a score first beats a
	/// nonzero best score.
	/// </summary>
	public GameObject				highScoreRibbonFall;							// High Score Ribbon 1
	public GameObject				highScoreRibbonFall2;							// High Score Ribbon 2
	public GameObject				highScoreRibbonFall3;							// High Score Ribbon 3
	public GameObject				textRewardAnimation;
	public AudioClip				audioHighScore;									// Audio Clips : Audio Ribbon fall.
	public AudioClip				audioThree;										// Audio Clips : Audio 3 Countdown SFX.
	public AudioClip				audioTwo;										// Audio Clips : Audio 2 Countdown SFX.
	public AudioClip				audioOne;										// Audio Clips : Audio 1 Countdown SFX.
	public AudioClip				audioGo;										// Audio Clips : Audio Go Countdown SFX.
	public AudioClip				audioGetReady;									// Audio Clips : Audio Get Ready SFX.
	public AudioClip				audioBladeReverse;								// Audio Clips : Audio Blade Reverse SFX.
	public AudioClip				audioBladeFall;									// Audio Clips : Audio Blade Fall SFX.
	public AudioClip				audioGetCoins;									// Audio Clips : Audio Get Coins SFX.
	
	
	/// <summary>
	/// Loaded on the first non-fatal cut while sound is on, from a path that depends on the current
	/// character.
	/// </summary>
	private AudioClip 				audioFingooCut;									// Audio Clips : Fingoo Cut SFX.
	private AudioClip 				audioFingooHappy;								// Audio Clips : Fingoo Happy SFX.
	/// <summary>
	/// Loaded in DisplayStart only if sound is enabled at that moment.
	/// </summary>
	private AudioClip 				audioGameOver_1;								// Audio Clips : Game Over Scream SFX (1).
	private AudioClip 				audioGameOver_2;								// Audio Clips : Game Over Knife Cut SFX (2).
	/// <summary>
	/// Loaded only when sound is on and a helmet is selected.
	/// </summary>
	private AudioClip 				audioHelmetCollide;								// Audio Clips : Helmet Collide on Blade. 

	/// <summary>
	/// Its height is scaled by the ratio of remaining to base health; the width is kept.
	/// </summary>
	public tk2dSlicedSprite			reduceHealth;									// Health Bar Game Object.
	/// <summary>
	/// Found after the helmet health bar prefab is spawned, so it stays null when no helmet is
	/// selected.
	/// </summary>
	private tk2dSlicedSprite		reduceHelmetHelath;								// reduceHelmetHealth
	/// <summary>
	/// Its sprite is swapped to helmetName_N once fewer than 4 helmet hits remain.
	/// </summary>
	private tk2dSprite				mHelmet;										// Helmet Health Bar Game Object.

	public EasyFontTextMesh			txtScore;										// Score
	public EasyFontTextMesh			txtCoins;										// Txt Coins
	private TextMesh				txtRewardAnimation;
	
	private RaycastHit				hit;
	private Ray						ray;

	private bool					allowMoveFingoo;									// Used For Check Allow Move Fingoo or Not.
	/// <summary>
	/// Set by startBladeFall and cleared on death; while false, a returning blade does not schedule
	/// another fall.
	/// </summary>
	private bool					allowBladeFall;
	private bool 					allowTouch;
	/// <summary>
	/// True until the first touch on the character starts the countdown; reset on death, so a retry
	/// waits for a new touch.
	/// </summary>
	private bool					checkAnimationStarted = true;
	
	/// <summary>
	/// Only gates the debug print in onTriggerEvent.
	/// </summary>
	private bool					onTriggerFlag = true;
	/// <summary>
	/// Cleared by a hit and reset at every fall; while true, the blade's return plays a laugh clip.
	/// </summary>
	private bool					fingerNotCut 		= true;
	private bool					allowGetReady 		= true;
	/// <summary>
	/// True while the current fall can still cause a hit; reduceCharacterHealth clears it, so
	/// repeated calls during the same fall do nothing.
	/// </summary>
	private bool					fingerCutDone 		= true;

	[HideInInspector]
	public 	bool					allowPauseScreen = true;

	/// <summary>
	/// Lets the high score ribbons fall only once per run; retryGame sets it again.
	/// </summary>
	private bool 					highScoreRibbonFallFlag = true;

	/// <summary>
	/// 1 ruby, 2 silver, 3 gold, 4 health; written by generateReward and read by rewardGiven and
	/// showAmountAnimation.
	/// </summary>
	private int						coinsType;
	/// <summary>
	/// Hits the helmet can still absorb; the full value stays in
	/// GamePlayController.instance.helmetHealth and is used for the bar percentage.
	/// </summary>
	private int						helmetHealth;
	/// <summary>
	/// Can exceed the base health through the health power bonus and heart rewards.
	/// </summary>
	private int						characterHealth = 2;
	private int						characterTotalHealth = 2;
	/// <summary>
	/// Cycles 1, 2, 3 to pick which laugh clip plays.
	/// </summary>
	private int 					fingooSound = 1;


	private SpriteRenderer			spriteRendererCountDown;
	private SpriteRenderer			spriteRendererReward;
	[HideInInspector]
	public SpriteRenderer			spriteRendererCharacter;
	
	
	private string					helmetName;
	private GameObject				blade;
	
	private GameObject				character;
	private GameObject				baseObject;
	private GameObject				helmetLeftHalf;
	private GameObject				helmetRightHalf;
	
	/// <summary>
	/// Step of the countdown, 0 to 3 in startCountDown; it is 4 after the last step and
	/// startBladeFall resets it to 0.
	/// </summary>
	private int						countCountDown;
	[HideInInspector]
	public int						score;
	[HideInInspector]
	public int						bestScore;
	[HideInInspector]
	public int						successCount;
	[HideInInspector]
	public int						onceShown;
	
	[HideInInspector]
	public int						seconds = 1;
	
	/// <summary>
	/// Horizontal world range used both for dragging the character and for placing rewards.
	/// </summary>
	private float					minPos				= -2.25f;
	private float					maxPos				= 2.25f;
	
	/// <summary>
	/// Percentage computed with integer division and only then stored as a float, so fractions
	/// below 1 are dropped.
	/// </summary>
	private float					reducePercent;
	private float					countDownTime 		= 0.5f;
	
	private float					dimensionY;
	
	private float					playTime;
	/// <summary>
	/// Height the blade rises back to after each fall; it starts at originalBladePosition and drops
	/// by 0.1 every third fall.
	/// </summary>
	private float					bladeYPosition;
	/// <summary>
	/// Used as the iTween duration of a fall in seconds, so smaller values fall faster.
	/// </summary>
	private float					bladeSpeed			= 1.0f;
	
	/// <summary>
	/// Bounds of the random pause before Go, so the moment the first blade falls cannot be timed.
	/// </summary>
	private float					GoAnimRandomDelay_Min = 0f;
	private float					GoAnimRandomDelay_Max = 3.0f;
	
	public	float					originalBladePosition;
	/// <summary>
	/// Target y of every fall.
	/// </summary>
	public	float					bladeFallY;
	/// <summary>
	/// Lower limit for the resting height; lowering stops once bladeYPosition is below it.
	/// </summary>
	public	float					bladeStopDown;
	
	public  bool					isSuperStarMode;
	
	
	/// <summary>
	/// DisplayStart overwrites this with the scene bar's real dimensions; retryGame restores the
	/// bar to it.
	/// </summary>
	private Vector2					originalHealthBar = new Vector2(21,140);
	/// <summary>
	/// Full height of the helmet health bar, scaled by the remaining helmet percentage.
	/// </summary>
	private float 					reduceHelmetHelathY = 125;
	
	/// <summary>
	/// Indexes 0 to 2 hold the countdown numbers and index 3 holds Go.
	/// </summary>
	public Sprite[]					sprites321Go;
	
	public Sprite					SpriteCountGetReady;

	public SpriteRenderer			img321Go;
	
	public Sprite					spriteGold;
	public Sprite					spriteSilver;
	public Sprite					spriteRuby;
	public Sprite					spriteHealth;
	
	/// <summary>
	/// Upper successCount bounds of the five speed tiers used by bladeSpeedFun; retryGame draws
	/// them again for every run.
	/// </summary>
	private int tier1End = Random.Range(2,3);
	private int tier2End = Random.Range(5,7);
	private int tier3End = Random.Range(9,11);
	private int tier4End = Random.Range(12,14);
	private int tier5End = Random.Range(15,18);
	
	void Awake()
	{
		// The game mode is set before the singleton check, so even a duplicate instance sets it.
		GamePlayController.CurrentGameMode = GamePlayController.GameMode.SURVIVAL_MODE;
			
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Runs once; hides the ribbons, resets the speed range strings, starts the music if enabled,
	/// and turns touch on 0.5 s later through enableClick.
	/// </summary>
	void Start() {
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);
		
		// Kept as strings; bladeSpeedFun parses them with InvariantCulture before picking a speed.
		Constants.SurvivalBSpeedMin="0.6";
		Constants.SurvivalBSpeedMax="0.75";
			
		if(GameController.instance.isMusicEnabled) {
			audio.Play();
		}
		StartCoroutine("enableClick");
	}

	/// <summary>
	/// Bobs the six parallax mountains 0.07 up or down in alternating directions, starting each one
	/// 0.5 s after the previous so they move out of step.
	/// </summary>
	IEnumerator Animation() {
		iTween.MoveBy(mountain1,iTween.Hash("islocal",true,"y",0.07f,"time",2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain2,iTween.Hash("islocal",true,"y",-0.07f,"time",2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain3,iTween.Hash("islocal",true,"y",0.07f,"time",2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain4,iTween.Hash("islocal",true,"y",-0.07f,"time",2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain5,iTween.Hash("islocal",true,"y",0.07f,"time",2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain6,iTween.Hash("islocal",true,"y",-0.07f,"time",2.5f,"loopType",iTween.LoopType.pingPong,"easeType",iTween.EaseType.linear));
	}

	/// <summary>
	/// Resets the round to its waiting-for-touch state without rebuilding the character or helmet;
	/// characterHealth goes back to the base value, without the health power bonus that
	/// DisplayStart adds.
	/// </summary>
	public void retryGame() {
		Constants.SurvivalBSpeedMin="0.6";
		Constants.SurvivalBSpeedMax="0.75";
		
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);
		
		
		// Drawn again so each run gets new speed tier boundaries.
		tier1End = Random.Range(2,3);
		tier2End = Random.Range(5,7);
		tier3End = Random.Range(9,11);
		tier4End = Random.Range(12,14);
		tier5End = Random.Range(15,18);
		
		allowTouch						= true;
		score							= 0;
		successCount					= 0;
		reward.SetActive(false);
		txtScore.text					= score.ToString();
		iTween.Stop(reward);
		allowMoveFingoo					= false;
		reduceHealth.dimensions			= originalHealthBar;
		characterHealth					= GamePlayController.instance.currenrCharacterHealth;
		// Sprite index 0 is the undamaged look; changeDamageCharacter picks higher indexes as
		// health drops.
		spriteRendererCharacter.sprite	= Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-0");
		blade1.transform.position		= new Vector3(blade1.transform.position.x, originalBladePosition, blade1.transform.position.z);
		blade2.transform.position		= new Vector3(blade2.transform.position.x, originalBladePosition, blade2.transform.position.z);
		blade3.transform.position		= new Vector3(blade3.transform.position.x, originalBladePosition, blade3.transform.position.z);
		
		// Resets bloodBg to opaque so the next death shows it at full strength.
		if(bloodBg != null) {
			bloodBg.SetActive(false);
			bloodBg.transform.renderer.material.color = new Color(1,1,1,1);
			iTween.FadeTo (bloodBg,1,0.1f);
		}
		// Puts the character back at the centre while keeping its height and depth.
		mCharacter.transform.localPosition = new Vector3(0,mCharacter.transform.localPosition.y,mCharacter.transform.localPosition.z);
		
		if(GameController.RemoveAds==0) {
			GameController.instance.BannerAdShow(0.01F);
		}
	}

	/// <summary>
	/// Subscribes to the static touch events every time the object is enabled, but builds the
	/// character, starts DisplayStart and schedules the help window only when no character exists
	/// yet.
	/// </summary>
	void OnEnable()
	{
		Gesture.onTouchDownE			+= onTouchDownE;
		Gesture.onMouse1DownE			+= onTouchDownE;
		
		Gesture.onTouchUpE				+= touchUp;
		Gesture.onMouse1UpE				+= touchUp;
		
		Gesture.onDraggingE				+= onDraggingE;

		s_fingerPutArea.OnTriggerEnterE += onTriggerEvent;
			
		GameController.instance.isGamePlay = true;
		
		if(character == null)
		{

			// The instance is renamed 00_character because the touch handlers recognise the
			// character by that name.
			character = (GameObject) Instantiate(Resources.Load("Prefabs/Characters/00_character_0"));
			character.transform.parent = mCharacter.transform;
			character.transform.name = "00_character";
			// Characters 5 and 1 get their own vertical offsets; all others use 0.15.
			if(GamePlayController.instance.currentcharacter == 5)
				character.transform.localPosition = new Vector3(0, 0.2f, 0);				
			else if(GamePlayController.instance.currentcharacter == 1)
				character.transform.localPosition = new Vector3(0, 0.1f, 0);				
			else
				character.transform.localPosition = new Vector3(0, 0.15f, 0);
			spriteRendererCharacter								= character.transform.GetComponent<SpriteRenderer>();
			spriteRendererCharacter.sprite						= Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-0");
			
			if(GameController.RemoveAds==0) {
				GameController.instance.BannerAdShow(0.0F);
			}
			StartCoroutine("DisplayStart");
			Invoke("instructionShow", 0.3f);
		
		}
	}

	/// <summary>
	/// Opens the survival help window; OnEnable calls it 0.3 s after setup.
	/// </summary>
	void instructionShow() {
		GameObject help = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Help_Survival");
		GameController.instance.PushWindow(help);
	}

	/// <summary>
	/// Loads best score, sounds, helmet and health settings once, about 0.5 s after the first
	/// enable, and hides all round overlays.
	/// </summary>
	IEnumerator DisplayStart()
	{
		if(GameController.instance == null) {
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(0.5f);
		bestScore = PlayerPrefs.GetInt("SurvivalBestScore", 0);
		// Replaces the PlayerPrefs value with level 4's bestScore field from GameDataManager;
		// int.Parse throws if that field is not an integer.
		bestScore = int.Parse (GameDataManager.instance.getlevelDataField (4, "bestScore"));
		
		if(GameController.instance.isSoundEnabled) {
			audioGameOver_1 = Resources.Load<AudioClip>("Sounds/fcfinger_cut_scream");
			audioGameOver_2 = Resources.Load<AudioClip>("Sounds/soundfcfingercut");
		}
		
		GameObject 						helmetPart;
		if(GameController.instance.isSoundEnabled && GamePlayController.instance.current_helmet_weapon > 0) {
			audioHelmetCollide = Resources.Load<AudioClip>("Sounds/FSS-newmode-Collide-Helmet");
		}
		// 0 means no helmet; 1 to 4 spawn bronze, silver, gold or iron. Each spawns a helmet
		// sprite under img-Character and a health bar under GamePlayArea, renamed
		// HelmetProgressBar so the FindChild paths below and deactivateHelmet's GameObject.Find
		// can locate it.
		switch(GamePlayController.instance.current_helmet_weapon)
		{
		case 0:
			GamePlayController.instance.helmetHealth = 0;
			break;
		case 1:
			GamePlayController.instance.helmetHealth  = GameDataManager.instance.GetGameDataField("Weapon", GamePlayController.instance.current_helmet_weapon, "health");
			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmet");
			helmetPart.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			// Only the bronze helmet's height depends on the character; the other helmets use a
			// fixed offset.
			if(GamePlayController.instance.currentcharacter == 5)
				helmetPart.transform.localPosition = new Vector3(0.03f, 0.72f, -0.3f);
			else if(GamePlayController.instance.currentcharacter == 1)
				helmetPart.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);
			else
				helmetPart.transform.localPosition = new Vector3(0.03f, 0.67f, -0.3f);
			
			helmetPart 			= GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmetHealth");
			helmetPart.transform.parent = transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition = new Vector3(helmetPart.transform.localPosition.x, helmetPart.transform.localPosition.y, -0.01f);
			helmetPart.transform.name = "HelmetProgressBar";
			reduceHelmetHelath 		= transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet 				= transform.FindChild("GamePlayArea/img-Character").FindChild("BronzeHelmet").gameObject.GetComponent<tk2dSprite>();
			// Used as the prefix of the damaged helmet sprite names, as in helmetName_2.
			helmetName 				= "bronze";
			break;
		case 2:			
			GamePlayController.instance.helmetHealth  = GameDataManager.instance.GetGameDataField("Weapon", GamePlayController.instance.current_helmet_weapon, "health");
			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmet");
			helmetPart.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			helmetPart.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);			

			helmetPart 			= GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmetHealth");
			helmetPart.transform.parent = transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition = new Vector3(helmetPart.transform.localPosition.x, helmetPart.transform.localPosition.y, -0.01f);
			helmetPart.transform.name = "HelmetProgressBar";
			reduceHelmetHelath 		= transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();			
			mHelmet 				= transform.FindChild("GamePlayArea/img-Character").FindChild("SilverHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName 				= "Silver";
			break;

		case 3:
			GamePlayController.instance.helmetHealth  = GameDataManager.instance.GetGameDataField("Weapon", GamePlayController.instance.current_helmet_weapon, "health");
			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmet");
			helmetPart.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			helmetPart.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);
			
			helmetPart 			= GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmetHealth");
			helmetPart.transform.parent = transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition = new Vector3(helmetPart.transform.localPosition.x, helmetPart.transform.localPosition.y, -0.01f);
			helmetPart.transform.name = "HelmetProgressBar";
			reduceHelmetHelath 		= transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet 				= transform.FindChild("GamePlayArea/img-Character").FindChild("GoldHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName 				= "Gold";
			break;
			
		case 4:
			GamePlayController.instance.helmetHealth  = GameDataManager.instance.GetGameDataField("Weapon", GamePlayController.instance.current_helmet_weapon, "health");
			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmet");
			helmetPart.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			helmetPart.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);
			
			helmetPart 			= GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmetHealth");
			helmetPart.transform.parent = transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition = new Vector3(helmetPart.transform.localPosition.x, helmetPart.transform.localPosition.y, -0.01f);
			helmetPart.transform.name = "HelmetProgressBar";
			reduceHelmetHelath 		= transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet 				= transform.FindChild("GamePlayArea/img-Character").FindChild("IronHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName 				= "Iron";
			break;
		
		}
		// From here on, the bar's full size is whatever the scene bar has, not the field's
		// default.
		originalHealthBar = reduceHealth.dimensions;
		spriteRendererReward        = reward.GetComponent<SpriteRenderer>();
		spriteRendererCountDown 	= countDown.GetComponent<SpriteRenderer>();
		
		txtCoins.text				= GameController.Coins.ToString();
				
		dimensionY					= reduceHealth.dimensions.y;
		bloodBg.SetActive(false);
		countDown.SetActive(false);
		spriteRendererCountDown 	= countDown.GetComponent<SpriteRenderer>();
		rewardStars.SetActive(false);
		coinCollect.SetActive(false);
		heartHeal.SetActive(false);
		reward.SetActive(false);
		textRewardAnimation.SetActive(false);
		
		if(txtRewardAnimation == null) {
			txtRewardAnimation		= textRewardAnimation.GetComponent <TextMesh>();
		}
		
		// Local copies that the hit logic decrements; the GamePlayController values stay at full
		// for percentage math.
		helmetHealth = GamePlayController.instance.helmetHealth;
		characterHealth = GamePlayController.instance.currenrCharacterHealth;
		// Health powers 1 to 4 each add that power's health field; 0 adds nothing.
		switch(GamePlayController.instance.current_health_power)
		{
		case 1:
			characterHealth += GameDataManager.instance.GetGameDataField("Health", GamePlayController.instance.current_health_power, "health");			
			break;
		case 2:
			characterHealth += GameDataManager.instance.GetGameDataField("Health", GamePlayController.instance.current_health_power, "health");			
			break;
		case 3:
			characterHealth += GameDataManager.instance.GetGameDataField("Health", GamePlayController.instance.current_health_power, "health");			
			break;
		case 4:
			characterHealth += GameDataManager.instance.GetGameDataField("Health", GamePlayController.instance.current_health_power, "health");			
			break;
		}
		characterTotalHealth = characterHealth;
		mCharacterBlood.SetActive(false);
	}

	/// <summary>
	/// Removes the static event handlers so they stop calling this object while it is disabled, and
	/// hides the banner.
	/// </summary>
	void OnDisable()
	{
		GameController.instance.BannerAdRemove();
		
		Gesture.onTouchDownE			-= onTouchDownE;
		Gesture.onMouse1DownE			-= onTouchDownE;

		Gesture.onTouchUpE				-= touchUp;
		Gesture.onMouse1UpE				-= touchUp;
		
		Gesture.onDraggingE				-= onDraggingE;

		s_fingerPutArea.OnTriggerEnterE -= onTriggerEvent;
		
		GameController.instance.isGamePlay = false;
	}

	/// <summary>
	/// Only logs blades entering the finger area; no game state changes here.
	/// </summary>
	void onTriggerEvent(Collider2D collider) {
		if(collider.transform.name.Contains("img-Blade")) {
			if(onTriggerFlag) {
				print("Trigger Detecteddddd : " + collider.transform.name);
			}
		}
	}

	/// <summary>
	/// Moves only while the character is held, touch is allowed and the game is not paused; finger
	/// positions outside minPos..maxPos are ignored rather than clamped, so the character stays at
	/// its last valid x.
	/// </summary>
	void onDraggingE(DragInfo dragInfo)
	{
		if(allowMoveFingoo && allowTouch && !GameController.instance.isGamePaused)
		{	
			Vector3 mousePos		=  Camera.main.ScreenToWorldPoint(dragInfo.pos);
			if(mousePos.x > minPos && mousePos.x < maxPos) {
				mCharacter.transform.position	= new Vector3(mousePos.x,mCharacter.transform.position.y,mCharacter.transform.position.z);
			}
		}
	}

	void onTouchDownE(Vector2 pos) {
		// Casts a 2D ray from the UI camera, up to 10 units, to find what was touched.
		Ray 							ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D 					hit = Physics2D.Raycast (ray.origin , ray.direction , 10);
		if(hit.collider != null) {
			if(hit.transform.name.Contains("00_character") && allowTouch && !GameController.instance.isGamePaused) {
				// Only the first touch on the character starts the countdown; later touches just
				// enable dragging.
				if(checkAnimationStarted) {
					checkAnimationStarted = false;
					playTime = Random.Range(0f,1.8f);
					startCountDown ();
				}
				allowMoveFingoo = true;
			}
			else if(hit.collider.name == "btn_pause" && allowTouch && !GameController.instance.isGamePaused)
			{
				// Pause button: touch is blocked, re-enabled after 0.5 s by enableClick, and the
				// pause window is requested 0.5 s later.
				allowTouch = false;
				GameController.instance.isTouchAvailable = true;
				StartCoroutine("enableClick");
				GameController.instance.DisableTouchForDelay(1.5F, true);
				GameController.instance.AddButtonTouchEffect(hit.transform);
				Invoke("showPauseDialog",0.5f);
			}

		}
	}

	/// <summary>
	/// Skipped once bloodBg is showing, so a pause window never opens over the death sequence.
	/// </summary>
	void showPauseDialog (){
		if(!bloodBg.activeInHierarchy) {
			GameObject pause = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Pause");
			GameController.instance.PushWindow(pause);
		}
	}
	
	IEnumerator enableClick()
	{
		yield return new WaitForSeconds(0.5f);
		allowTouch 						= true;
	}

	/// <summary>
	/// Only a release over the character stops dragging; a release anywhere else leaves
	/// allowMoveFingoo as it was.
	/// </summary>
	void touchUp(Vector2 pos) {
		Ray 							ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit2D 					hit = Physics2D.Raycast (ray.origin , ray.direction , 10);
		if((hit.collider != null) && hit.transform.name.Contains("00_character"))
		{
			allowMoveFingoo				= false;
		}
	}

	//Starting the CountDown Timer which will display the Animation "321Go"
	//An Image of which will be placed on the camera above the Game Scene
	//Initially the image will be not active until its activated through this function by user
	//when the Tap is detected on the 00_Fingoo , Count down starts
	
	void startCountDown() {
		// Runs once per countdown step chosen by countCountDown. Each step's last tween calls
		// endCountDown, then nextAnimation, then this method again, so steps 0, 1 and 2 chain on
		// their own and step 3 hands off to goAnimation.
		bladeYPosition = originalBladePosition;
		
		countDown.transform.position = new Vector3(0,0,countDown.transform.position.z);
		
		// Step 3 keeps countDown hidden; every other step makes it opaque and visible.
		if(countCountDown != 3) {
			countDown.transform.renderer.material.color = new Color(1,1,1,1);
			countDown.SetActive(true);
		}
		
		// Step 0 also starts the seconds Timer and sets the sprite to full scale before shrinking
		// to 0.5 and growing to 2 while fading out.
		if(countCountDown == 0) {
			seconds = 1;
			StartCoroutine("Timer");
			if(GameController.instance.isSoundEnabled) {
				GameController.instance.audio.PlayOneShot(audioThree);
			}
			countDown.transform.localPosition = new Vector3(0,0.57f,countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3(1,1,countDown.transform.localScale.z);
			
			
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			
			iTween.ScaleTo(countDown, iTween.Hash ("x", 0.5f, "y",0.5f , "time",0.3f,"easeType", iTween.EaseType.linear));
			
			iTween.ScaleTo(countDown, iTween.Hash ("x", 2, "y",2 , "time",0.3f,"delay",0.3f,"easeType", iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
			iTween.FadeTo (countDown,iTween.Hash ("alpha", 0, "time",0.3f , "delay",0.3f));
			
		}
		else if(countCountDown == 1) {
			if(GameController.instance.isSoundEnabled) {
				GameController.instance.audio.PlayOneShot(audioTwo);
			}
			countDown.transform.localPosition = new Vector3(0,0.57f,countDown.transform.localPosition.z);
			
			// Steps 1 and 2 start transparent and fade in while scaling to 1, before the same
			// shrink, grow and fade out.
			countDown.transform.renderer.material.color = new Color(1,1,1,0);
			
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			
			iTween.ScaleTo(countDown, iTween.Hash ("x", 1, "y",1 , "time",0.2f,"easeType", iTween.EaseType.linear));
			iTween.FadeTo (countDown,iTween.Hash ("alpha", 1, "time",0.2f));
			
			iTween.ScaleTo(countDown, iTween.Hash ("x", 0.5f, "y",0.5f , "time",0.3f,"delay",0.2f,"easeType", iTween.EaseType.linear));
			
			iTween.ScaleTo(countDown, iTween.Hash ("x", 2, "y",2 , "time",0.3f,"delay",0.5f,"easeType", iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
			iTween.FadeTo (countDown,iTween.Hash ("alpha", 0, "time",0.3f , "delay",0.5f));
		}
		else if(countCountDown == 2)
		{
			if(GameController.instance.isSoundEnabled) {
				GameController.instance.audio.PlayOneShot(audioOne);
			}
			countDown.transform.localPosition = new Vector3(0,0.57f,countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3(0,0,countDown.transform.localScale.z);
			countDown.transform.renderer.material.color = new Color(1,1,1,0);
			
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			
			
			iTween.ScaleTo(countDown, iTween.Hash ("x", 1, "y",1 , "time",0.2f,"easeType", iTween.EaseType.linear));
			iTween.FadeTo (countDown,iTween.Hash ("alpha", 1, "time",0.2f ));
			
			iTween.ScaleTo(countDown, iTween.Hash ("x", 2, "y",2 , "time",0.3f,"delay",0.3f,"easeType", iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
			iTween.FadeTo (countDown,iTween.Hash ("alpha", 0, "time",0.3f , "delay",0.3f));
		}
		else if(countCountDown == 3) {
			// Hides the countdown and starts the randomly delayed Go animation.
			countDown.SetActive(false);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			StartCoroutine("goAnimation");
		}
		// Advanced after every step, so the value is 4 once step 3 has run, until startBladeFall
		// resets it.
		countCountDown++;
	}
	
	//Starting the Animation Once the CountDown is over ,
	//Start GO animation which does the pulsing effect and then starts the blade Movement
	
	IEnumerator goAnimation() {
		// Waits 0 to 3 s, then pops the Go sprite from scale 2 to 1 while fading in, and shrinks
		// it to 0.5; the final tween starts the first blade fall.
		float randomDelay = Random.Range(GoAnimRandomDelay_Min,GoAnimRandomDelay_Max);
		yield return new WaitForSeconds(randomDelay);
		countDown.SetActive(true);
		if(GameController.instance.isSoundEnabled) {
			GameController.instance.audio.PlayOneShot(audioGo);
		}
		
		countDown.transform.localPosition = new Vector3(0,0.57f,countDown.transform.localPosition.z);	
		countDown.transform.renderer.material.color = new Color(1,1,1,0);
		countDown.transform.localScale = new Vector3(2,2,countDown.transform.localScale.z);
		
		iTween.ScaleTo(countDown, iTween.Hash ("x", 1, "y",1 , "time",0.1f,"easeType", iTween.EaseType.linear));
		
		iTween.FadeTo (countDown,iTween.Hash ("alpha", 1, "time",0.1f ));
		
		iTween.ScaleTo(countDown, iTween.Hash ("x", 0.5f, "y",0.5f , "time",0.15f,"delay",0.1f,"easeType", iTween.EaseType.linear,"onComplete","startBladeFall","oncompletetarget",gameObject));
			
	}
	
	/// <summary>
	/// Animator-driven countdown on img321Go, waiting one frame so iTween is set up before the
	/// image is activated.
	/// </summary>
	IEnumerator Start321goAnimation() {
		bladeYPosition = originalBladePosition;
		
		yield return 0;
		iTween.Init(img321Go.gameObject);
		img321Go.gameObject.SetActive(true);
		StartCoroutine("Animate321");
	}
	
	/// <summary>
	/// For sprites 0 to 2, triggers ScaleAnim, waits the current clip's length and triggers Stop;
	/// after the third, waits a random delay, shows Go, triggers CallGoAnim and starts the fall 0.2
	/// s later.
	/// </summary>
	IEnumerator Animate321() {
		img321Go.GetComponent<Animator>().SetBool("StopAll",false);
		img321Go.GetComponent<Animator>().ResetTrigger("Stop");
		int	count 						= 0;
		while(count < 3) {
			img321Go.sprite = sprites321Go[count];
			img321Go.GetComponent<Animator>().SetTrigger("ScaleAnim");
			yield return new WaitForSeconds(img321Go.GetComponent<Animator>().GetCurrentAnimationClipState(0).Length);
			img321Go.GetComponent<Animator>().SetTrigger("Stop");
			if(count == 2) {
				float 					randomDelay = Random.Range(GoAnimRandomDelay_Min,GoAnimRandomDelay_Max);
				yield return new WaitForSeconds(randomDelay);
				img321Go.sprite 		= sprites321Go[count + 1];

				img321Go.GetComponent<Animator>().SetTrigger("CallGoAnim");
				yield return new WaitForSeconds(0.2f);
				StartCoroutine("startBladeFall");
			}			
			count++;
		}		
	}
	
	//blade Fall from the Up Side to the Character Fingoo
	
	void startBladeFall() {
		// Starts the endless fall loop, then spends the selected health and helmet powers and
		// clears their selection both in GamePlayController and PlayerPrefs.
		countDown.SetActive(false);
		
		bladeFallAnimation();
		allowBladeFall				= true;
		countCountDown = 0;
		if(GamePlayController.instance.current_health_power != 0) {
			GameDataManager.instance.setPowerCount("Health",GamePlayController.instance.current_health_power,1,0);
			GamePlayController.instance.current_health_power = 0;
			PlayerPrefs.SetInt("current_health", 0);
		}
		if(GamePlayController.instance.current_helmet_weapon != 0) {
			GameDataManager.instance.setPowerCount("Weapon",GamePlayController.instance.current_helmet_weapon,1,0);
			GamePlayController.instance.current_helmet_weapon = 0;
			PlayerPrefs.SetInt("current_helmet", 0);
		}
	}
	
	//animation of blade Fall from the Up Side to the Character Fingoo
	
	void bladeFallAnimation()
	{
		// Starts one fall. Hit flags are reset so the new fall can cause one hit, the speed is
		// chosen, and a random blade is moved to bladeFallY; reaching it calls
		// bladeReverseAnimation.
		wieldingHelmet.SetActive(false);
		fingerCutDone 				= true;
		fingerNotCut			 		= true;
		if(GameController.instance.isSoundEnabled) {
			GameController.instance.audio.PlayOneShot(audioBladeFall);
		}
		// Called before successCount is incremented, so the first fall is judged with a count of
		// 0.
		bladeSpeedFun();
		// The integer overload excludes the upper bound, so the result is 1, 2 or 3.
		int randomBlade = Random.Range(1,4);
		switch (randomBlade)
		{
		case 1:
			blade = blade1;
			break;
		case 2:
			blade = blade2;
			break;
		case 3 :
			blade = blade3;
			break;
			
		}
		// Counts falls started, the first one included.
		successCount++;
		
		// Rewards come on falls 2, 4, 6 and so on; odd falls hide any leftover reward and stop its
		// tween.
		if(successCount%2 == 0)
		{
			generateReward();
		}
		else {
			coinCollect.SetActive(false);
			heartHeal.SetActive(false);
			reward.SetActive(false);
			iTween.Stop(reward);
		}
		iTween.MoveTo (blade,iTween.Hash ("y", bladeFallY, "time",bladeSpeed,"easeType", iTween.EaseType.linear,"onComplete","bladeReverseAnimation","oncompletetarget",gameObject));
	}
	
	//endCountdown ,Starts the next animation as per the logic defined in the IF else If ladder
	
	private void endCountDown() {
		
		StartCoroutine("nextAnimation");
	}
	
	IEnumerator nextAnimation() {
		if(countCountDown == 3) {
			yield return new WaitForSeconds(0.01f);
		}
		else {
			yield return new WaitForSeconds(0.2f);
		}
		startCountDown();
	}

	//reducing character health with decreasing the dimensions of helath Bar as per the condition
	public void reduceCharacterHealth(bool allowSound) {
		
		// One hit per fall: fingerCutDone is set back to true only by bladeFallAnimation.
		if(fingerCutDone) {
			fingerCutDone 	= false;
			fingerNotCut 	= false;
			
			// The helmet absorbs every hit while it has health; only then is character health
			// reduced.
			if(helmetHealth == 0)
			{
				characterHealth--;
				// The cut sound is skipped on the fatal hit, where the game over sounds play
				// instead.
				if(GameController.instance.isSoundEnabled && allowSound && characterHealth != 0) {
					if(audioFingooCut == null) {
						audioFingooCut 	= Resources.Load<AudioClip>("Sounds/CharacterCut/FSS-Each-Fingo-CutSound-" + GamePlayController.instance.currentcharacter);
					}
					GameController.instance.audio.PlayOneShot(audioFingooCut);
				}
				// Only shrinks the bar once health is below base. For example, base 3 and health 2
				// give 200/3 = 66, so a 140-high bar becomes 92.4.
				if(characterHealth < GamePlayController.instance.currenrCharacterHealth) {
					reducePercent 			= (characterHealth * 100)/GamePlayController.instance.currenrCharacterHealth;
					reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x , originalHealthBar.y * (reducePercent/100));
				}
				
				// Death stops the timer, blocks touch and pause, clears allowBladeFall so the
				// returning blade schedules nothing, and runs the blood and game over sequence.
				if(characterHealth == 0) {
					if(GameController.instance.isSoundEnabled) {
						GameController.instance.audio.PlayOneShot(audioGameOver_1);
						GameController.instance.audio.PlayOneShot(audioGameOver_2);
					}
					reward.SetActive(false);					
					StopCoroutine("Timer");

					allowTouch				= false;
					allowPauseScreen		= false;
					StartCoroutine("bloodAnimation");
					
					bladeYPosition			= originalBladePosition;
					allowBladeFall			= false;
					// Reset so that a retry needs a new touch on the character to start the
					// countdown.
					checkAnimationStarted 	= true;
					allowMoveFingoo 		= false;
				}
				else {
					StartCoroutine("characterBloodAnimation");
					changeDamageCharacter(characterHealth);
				}
			}
			else {
				// Helmet hit: the welding effect is shown at the character's x.
				helmetHealth--;
				wieldingHelmet.transform.localPosition	= new Vector3(mCharacter.transform.localPosition.x, wieldingHelmet.transform.localPosition.y, wieldingHelmet.transform.localPosition.z);
				wieldingHelmet.SetActive(true);
				
				if(helmetHealth != 0) {
					if(helmetHealth < 4) {						
						mHelmet.spriteId 	= mHelmet.GetSpriteIdByName(helmetName + "_" + helmetHealth);
					}
					// For example, full helmet health 4 and 2 remaining give 50, so the bar
					// becomes 125 * 0.5 = 62.5 high.
					reducePercent 			= (helmetHealth * 100)/GamePlayController.instance.helmetHealth;
					reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x , reduceHelmetHelathY *  (reducePercent/100));
				}
				else {
					// Height 0 empties the bar when the last helmet hit is used.
					reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x , helmetHealth);
					
					// Spawns a base object at y -4.06 for the helmet halves to land on.
					baseObject = (GameObject)Instantiate(Resources.Load("Prefabs/Helmets/Base"));
					
					// Takes the two halves from the first two children of mCharacter's second
					// child, hides that child's renderer, and turns the halves into physics bodies
					// pushed left and right.
					helmetLeftHalf	= mCharacter.transform.GetChild(1).GetChild(0).gameObject;
					helmetRightHalf	= mCharacter.transform.GetChild(1).GetChild(1).gameObject;					
					baseObject.transform.position = new Vector3(baseObject.transform.position.x,-4.06f,GameObject.Find("img-Character").transform.GetChild(1).position.z);
					mCharacter.transform.GetChild(1).renderer.enabled = false;
					
					helmetLeftHalf.SetActive(true);
					helmetRightHalf.SetActive(true);
					helmetLeftHalf.GetComponent<Rigidbody>().useGravity = true;
					helmetRightHalf.GetComponent<Rigidbody>().useGravity = true;				
					helmetLeftHalf.GetComponent<Rigidbody>().isKinematic = false;
					helmetRightHalf.GetComponent<Rigidbody>().isKinematic = false;
					
					helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50,0,0));
					helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50,0,0));
					
					
					StartCoroutine("deactivateHelmet");
				}
				if(GameController.instance.isSoundEnabled && allowSound) {
					GameController.instance.audio.PlayOneShot(audioHelmetCollide);
				}
				
			}
			// The blade is sent back up whether the helmet or the character took the hit.
			bladeReverseAnimation_1 (allowSound);
			GamePlayController.instance.vibrate();	
		}
	}
	
	/// <summary>
	/// After 0.8 s, removes the base collider's physics material and pushes the halves apart again;
	/// 0.5 s later it hides them, destroys the base, and hides the helmet and its health bar.
	/// </summary>
	IEnumerator deactivateHelmet() {
		yield return new WaitForSeconds(0.8f);

		baseObject.GetComponent<BoxCollider>().material = null;
		helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50,0,0));
		helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50,0,0));
		yield return new WaitForSeconds(0.5f);
		
		helmetLeftHalf.SetActive(false);
		helmetRightHalf.SetActive(false);
	

		Destroy(baseObject);
		mCharacter.transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("HelmetProgressBar").transform.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Shows the blood at the character's x, fades it out over 0.5 s, then hides it and restores
	/// full opacity for the next hit.
	/// </summary>
	IEnumerator characterBloodAnimation() {
		mCharacterBlood.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, mCharacterBlood.transform.localPosition.y,mCharacterBlood.transform.localPosition.z);
		mCharacterBlood.SetActive(true);
		iTween.FadeTo(mCharacterBlood,0,0.5f);
		yield return new WaitForSeconds(0.6f);
		mCharacterBlood.SetActive(false);
		mCharacterBlood.transform.renderer.material.color = new Color(1,1,1,1);
	}
	
	/// <summary>
	/// Shows the blood splash, waits at least a frame, then opens the game over window.
	/// </summary>
	IEnumerator bloodAnimation() {
		bloodBg.SetActive(true);
		
		yield return new WaitForSeconds(0.000001f);
		
		allowTouch				= false;
		gameOverAnimation();
	}
	void gameOverAnimation() {
		GameController.instance.BannerAdRemove ();
		
		// Skipped when an object named gameOver_Ios already exists, so repeated calls do not stack
		// windows.
		if (GameObject.Find("gameOver_Ios") == null) {
			
			GameObject gameOver = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/gameOver_Ios");
			GameController.instance.PushWindow(gameOver);
		}
	}
	
	/// <summary>
	/// Same return logic as bladeReverseAnimation, but called from the hit path, and its sounds
	/// also depend on allowSound.
	/// </summary>
	void bladeReverseAnimation_1(bool allowSound) {
		if(GameController.instance.isSoundEnabled && allowSound) {
			GameController.instance.audio.PlayOneShot(audioBladeReverse);
		}
		// On every third fall, the resting height drops by 0.1 and, if the character is alive, the
		// return ends in the get-ready slide instead of the usual delayed fall.
		if(successCount%3 == 0 && successCount != 0) {
			// With bladeStopDown 2.0, a height of 2.05 drops to 1.95 and then stays there, so the
			// blade ends at most 0.1 below the limit.
			if(bladeYPosition >= bladeStopDown) {
				bladeYPosition -= 0.1f;
			}
			if(characterHealth > 0 && allowGetReady) {
				iTween.MoveTo (blade,iTween.Hash ("y", bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear,"onComplete","getReadyAnimation","oncompletetarget",gameObject));
			}
			else {
				// In this branch the return tween has no callback, so no new fall is scheduled
				// from here.
				allowGetReady = true;
				iTween.MoveTo(blade,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType", iTween.EaseType.linear));
			}
		}
		else if (allowBladeFall) {
			iTween.MoveTo (blade,iTween.Hash ("y", bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear,"onComplete","beforeBladefall","oncompletetarget",gameObject));
		}
		else {
			iTween.MoveTo (blade,iTween.Hash ("y", bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear));
		}
		// Scoring only happens while the character is alive.
		if(characterHealth > 0) {
			StartCoroutine("scoreUpdate");
		}
		
		// A laugh plays only when this fall caused no hit; the clip number advances either way.
		if(fingerNotCut) {
			if (GameController.instance.isSoundEnabled && allowSound) {
				audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh" + fingooSound);
				GameController.instance.audio.PlayOneShot(audioFingooHappy);
			}
			fingooSound++;
			if(fingooSound > 3) {
				fingooSound  = 1;
			}
		}
	}

	/// <summary>
	/// onComplete target of a fall that reached bladeFallY; it picks the next step just like
	/// bladeReverseAnimation_1.
	/// </summary>
	void bladeReverseAnimation() {
		if(GameController.instance.isSoundEnabled) {
			GameController.instance.audio.PlayOneShot(audioBladeReverse);
		}
		if(successCount%3 == 0 && successCount != 0) {
			if(bladeYPosition >= bladeStopDown) {
				bladeYPosition -= 0.1f;
			}
			if(characterHealth > 0 && allowGetReady) {
				iTween.MoveTo (blade,iTween.Hash ("y", bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear,"onComplete","getReadyAnimation","oncompletetarget",gameObject));
			}
			else {
				allowGetReady = true;
				iTween.MoveTo(blade,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType", iTween.EaseType.linear));
			}
		}
		else if (allowBladeFall) {
			iTween.MoveTo (blade,iTween.Hash ("y", bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear,"onComplete","beforeBladefall","oncompletetarget",gameObject));
		}
		else {
			iTween.MoveTo (blade,iTween.Hash ("y", bladeYPosition, "time",0.5f,"easeType", iTween.EaseType.linear));
		}
		if(characterHealth > 0) {
			StartCoroutine("scoreUpdate");
		}
		
		if(fingerNotCut) {
			if (GameController.instance.isSoundEnabled) {
				audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh" + fingooSound);
				GameController.instance.audio.PlayOneShot(audioFingooHappy);
			}
			fingooSound++;
			if(fingooSound > 3) {
				fingooSound  = 1;
			}
		}
	}
	
	void bladeSpeedFun() {
		// Blade speed rises in tiers keyed on successCount. The tier thresholds are drawn with
		// Random.Range(int, int), whose upper bound is excluded, so tier1End is always 2, tier2End
		// is 5 or 6, tier3End is 9 or 10, tier4End is 12 or 13 and tier5End is 15, 16 or 17.
		if(successCount <= tier1End) {
			// Super star mode picks the speed directly and leaves the range strings unchanged.
			if(isSuperStarMode) {
				bladeSpeed	= Random.Range(0.5f,0.6f);
			}
			else {
				Constants.SurvivalBSpeedMin="0.60";
				Constants.SurvivalBSpeedMax="0.75";
			}
		}
		else if(successCount <= tier2End) {
			if(isSuperStarMode) {
				bladeSpeed	= Random.Range(0.3f,0.5f);
			}
			else {
				Constants.SurvivalBSpeedMin="0.50";
				Constants.SurvivalBSpeedMax="0.65";
			}
		}
		else if (successCount <= tier3End) {
			if(isSuperStarMode) {
				bladeSpeed	= Random.Range(0.15f,0.25f);
			}
			else {
				Constants.SurvivalBSpeedMin="0.40";
				Constants.SurvivalBSpeedMax="0.55";
			}
		}
		else if(successCount <= tier4End) {
			if(isSuperStarMode) {
				bladeSpeed	= Random.Range(0.15f,0.25f);
			}
			else {
				Constants.SurvivalBSpeedMin="0.30";
				Constants.SurvivalBSpeedMax="0.45";
			}
		}
		else if(successCount <= tier5End) {
			if(isSuperStarMode) {
				bladeSpeed	= Random.Range(0.15f,0.25f);
			}
			else {
				Constants.SurvivalBSpeedMin="0.25";
				Constants.SurvivalBSpeedMax="0.35";
			}
		}
		else {
			if(isSuperStarMode) {
				bladeSpeed	= Random.Range(0.15f,0.25f);
			}
			else {
				Constants.SurvivalBSpeedMin="0.15";
				Constants.SurvivalBSpeedMax="0.30";
			}
		}
		// bladeSpeed is used as the iTween duration of the fall, so a smaller value means a faster
		// blade. For example, at successCount 4 with tier2End = 5 the fall takes between 0.50 and
		// 0.65 seconds. Super star mode keeps the speed picked above.
		if(!isSuperStarMode) {
			bladeSpeed = Random.Range(float.Parse(Constants.SurvivalBSpeedMin, CultureInfo.InvariantCulture),float.Parse(Constants.SurvivalBSpeedMax, CultureInfo.InvariantCulture));
		}
	}
	
	/// <summary>
	/// Chooses a reward for this even fall and places it beside the character, visible for one
	/// second.
	/// </summary>
	void generateReward() {
		// On every 12th fall, when health is below base, the reward is a heart; otherwise it is a
		// random ruby, silver or gold (1 to 3).
		if(successCount%12 == 0 && characterHealth < GamePlayController.instance.currenrCharacterHealth) {
			coinsType			= 4;
			spriteRendererReward.sprite			= spriteHealth;
		}
		else {
			coinsType = Random.Range (1,4);
			switch(coinsType)
			{
			case 1:
				spriteRendererReward.sprite			= spriteRuby;
				break;
			case 2:
				spriteRendererReward.sprite			= spriteSilver;
				break;
			case 3:
				spriteRendererReward.sprite			= spriteGold;
				break;
			}
		}
		float randomXPos 	= 0;
		randomXPos 			= Random.Range(minPos,maxPos);
		// A spot within 1 unit of the character moves 1.5 right, or 1.5 left if that passes
		// maxPos. For example, character at 1.0 and spot 1.4: 2.5 > 2.25, so the reward goes to
		// -0.5.
		if(Mathf.Abs(mCharacter.transform.position.x - randomXPos) < 1) {
			randomXPos 		= mCharacter.transform.position.x + 1.5f;
			if(maxPos < randomXPos) {
				randomXPos 		= mCharacter.transform.position.x - 1.5f;
			}
		}
		
		reward.transform.position = new Vector3(randomXPos,reward.gameObject.transform.position.y,reward.gameObject.transform.position.z);
		
		reward.SetActive(true);
		iTween.Stop(reward);
		iTween.RotateTo(reward,iTween.Hash("z",30,"time",0.5f, "easeType", iTween.EaseType.linear,"loopType",iTween.LoopType.pingPong));
		//Reward End Time
		StartCoroutine("rewardEnd");
	}
	
	/// <summary>
	/// Gives the player one second to collect the reward before it hides and its rotation tween
	/// stops.
	/// </summary>
	IEnumerator rewardEnd() {
		yield return new WaitForSeconds(1f);
		reward.SetActive(false);
		iTween.Stop(reward);
	}
	private int totalScore;
	
	/// <summary>
	/// After 0.2 s, adds the score for this fall (computed from bladeSpeed), saves a new best
	/// score, and counts the display up in growing steps.
	/// </summary>
	IEnumerator scoreUpdate() {
		yield return new WaitForSeconds(0.2f);
		// Checked again after the wait, since the character may have died in between.
		if(characterHealth > 0)
		{
			totalScore 				= score + GamePlayController.instance.calculateScore(bladeSpeed);
			
			int i 					= 0;
			// Step size is a thirtieth of the target; each tick adds a step that grows by this
			// amount.
			int incrementalValue 	= totalScore/30;
			
			if(PlayerPrefs.GetInt("SurvivalBestScore" ,0)< totalScore) {
				// When the old best is 0, the ribbons are not shown; the flag is just cleared so
				// they stay hidden for the rest of the run.
				if(highScoreRibbonFallFlag && bestScore != 0) {
					if(GameController.instance.isSoundEnabled) {
						GameController.instance.audio.PlayOneShot(audioHighScore);		
					}
					highScoreRibbonFallFlag = false;
					highScoreRibbonFall.SetActive(true);
					highScoreRibbonFall2.SetActive(true);
					highScoreRibbonFall3.SetActive(true);
				}else if(bestScore == 0) {
					highScoreRibbonFallFlag = false;
				}
				bestScore = totalScore;
				PlayerPrefs.SetInt("SurvivalBestScore",bestScore);
				GameDataManager.instance.setlevelDataField("bestScore",4, bestScore);
			}
			
			// With score 0 and totalScore 300, the steps are 0, 10, 20, 30 and so on, so the
			// display shows 0, 10, 30, 60, 100, 150, 210, 280 and then the exact final value.
			while(score < totalScore) {
				score = score + i;
				txtScore.text = score.ToString();
				yield return new WaitForSeconds(0.1f);
				i = i + incrementalValue;
			}
			score = totalScore;
			txtScore.text = score.ToString();
				
		}
	}

	/// <summary>
	/// Waits the survival delay from GamePlayController, then starts the next fall.
	/// </summary>
	IEnumerator beforeBladefall() {
		yield return new WaitForSeconds(GamePlayController.instance.survival_dealy);
		bladeFallAnimation ();
	}
	
	/// <summary>
	/// Shows the get-ready sprite off-screen at x 7 and slides it to the centre in 0.25 s.
	/// </summary>
	void getReadyAnimation() {
		spriteRendererCountDown.sprite			= SpriteCountGetReady;
		countDown.SetActive(true);
		countDown.transform.localPosition		= new Vector3(7 , countDown.transform.localPosition.y, countDown.transform.localPosition.z); 
		countDown.transform.localScale			= new Vector3(1,1,countDown.transform.localScale.z);
		
		iTween.MoveBy (countDown,iTween.Hash ("x", -7, "time",0.25f,"easeType", iTween.EaseType.linear,"onComplete","getReadyEndAnimation","oncompletetarget",gameObject));
	}
	
	void getReadyEndAnimation() {
		if(GameController.instance.isSoundEnabled) {
			GameController.instance.audio.PlayOneShot(audioGetReady);
		}
		// After a 0.25 s hold with the get-ready sound, slides it off to the left; the end of that
		// slide starts the next fall.
		iTween.MoveBy (countDown,iTween.Hash ("x", -7, "time",0.25f,"easeType", iTween.EaseType.linear,"delay",0.25f,"onComplete","bladeFallAnimation","oncompletetarget",gameObject));
	}
	
	/// <summary>
	/// Runs until StopCoroutine on death; it is started at countdown step 0.
	/// </summary>
	IEnumerator Timer() {
		while(true)
		{
			yield return new WaitForSeconds(1);
			seconds ++;
		}	
	}
	
	public void giveReward() {
		// Starts collecting the reward currently chosen by coinsType.
		StartCoroutine("rewardGiven");
	}
	
	IEnumerator rewardGiven() {
		int animationCoins	= 0;
		if(GameController.instance.isSoundEnabled) {
			GameController.instance.audio.PlayOneShot(audioGetCoins);
		}
		yield return new WaitForSeconds(0.1f);
		// Coin amounts are 500, 2000 and 5000 for ruby, silver and gold; a heart gives no coins.
		if(coinsType == 1) {
			animationCoins = 500;
		}
		else if (coinsType == 2) {
			animationCoins = 2000;
		}
		else if (coinsType == 3) {
			animationCoins = 5000;
		}
		else if (coinsType == 4) {
			// A heart adds 2 health. For example, base 4 and health 1 give 3, so the bar is at
			// 75%; health 3 gives 5, so the bar shows full.
			characterHealth+=2;
			if(characterHealth <= GamePlayController.instance.currenrCharacterHealth) {
				reducePercent							= (characterHealth * 100)/GamePlayController.instance.currenrCharacterHealth;
				reduceHealth.dimensions					= new Vector2(reduceHealth.dimensions.x , originalHealthBar.y * (reducePercent/100));
				changeDamageCharacter(characterHealth);
			}
			else
			{
				reduceHealth.dimensions					= originalHealthBar;
				changeDamageCharacter(characterHealth);
			}
		}
		
		reward.SetActive(false);
		// The coin total changes even for a heart, where animationCoins stays 0, and the currency
		// is then pushed through GameController.
		GameController.Coins						+= animationCoins;
		txtCoins.text 								= GameController.Coins.ToString();
		GameController.instance.UpdateGameCurrencyFromConstans(0);
		if(coinsType == 4) {
			heartHeal.transform.position 			= new Vector3(reward.transform.position.x , reward.transform.position.y , heartHeal.transform.position.z); 
			heartHeal.SetActive(true);
		}
		else {
			coinCollect.transform.position 				= new Vector3(reward.transform.position.x , reward.transform.position.y , coinCollect.transform.position.z); 
			coinCollect.SetActive(true);
			yield return new WaitForSeconds(0.25f);
			showAmountAnimation();
		}
	}
	
	/// <summary>
	/// Shows the collected amount above the ground at the reward's x, scales it up to 1.5, then
	/// down to 0.5, then hides it.
	/// </summary>
	void showAmountAnimation() {
		if(txtRewardAnimation == null) {
			txtRewardAnimation			= textRewardAnimation.GetComponent <TextMesh>();
		}
		if(coinsType == 1) {
			txtRewardAnimation.text = "500+";
		}
		else if (coinsType == 2) {
			txtRewardAnimation.text = "2000+";
		}
		else if (coinsType == 3) {
			txtRewardAnimation.text = "5000+";
		}
		
		textRewardAnimation.transform.localPosition	= new Vector3(reward.transform.localPosition.x , -2.07f , textRewardAnimation.transform.localPosition.z);
		textRewardAnimation.SetActive(true);
		
		iTween.ScaleTo(textRewardAnimation, iTween.Hash ("x", 1.5f, "y",1.5f , "time",0.25f,"easeType", iTween.EaseType.linear,"onComplete","endRewardAmountAnimation","oncompletetarget",gameObject));
	}
	
	void endRewardAmountAnimation() {
		iTween.ScaleTo(textRewardAnimation, iTween.Hash ("x", 0.5f, "y",0.5f , "time",0.25f,"easeType", iTween.EaseType.linear,"onComplete","deactivateText","oncompletetarget",gameObject));
	}
	
	void deactivateText() {
		textRewardAnimation.SetActive(false);
	}
	
	/// <summary>
	/// Sprite index is the health lost. For example, base 4 and health 1 load damagecharacter-N-3;
	/// health above base falls back to index 0, and a sprite that fails to load leaves the current
	/// one in place.
	/// </summary>
	void changeDamageCharacter(int characterHealth) {
		Sprite characterSprite 		= Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-" + (GamePlayController.instance.currenrCharacterHealth - characterHealth));
		if(GamePlayController.instance.currenrCharacterHealth - characterHealth < 0) {
			characterSprite 		= Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-0");
		}
		if(characterSprite != null) {
			spriteRendererCharacter.sprite		= characterSprite;
		}
		characterSprite				= null;
	}

	public void resumeGamePlay() {
		// Turns touch back on after the pause window closes.
		allowTouch = true;
	}

	void OnApplicationPause(bool pause)
	{
		// When the app goes to the background during play, with no Pause or gameOver_Ios object
		// present, it takes the same steps as the pause button.
		if(pause)
		{
			if(allowTouch && !GameController.instance.isGamePaused && GameObject.Find ("Pause") == null && GameObject.Find ("gameOver_Ios") == null && allowTouch) {
				allowTouch = false;
				GameController.instance.isTouchAvailable = true;
				StartCoroutine("enableClick");
				GameController.instance.DisableTouchForDelay(1.5F, true);
				
				Invoke("showPauseDialog",0.5f);
			}
		}
	}
}
