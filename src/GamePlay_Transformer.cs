/*
 * Runs one mode of a blade-dodging game: the player drags a character sideways under three blades,
 * and each round two of them fall while one lane stays open. The first touch on the character
 * starts a 3-2-1 countdown that is chained through iTween completion callbacks (startCountDown,
 * endCountDown, nextAnimation). The countdown ends in startBladeFall, which starts a loop of
 * bladeFallAnimation, a blade-return method, and then either beforeBladefall or the get-ready
 * slide. Hits reported through reduceCharacterHealth take helmet health first and then character
 * health, and the last character hit opens the game-over window. giveReward pays out the reward
 * shown on some falls. Many flags on this component gate touch, sounds and which step of the loop
 * runs next, and retryGame resets score, health and positions for a new run.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class GamePlay_Transformer : MonoBehaviour
{
	#region DECLERATION

	// This is only instance of whole project which is used to reference it from anywhere
	public static GamePlay_Transformer instance;

	/// <summary>
	/// Effect objects shown at the reward's position when a pickup is collected: heartHeal for the
	/// health reward, coinCollect for coins.
	/// </summary>
	public GameObject coinCollect, heartHeal;
	/// <summary>
	/// Shown at the character's x each time a blade strikes the helmet, and hidden again when the
	/// next fall starts.
	/// </summary>
	public GameObject wieldingHelmet;

	/// <summary>
	/// Background pieces bobbed up and down by the Animation coroutine; odd-numbered pieces start
	/// moving up and even-numbered ones start moving down.
	/// </summary>
	public GameObject mountain1, mountain2, mountain3;

	public GameObject mountain4, mountain5, mountain6;

	/// <summary>
	/// Three ribbons shown together the first time in a run that the score passes a previously
	/// stored best; highScoreRibbonFallFlag keeps them from firing twice.
	/// </summary>
	public GameObject highScoreRibbonFall,highScoreRibbonFall2,highScoreRibbonFall3;
	private bool highScoreRibbonFallFlag = true;

	public AudioClip audioHighScore;

	public AudioClip audioThree,audioTwo,audioOne,audioGo,audioGetReady;
	public AudioClip audioBladeReverse,audioBladeFall;
	public AudioClip audioGetCoins;

	/// <summary>
	/// Loaded from Resources when first needed rather than assigned in the editor.
	/// </summary>
	private AudioClip audioFingooCut,audioFingooHappy;
	private AudioClip audioGameOver_1,audioGameOver_2;

	private AudioClip audioHelmetCollide;

	/// <summary>
	/// True while a touch that began on the character is held, so drags move it; set by
	/// onTouchDownE and cleared by touchUp or by death.
	/// </summary>
	private bool allowMoveFingoo = false;
	/// <summary>
	/// Set when the first fall starts; while it is true, a blade return chains into the next fall
	/// through beforeBladefall, and death clears it so the loop stops.
	/// </summary>
	private bool allowBladeFall = false;
	/// <summary>
	/// Reward kind: 1 to 3 are coin rewards and 4 is the health reward; read later by rewardGiven
	/// and showAmountAnimation.
	/// </summary>
	private int coinsType = 4;

	/// <summary>
	/// Hits the helmet can still absorb; while it is above zero, each hit takes from it instead of
	/// from characterHealth.
	/// </summary>
	private int helmetHealth = 0;

	/// <summary>
	/// Hits the character can still take this run; it starts from the controller's value plus any
	/// health power bonus, so it can exceed that base.
	/// </summary>
	private int characterHealth = 2;

	/// <summary>
	/// Score shown on screen; scoreUpdate counts it up toward each new total.
	/// </summary>
	[HideInInspector]
	public int score;

	[HideInInspector]
	public int bestScore = 0;

	/// <summary>
	/// Number of falls started this run; it drives the blade speed tiers, the every-third get-ready
	/// step and the every-twelfth health reward.
	/// </summary>
	[HideInInspector]
	public int successCount = 0;

	[HideInInspector]
	public int onceShown = 0;

	/// <summary>
	/// True until the first touch on the character starts the countdown, and set again on death so
	/// a later touch can restart it.
	/// </summary>
	private bool checkAnimationStarted = true;
	private bool onTriggerFlag = true;
	/// <summary>
	/// Lets bladeFallAnimation spawn a reward. It is cleared when a reward spawns and set again
	/// only by a return where successCount is not a multiple of three, so the fall after every
	/// third one gets no reward.
	/// </summary>
	private bool allowRewardGeneration = true;

	/// <summary>
	/// dimensionY holds the health bar's starting height; reducePercent is the remaining percentage
	/// of health or helmet health used to size the bars.
	/// </summary>
	private float dimensionY = 0.0f, reducePercent = 0.0f;
	private float playTime = 0.0f;

	/// <summary>
	/// Exclusive x limits for dragging the character, and also the range a reward's x is drawn
	/// from.
	/// </summary>
	private float minPos = -2.25f, maxPos = 2.25f;
	/// <summary>
	/// Total length of the countdown's final grow-and-fade; endCountDown uses half of it.
	/// </summary>
	private float countDownTime = 0.5f;
	/// <summary>
	/// Duration in seconds of a blade fall tween, so a smaller value means a faster blade;
	/// bladeSpeedFun sets it before each fall.
	/// </summary>
	private float bladeSpeed = 1.0f;
	/// <summary>
	/// Countdown step index: 0, 1 and 2 show the numbers and 3 starts the go step. startCountDown
	/// increments it after each step and startBladeFall resets it to 0.
	/// </summary>
	private int countCountDown;

	/// <summary>
	/// Full-size dimensions of the health bar; DisplayStart replaces them with the bar's real
	/// dimensions, and they are restored on retry or on a full heal.
	/// </summary>
	private Vector2 originalHealthBar = new Vector2 (21.0f, 140.0f);
	/// <summary>
	/// Resting height the falling blades return to; it starts at originalBladePosition and drops by
	/// 0.1 every third fall while it is at or above bladeStopDown.
	/// </summary>
	private float bladeYPosition = 0.0f;
	public float originalBladePosition = 0.0f, bladeFallY = 0.0f, bladeStopDown = 0.0f;

	/// <summary>
	/// The two blades chosen to fall this round; the third blade marks the open lane.
	/// </summary>
	private GameObject  blade_Fall_1, blade_Fall_2;

	/// <summary>
	/// Master gate for touch handling; cleared while the pause flow runs and after death.
	/// </summary>
	private bool allowTouch = true;

	/// <summary>
	/// Range in seconds of the random wait before the go signal appears.
	/// </summary>
	private float GoAnimRandomDelay_Min = 0f, GoAnimRandomDelay_Max = 3f;

	/// <summary>
	/// When true, bladeSpeedFun draws fall times from fixed faster ranges instead of from the
	/// Constants strings.
	/// </summary>
	public bool isSuperStarMode = false;

	public GameObject mCharacter, mCharacterBlood;
	public GameObject blade1, blade2, blade3;
	public GameObject reward, rewardStars, countDown, bloodBg, textRewardAnimation;

	public tk2dSlicedSprite reduceHealth;
	private tk2dSlicedSprite reduceHelmetHelath;
	private tk2dSprite mHelmet;

	public EasyFontTextMesh txtScore, txtCoins;
	private TextMesh txtRewardAnimation;

	private Ray ray;
	private RaycastHit hit;

	private SpriteRenderer spriteRendererCountDown, spriteRendererReward;
    [HideInInspector]
    public SpriteRenderer spriteRendererCharacter;
	
	public Sprite[] sprites321Go;
	public Sprite SpriteCountGetReady;
	public SpriteRenderer img321Go;

	/// <summary>
	/// Index 1 to 3 of the laugh sound played when a fall ends without a hit; advanced after each
	/// such fall.
	/// </summary>
	private int fingooSound = 1;

    public Sprite spriteGold,spriteSilver,spriteRuby,spriteHealth;

	private bool allowGetReady = true;

    /// <summary>
    /// Prefix of the helmet's damage sprite names, combined with the remaining helmet health as
    /// prefix_N.
    /// </summary>
    private string helmetName;

	/// <summary>
	/// fingerCutDone allows only one hit per fall in reduceCharacterHealth; fingerNotCut marks a
	/// fall without a hit so the laugh sound plays. Both are reset to true when a fall starts.
	/// </summary>
	private bool fingerCutDone = true;
	private bool fingerNotCut = true;

	/// <summary>
	/// The spawned character object under mCharacter; while it is null, OnEnable runs the one-time
	/// setup.
	/// </summary>
	private GameObject character;

	/// <summary>
	/// Objects used for the helmet break effect: a floor base and the two helmet halves, destroyed
	/// or hidden by deactivateHelmet.
	/// </summary>
	private GameObject baseObject, helmetLeftHalf, helmetRightHalf;
	
	[HideInInspector]
	public bool allowPauseScreen = true;

	#endregion

	/// <summary>
	/// Marks this mode as current and keeps only the first instance; a second copy destroys its own
	/// GameObject.
	/// </summary>
	void Awake()
	{
		GamePlayController.CurrentGameMode = GamePlayController.GameMode.TRANSFORMER_MODE;

		if (instance == null)         //Check if instance already exists
			instance = this;
		else      //If instance already exists then destroy this
			Destroy (gameObject);
	}

	// Use this for initialization
	void Start ()
	{
		// Ribbons start hidden and the flag is armed so the high-score effect can fire once this
		// run.
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);

		// First-tier normal-mode fall time range; bladeSpeedFun replaces it with lower values as
		// successCount grows, and retryGame puts these values back.
		Constants.TranBSpeedMin = "0.65";
		Constants.TranBSpeedMax = "0.80";

		if(GameController.instance.isMusicEnabled)
			this.transform.audio.Play();

		StartCoroutine(Animation());   //start the routine.
	}

	/// <summary>
	/// Starts six looping vertical bobs staggered by 0.5 s. Each ping-pong runs 2.5 s each way and
	/// alternates direction between neighbouring pieces, with the last two using linear easing.
	/// </summary>
	IEnumerator Animation()
	{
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
	/// Resets score, health, blades and character for a new run; the countdown restarts on the next
	/// touch because checkAnimationStarted was set to true on death.
	/// </summary>
	public void retryGame ()
	{
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);

		Constants.TranBSpeedMin = "0.65";
		Constants.TranBSpeedMax = "0.80";

		allowTouch = true;
		score = 0;
		successCount = 0;
		reward.SetActive(false);
		coinCollect.SetActive(false);
		heartHeal.SetActive(false);
		
		txtScore.text = score.ToString();

		iTween.Stop(reward);

		allowMoveFingoo = false;

		// The bar goes back to full, and characterHealth is reset to the base value without the
		// health power bonus added in DisplayStart.
		reduceHealth.dimensions = originalHealthBar;

		characterHealth = GamePlayController.instance.currenrCharacterHealth;

		// Suffix -0 is the undamaged sprite; changeDamageCharacter uses higher suffixes for lost
		// health.
		spriteRendererCharacter.sprite =  Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-0");

		blade1.transform.position = new Vector3 (blade1.transform.position.x, originalBladePosition, blade1.transform.position.z);
		blade2.transform.position = new Vector3 (blade2.transform.position.x, originalBladePosition, blade2.transform.position.z);
		blade3.transform.position = new Vector3 (blade3.transform.position.x, originalBladePosition, blade3.transform.position.z);

		// Back to the starting size and height; each successful blade return grows the character
		// by 0.1 up to 1.0.
		mCharacter.transform.localScale = new Vector3 (0.5f, 0.5f, 0.0f);
		mCharacter.transform.localPosition = new Vector3 (0.0f, -3.05f , mCharacter.transform.localPosition.z);
		
		if (bloodBg != null) 
		{
			bloodBg.SetActive(false);
			// Restores the blood overlay to full opacity while it is hidden, ready for the next
			// death.
			bloodBg.transform.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			iTween.FadeTo (bloodBg, 1.0f, 0.1f);
		}

		mCharacter.transform.localPosition = new Vector3 (0f, mCharacter.transform.localPosition.y, mCharacter.transform.localPosition.z);

		// A banner ad is shown only when ads have not been removed.
		if(GameController.RemoveAds==0)
			GameController.instance.BannerAdShow (0.01f);
	}

	/// <summary>
	/// Subscribes the touch, mouse and drag handlers; OnDisable removes the same ones, so enabling
	/// and disabling must stay paired or handlers would run twice.
	/// </summary>
	void OnEnable()
	{
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;

		Gesture.onTouchUpE += touchUp; 
		Gesture.onMouse1UpE += touchUp;

		Gesture.onDraggingE +=  onDraggingE;

		s_fingerPutArea.OnTriggerEnterE+= onTriggerEvent;

		GameController.instance.isGamePlay = true;

		// One-time setup: the character prefab is spawned only once, so re-enabling this component
		// just re-subscribes the events.
		if (character == null) 
		{
			character = (GameObject)Instantiate  (Resources.Load ("Prefabs/Characters/00_character_0"));
			character.transform.parent = mCharacter.transform;
			character.transform.name = "00_character";

			// Characters 5 and 1 sit at different heights within the parent; all other characters
			// use 0.15.
			if(GamePlayController.instance.currentcharacter==5)
				character.transform.localPosition = new Vector3(0.0f,0.2f,0.0f);
			else if(GamePlayController.instance.currentcharacter==1)
				character.transform.localPosition = new Vector3(0.0f,0.1f,0.0f);
			else
				character.transform.localPosition = new Vector3(0.0f,0.15f,0.0f);

			spriteRendererCharacter = character.transform.GetComponent<SpriteRenderer> ();
			spriteRendererCharacter.sprite =  Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-0");
			
			mCharacter.transform.localScale = new Vector3 (0.5f, 0.5f, mCharacter.transform.localScale.z);
			mCharacter.transform.localPosition = new Vector3 (mCharacter.transform.localPosition.x, -3.05f , mCharacter.transform.localPosition.z);

			if(GameController.RemoveAds==0)
				GameController.instance.BannerAdShow (0f);

			// DisplayStart waits before reading the managers and spawning the helmet; the help
			// window is pushed 0.3 s after enable.
			StartCoroutine("DisplayStart");

			Invoke("instructionShow",0.3f);
		}
	}


	/// <summary>
	/// Pushes this mode's help window onto the controller's window stack.
	/// </summary>
	void instructionShow()
	{
		GameObject instruction=GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Help_Transformer");
		GameController.instance.PushWindow(instruction);
	}
	
	/// <summary>
	/// Waits 0.5 s (0.7 s if the controller singleton is missing), then loads the best score,
	/// sounds, helmet and health bonus for the run. The helmet spawned depends on
	/// current_helmet_weapon values 1 to 4; 0 means no helmet and no helmet bar.
	/// </summary>
	IEnumerator DisplayStart ()
	{
		if (GameController.instance == null) 
		{
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		bestScore = PlayerPrefs.GetInt("TransformerBestScore",0);
		// scoreUpdate uses this value to decide whether the high-score ribbon may show.
		bestScore = int.Parse(GameDataManager.instance.getlevelDataField(6,"bestScore"));

		if (GameController.instance.isSoundEnabled) 
		{
			audioGameOver_1 =  Resources.Load<AudioClip>("Sounds/fcfinger_cut_scream");
			audioGameOver_2 =  Resources.Load<AudioClip>("Sounds/soundfcfingercut");
		}

		GameObject helmetPart=null;

		// The collide sound is loaded only when a helmet is equipped.
		if (GameController.instance.isSoundEnabled && GamePlayController.instance.current_helmet_weapon > 0) 
		{
			audioHelmetCollide =  Resources.Load<AudioClip>("Sounds/FSS-newmode-Collide-Helmet");
		}

		// Each helmet case spawns the helmet under img-Character, spawns a health bar under
		// GamePlayArea renamed HelmetProgressBar, and caches the bar sprite and helmet sprite that
		// reduceCharacterHealth later updates.
		switch(GamePlayController.instance.current_helmet_weapon)
		{
		case 0:
			GamePlayController.instance.helmetHealth = 0;
			break;
		case 1:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon,"health");
				helmetPart =GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmet");
			
			helmetPart.transform.parent=this.transform.FindChild("GamePlayArea/img-Character");

			helmetPart.transform.localScale=new Vector3(1,1,helmetPart.transform.localScale.z);

			// Bronze is the only helmet whose height depends on the character; the other helmets
			// always use 0.62.
			if(GamePlayController.instance.currentcharacter==5)
				helmetPart.transform.localPosition=new Vector3(0.03f,0.72f,-0.3f);
			else if(GamePlayController.instance.currentcharacter==1)
				helmetPart.transform.localPosition=new Vector3(0.03f,0.62f,-0.3f);
			else
				helmetPart.transform.localPosition=new Vector3(0.03f,0.67f,-0.3f);

			helmetPart =GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmetHealth");
			helmetPart.transform.parent=this.transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition=new Vector3(helmetPart.transform.localPosition.x,helmetPart.transform.localPosition.y,-0.01f);
			
			helmetPart.transform.name="HelmetProgressBar";
			
			// This path lookup depends on the rename on the line above.
			reduceHelmetHelath = this.transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = this.transform.FindChild("GamePlayArea/img-Character").FindChild("BronzeHelmet").gameObject.GetComponent<tk2dSprite>();
			
			helmetName = "bronze";

			break;
		case 2:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon,"health");
				helmetPart =GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmet");
			
			helmetPart.transform.parent=this.transform.FindChild("GamePlayArea/img-Character");
			
			helmetPart.transform.localScale=new Vector3(1,1,helmetPart.transform.localScale.z);
			
				helmetPart.transform.localPosition=new Vector3(0.03f,0.62f,-0.3f);
			
			helmetPart =GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmetHealth");
			helmetPart.transform.parent=this.transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition=new Vector3(helmetPart.transform.localPosition.x,helmetPart.transform.localPosition.y,-0.01f);

			helmetPart.transform.name="HelmetProgressBar";

			reduceHelmetHelath = this.transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = this.transform.FindChild("GamePlayArea/img-Character").FindChild("SilverHelmet").gameObject.GetComponent<tk2dSprite>();
			
			helmetName = "Silver";

			break;
		case 3:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon,"health");
				helmetPart =GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmet");
			
			helmetPart.transform.parent=this.transform.FindChild("GamePlayArea/img-Character");
			
			helmetPart.transform.localScale=new Vector3(1,1,helmetPart.transform.localScale.z);
			
				helmetPart.transform.localPosition=new Vector3(0.03f,0.62f,-0.3f);
			
			helmetPart =GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmetHealth");
			helmetPart.transform.parent=this.transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition=new Vector3(helmetPart.transform.localPosition.x,helmetPart.transform.localPosition.y,-0.01f);
			
			helmetPart.transform.name="HelmetProgressBar";
			
			reduceHelmetHelath = this.transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = this.transform.FindChild("GamePlayArea/img-Character").FindChild("GoldHelmet").gameObject.GetComponent<tk2dSprite>();
			
			helmetName = "Gold";

			break;
		case 4:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon,"health");
				helmetPart =GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmet");
			
			helmetPart.transform.parent=this.transform.FindChild("GamePlayArea/img-Character");
			
			helmetPart.transform.localScale=new Vector3(1,1,helmetPart.transform.localScale.z);
			
				helmetPart.transform.localPosition=new Vector3(0.03f,0.62f,-0.3f);
			
			helmetPart =GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmetHealth");
			helmetPart.transform.parent=this.transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition=new Vector3(helmetPart.transform.localPosition.x,helmetPart.transform.localPosition.y,-0.01f);
			
			helmetPart.transform.name="HelmetProgressBar";
			
			reduceHelmetHelath = this.transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = this.transform.FindChild("GamePlayArea/img-Character").FindChild("IronHelmet").gameObject.GetComponent<tk2dSprite>();
			
			helmetName = "Iron";

			break;
		}

		// Captures the editor size of the health bar so later health percentages scale from it.
		originalHealthBar = reduceHealth.dimensions;

		spriteRendererReward = reward.GetComponent<SpriteRenderer> ();
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer> ();

		txtCoins.text = GameController.Coins.ToString ();
		
		dimensionY = reduceHealth.dimensions.y;		

		bloodBg.SetActive(false);
		countDown.SetActive(false);

		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer> ();
		rewardStars.SetActive(false);
		reward.SetActive(false);
		textRewardAnimation.SetActive (false);
		
		if(txtRewardAnimation==null)
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh>();

		// Copies the helmet hits for this run from the controller value set in the switch above.
		helmetHealth = GamePlayController.instance.helmetHealth;

		characterHealth = GamePlayController.instance.currenrCharacterHealth;
		
		// A selected health power adds its configured hits on top of the base; cases 1 to 4 make
		// the same call with the power index.
		switch(GamePlayController.instance.current_health_power)
		{
		case 1:
			characterHealth = characterHealth + GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
			
			break;
		case 2:
			characterHealth = characterHealth + GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
			
			break;
		case 3:
			characterHealth = characterHealth + GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
			
			break;
		case 4:
			characterHealth = characterHealth + GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
			
			break;
		}
		
		mCharacterBlood.SetActive(false);
	}

	/// <summary>
	/// Removes the banner and unsubscribes the same handlers that OnEnable added.
	/// </summary>
	void OnDisable()
	{
		GameController.instance.BannerAdRemove();

		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;

		Gesture.onTouchUpE -= touchUp;
		Gesture.onMouse1UpE -= touchUp;

		Gesture.onDraggingE -=  onDraggingE;

		s_fingerPutArea.OnTriggerEnterE -= onTriggerEvent;

		GameController.instance.isGamePlay = false;
	}

	void onTriggerEvent(Collider2D collider) 
	{
		if ((collider.transform.name.Contains("img-Blade")) && onTriggerFlag) 
		{
		}
	}

	/// <summary>
	/// While the touch that started on the character is held, the character follows the finger's
	/// world x. Positions at or beyond ±2.25 are ignored rather than clamped, so the character
	/// stops short of the edge.
	/// </summary>
	void onDraggingE (DragInfo dragInfo)
	{
		if (allowMoveFingoo && allowTouch && !GameController.instance.isGamePaused)
		{
			Vector3 pos=Camera.main.ScreenToWorldPoint(dragInfo.pos);
			
			if(pos.x > minPos && pos.x < maxPos)
			{
				mCharacter.transform.position = new Vector3(pos.x,mCharacter.transform.position.y,mCharacter.transform.position.z);
			}
		}
	}

	/// <summary>
	/// Raycasts from the UI camera up to 10 units. A hit on the character starts dragging and, on
	/// the first touch since start or death, the countdown; a hit on the pause button starts the
	/// pause flow.
	/// </summary>
	void onTouchDownE (Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);

		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10.0f);
		
		if(hit.collider!=null)
		{
			if(hit.transform.name.Contains("00_character") && allowTouch && !GameController.instance.isGamePaused)
			{
				if(checkAnimationStarted)
				{
					checkAnimationStarted = false;

					playTime = UnityEngine.Random.Range(0.0f,1.8f);
					
					startCountDown();
				}
				
				allowMoveFingoo = true;
			}
			else if(hit.collider.name=="btn_pause" && allowTouch && !GameController.instance.isGamePaused)
			{
				// Touch is blocked at once so a second tap cannot queue another pause; enableClick
				// restores it after 0.5 s and the dialog opens after the same delay.
				allowTouch=false;

				GameController.instance.isTouchAvailable = true;

				StartCoroutine("enableClick");

				GameController.instance.DisableTouchForDelay(1.5f,true);
				GameController.instance.AddButtonTouchEffect(hit.transform);

				Invoke("showPauseDialog",0.5f);
			}
		}
	}

	/// <summary>
	/// The pause window is not opened once the blood overlay is active, so a pause requested just
	/// as the character dies does nothing.
	/// </summary>
	void showPauseDialog()
	{
		Debug.LogError("bloodBg.activeInHierarchy : " + bloodBg.activeInHierarchy);

		if(!bloodBg.activeInHierarchy)
		{
			GameObject pause=GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Pause");
			GameController.instance.PushWindow(pause);
		}
	}

	IEnumerator enableClick()
	{
		yield return new WaitForSeconds(0.5f);

		allowTouch=true;
	}

	/// <summary>
	/// Releasing over the character stops dragging; releasing elsewhere leaves allowMoveFingoo set.
	/// </summary>
	void touchUp (Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		
		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10.0f);
		
		if(hit.collider!=null)
		{
			if(hit.transform.name.Contains("00_character"))
				allowMoveFingoo = false;
		}
	}

	/// <summary>
	/// Runs one countdown step per call. Steps 0 to 2 each play their number sound and sprite,
	/// shrink and then grow it, and call endCountDown when done, which leads back here through
	/// nextAnimation; step 3 hides the sprite and starts goAnimation. Step 0 also starts the
	/// seconds Timer.
	/// </summary>
	void startCountDown ()
	{										
		bladeYPosition = originalBladePosition;

		countDown.transform.position = new Vector3(0.0f,0.0f,countDown.transform.position.z);		
		
		// Step 3 keeps the sprite hidden until goAnimation shows it after its random delay.
		if (countCountDown != 3) 
		{
			countDown.transform.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			countDown.SetActive (true);
		}
		if (countCountDown == 0) 
		{	
			seconds=1;
			
			StartCoroutine ("Timer");
			
			if (GameController.instance.isSoundEnabled)
				GameController.instance.audio.PlayOneShot(audioThree);
			
			countDown.transform.localPosition = new Vector3(0.0f,0.57f,countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3(1.0f,1.0f,countDown.transform.localScale.z);
			
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			
			// The two scales run back to back because the second is delayed by the first's 0.3 s;
			// the second one's completion drives the next step.
			iTween.ScaleTo(countDown,iTween.Hash("x",0.5f,"y",0.5f,"time",.3f,"easeType", iTween.EaseType.linear));
			iTween.ScaleTo(countDown,iTween.Hash("x",2f,"y",2f,"time",.3f,"delay",0.3f,"easeType", iTween.EaseType.linear,"onComplete", "endCountDown", "oncompletetarget", gameObject));
			
			iTween.FadeTo (countDown, iTween.Hash("alpha",0.0f, "time",0.3f, "delay",0.3f));
		}
		else if (countCountDown == 1) 
		{	
			if (GameController.instance.isSoundEnabled)
				GameController.instance.audio.PlayOneShot(audioTwo);	
			
			countDown.transform.localPosition = new Vector3(0.0f,0.57f,countDown.transform.localPosition.z);
			
			// Steps 1 and 2 start transparent and fade in over 0.2 s, so their shrink and grow-out
			// are delayed past that.
			countDown.transform.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
			
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];;
			
			iTween.ScaleTo(countDown,iTween.Hash("x",1f,"y",1f,"time",.2f,"easeType", iTween.EaseType.linear));
			iTween.FadeTo (countDown, iTween.Hash("alpha",1.0f, "time",0.2f));
			
			iTween.ScaleTo(countDown,iTween.Hash("x",0.5f,"y",0.5f,"time",.3f,"delay",0.2f,"easeType", iTween.EaseType.linear));
			iTween.ScaleTo(countDown,iTween.Hash("x",2f,"y",2f,"time",.3f,"delay",0.5f,"easeType", iTween.EaseType.linear,"onComplete", "endCountDown", "oncompletetarget", gameObject));
		   
			iTween.FadeTo (countDown, iTween.Hash("alpha",0.0f, "time",0.3f, "delay",0.5f));
		}
		else if (countCountDown == 2) 
		{
			if (GameController.instance.isSoundEnabled)
				GameController.instance.audio.PlayOneShot(audioOne);
					
			countDown.transform.localPosition = new Vector3(0.0f,0.57f,countDown.transform.localPosition.z);
			
			countDown.transform.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
			
			countDown.transform.localScale = new Vector3(0.0f,0.0f,countDown.transform.localScale.z);
			
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];;
			
			iTween.ScaleTo(countDown,iTween.Hash("x",1f,"y",1f,"time",.2f,"easeType", iTween.EaseType.linear));
			iTween.FadeTo (countDown, iTween.Hash("alpha",1.0f, "time",0.2f));
			
			iTween.ScaleTo(countDown,iTween.Hash("x",2f,"y",2f,"time",.3f,"delay",0.3f,"easeType", iTween.EaseType.linear,"onComplete", "endCountDown", "oncompletetarget", gameObject));
			iTween.FadeTo (countDown, iTween.Hash("alpha",0.0f, "time",0.3f, "delay",0.3f));
		}
		else if (countCountDown == 3) 
		{
			countDown.SetActive(false);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			
			StartCoroutine ("goAnimation");
		}
		// After step 3 this leaves the counter at 4 until startBladeFall resets it.
		countCountDown = countCountDown + 1;
	}

	/// <summary>
	/// Waits a random 0 to 3 s, then pops in the go sprite from scale 2 to 1 and down to 0.5; the
	/// completion of that last tween calls startBladeFall.
	/// </summary>
	IEnumerator goAnimation ()
	{
		float randomDelay = UnityEngine.Random.Range (GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
		yield return new WaitForSeconds (randomDelay);

		countDown.SetActive(true);

		if (GameController.instance.isSoundEnabled)
			GameController.instance.audio.PlayOneShot(audioGo);	

		countDown.transform.localPosition = new Vector3(0.0f,0.57f,countDown.transform.localPosition.z);
		
		countDown.transform.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		
		countDown.transform.localScale = new Vector3(2.0f,2.0f,countDown.transform.localScale.z);

		iTween.ScaleTo(countDown,iTween.Hash("x",1f,"y",1f,"time",.1f,"easeType", iTween.EaseType.linear));
		iTween.FadeTo (countDown, iTween.Hash("alpha",1.0f, "time",0.1f));

		iTween.ScaleTo(countDown,iTween.Hash("x",0.5f,"y",0.5f,"time",.15f,"delay",0.1f,"easeType", iTween.EaseType.linear,"onComplete", "startBladeFall", "oncompletetarget", gameObject));

	}

	/// <summary>
	/// Resets the blade rest height and shows img321Go before Animate321 plays the animator-based
	/// countdown.
	/// </summary>
	IEnumerator Start321goAnimation ()
	{
		bladeYPosition = originalBladePosition;
		yield return 0;

		iTween.Init(img321Go.gameObject);
		img321Go.gameObject.SetActive(true);

		StartCoroutine ("Animate321");
	}
	
	/// <summary>
	/// Plays sprites 0 to 2 with the ScaleAnim trigger, waiting the current clip's length for each.
	/// After the third, it waits a random delay, shows sprite 3 with CallGoAnim and starts the
	/// blade fall 0.2 s later.
	/// </summary>
	IEnumerator Animate321()		//this is a coroutine.
	{
		img321Go.GetComponent<Animator>().SetBool("StopAll",false);
		img321Go.GetComponent<Animator>().ResetTrigger("Stop");
		
		int count=0;
		
		while(count<3)					//to run the three animations
		{
			img321Go.sprite=sprites321Go[count];
			img321Go.GetComponent<Animator>().SetTrigger("ScaleAnim");
			
			yield return new WaitForSeconds(img321Go.GetComponent<Animator>().GetCurrentAnimationClipState(0).Length);
			
			img321Go.GetComponent<Animator>().SetTrigger("Stop");

			if(count==2)
			{
				float randomDelay=UnityEngine.Random.Range(GoAnimRandomDelay_Min,GoAnimRandomDelay_Max);

				yield return new WaitForSeconds(randomDelay);

				img321Go.sprite=sprites321Go[count+1];
				img321Go.GetComponent<Animator>().SetTrigger("CallGoAnim");

				yield return new WaitForSeconds(0.2f);

				StartCoroutine ("startBladeFall");
			}
			
			count++;
			
		}
	}

	/// <summary>
	/// Ends the countdown and starts the fall loop. It then calls setPowerCount for the selected
	/// health power and helmet and resets both selections to 0 in the controller and in
	/// PlayerPrefs, so the next run starts without them.
	/// </summary>
	void startBladeFall ()
	{
		countDown.SetActive(false);

		bladeFallAnimation ();
		allowBladeFall = true;
		countCountDown = 0;

		if(GamePlayController.instance.current_health_power!=0)
		{
			GameDataManager.instance.setPowerCount("Health",GamePlayController.instance.current_health_power,1,0);
			GamePlayController.instance.current_health_power=0;
			PlayerPrefs.SetInt("current_health",0);
		}

		if(GamePlayController.instance.current_helmet_weapon!=0)
		{
			GameDataManager.instance.setPowerCount("Weapon",GamePlayController.instance.current_helmet_weapon,1,0);
			GamePlayController.instance.current_helmet_weapon=0;
			PlayerPrefs.SetInt("current_helmet",0);
		}
	}
	
	/// <summary>
	/// Starts one round: rearms the hit flags, sets the fall speed, picks an open lane and drops
	/// the other two blades, the second one 0.1 s later. The second blade's completion calls
	/// bladeReverseAnimation, which returns the blades and schedules the next round.
	/// </summary>
	void bladeFallAnimation ()
	{
		wieldingHelmet.SetActive(false);

		fingerCutDone = true;
		
		fingerNotCut = true;

		if (GameController.instance.isSoundEnabled)
			GameController.instance.audio.PlayOneShot(audioBladeFall);

		bladeSpeedFun ();
		
		// Integer Random.Range excludes its upper bound, so openLane is 1, 2 or 3, and the blade
		// with that number stays up.
		int openLane = UnityEngine.Random.Range (1, 4);

		switch (openLane) 
		{
		case 1:
			blade_Fall_1 = blade2;
			blade_Fall_2 = blade3;
			break;
		case 2:
			blade_Fall_1 = blade1;
			blade_Fall_2 = blade3;
			break;
		case 3:
			blade_Fall_1 = blade2;
			blade_Fall_2 = blade1;
			break;
		}

		iTween.MoveTo (blade_Fall_1,iTween.Hash("y",bladeFallY,"time",bladeSpeed,"easeType",iTween.EaseType.linear));
		iTween.MoveTo (blade_Fall_2,iTween.Hash("y",bladeFallY,"time",bladeSpeed,"easeType",iTween.EaseType.linear,"delay",0.1f,"onComplete","bladeReverseAnimation","oncompletetarget",gameObject));

		// Counted after bladeSpeedFun has run, so the speed tier sees the previous count while
		// generateReward's every-twelfth check sees the new one.
		successCount++;

		if(allowRewardGeneration)
		{	
			allowRewardGeneration = false;
			generateReward();
		}
		else
		{
			reward.SetActive(false);
			iTween.Stop (reward);
		}
	}

	/// <summary>
	/// Final grow to 3.36 by 3.06 with a fade over half of countDownTime (0.25 s), then
	/// nextAnimation runs.
	/// </summary>
	void endCountDown ()
	{
		iTween.ScaleTo(countDown,iTween.Hash("x",3.36f,"y",3.06f,"time",countDownTime/2,"easeType", iTween.EaseType.linear,"onComplete","nextAnimation","oncompletetarget",gameObject));
		iTween.FadeTo (countDown, 0.0f, countDownTime / 2);
	}
	
	/// <summary>
	/// Waits 0.01 s before the go step and 0.2 s between numbers, then runs the next step.
	/// </summary>
	IEnumerator nextAnimation ()
	{
		if (countCountDown == 3) 
		{
			yield return new WaitForSeconds(0.01F);
		}
		else
		{
			yield return new WaitForSeconds(0.2F);
		}
		startCountDown ();
	}

	/// <summary>
	/// Applies one blade hit and returns the blades at once through bladeReverseAnimation_1;
	/// fingerCutDone makes any further calls before the next fall do nothing. With helmet health
	/// left, the helmet takes the hit; otherwise the character loses one health. Reaching zero
	/// stops the timer, blocks touch and the fall loop, and starts the game-over sequence.
	/// </summary>
	public void reduceCharacterHealth (bool allowSound)
	{
		if (fingerCutDone) 
		{
			fingerCutDone = false;
			fingerNotCut = false;
			
			if (helmetHealth == 0) 
			{
				characterHealth--;
				
				// The cut sound is skipped on the final hit, where the two game-over sounds play
				// instead.
				if (GameController.instance.isSoundEnabled && allowSound && characterHealth!=0) 
				{
					if(audioFingooCut==null)
						audioFingooCut =  Resources.Load<AudioClip>("Sounds/CharacterCut/FSS-Each-Fingo-CutSound-" + GamePlayController.instance.currentcharacter);
					
					GameController.instance.audio.PlayOneShot (audioFingooCut);
				}
				
				// The bar shrinks only below the base health, so hits that use up the health power
				// bonus leave it full. The percent uses integer math: with 2 of 3 health left,
				// 200/3 gives 66 and the bar is 0.66 of its full height.
				if (characterHealth < GamePlayController.instance.currenrCharacterHealth) 
				{
					reducePercent = characterHealth * 100 / GamePlayController.instance.currenrCharacterHealth;
					reduceHealth.dimensions = new Vector2 (reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent / 100));
				}
				
				if (characterHealth == 0) 
				{
					if (GameController.instance.isSoundEnabled) 
					{
						GameController.instance.audio.PlayOneShot (audioGameOver_1);
						GameController.instance.audio.PlayOneShot (audioGameOver_2);
					}
					reward.SetActive (false);
					
					StopCoroutine("Timer");
					
					allowTouch = false;
					allowPauseScreen = false;

					StartCoroutine ("bloodAnimation");

					bladeYPosition = originalBladePosition;
					allowBladeFall = false;

					// Set so that the next touch on the character after a retry starts the
					// countdown again.
					checkAnimationStarted = true;

					allowMoveFingoo = false;
				}
				else
				{
					StartCoroutine ("characterBloodAnimation");
					changeDamageCharacter(characterHealth);
				}
			} 
			else
			{
				helmetHealth--;
				
				wieldingHelmet.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x,wieldingHelmet.transform.localPosition.y,wieldingHelmet.transform.localPosition.z);
				wieldingHelmet.SetActive(true);
				
				if(helmetHealth!=0)
				{

					// The helmet sprite changes only from 3 hits left downward, to names such as
					// Silver_2.
					if(helmetHealth<4)
						mHelmet.spriteId=mHelmet.GetSpriteIdByName(helmetName+"_"+helmetHealth);

					// The helmet bar uses a fixed full height of 125; with 3 of 5 hits left, 300/5
					// gives 60 and the height becomes 75.
					reducePercent = helmetHealth * 100 / GamePlayController.instance.helmetHealth;
					reduceHelmetHelath.dimensions = new Vector2 (reduceHelmetHelath.dimensions.x, (125 * (reducePercent / 100)));
				}
				else
				{
					// helmetHealth is 0 here, so the bar collapses to zero height.
					reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x,helmetHealth);

					// Breaks the helmet: a base object is placed under the character as a floor,
					// the helmet's own renderer is disabled, and its two half children are handed
					// to physics and pushed apart by 50 each way.
					baseObject = (GameObject)Instantiate (Resources.Load ("Prefabs/Helmets/Base"));
						
					// Expects the helmet to be mCharacter's second child, with the two halves as
					// its first two children.
					helmetLeftHalf=mCharacter.transform.GetChild(1).GetChild(0).gameObject;
					helmetRightHalf=mCharacter.transform.GetChild(1).GetChild(1).gameObject;
					
					baseObject.transform.position = new Vector3 (baseObject.transform.position.x,-4.06f,GameObject.Find("img-Character").transform.GetChild(1).position.z);
					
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
				
				if (GameController.instance.isSoundEnabled && allowSound)
				{
					GameController.instance.audio.PlayOneShot(audioHelmetCollide);
				}
			}
			// The blades go back up right after a hit instead of finishing the fall.
			bladeReverseAnimation_1 (allowSound);
			
			GamePlayController.instance.vibrate();
		}
	}

	/// <summary>
	/// Removes the base's physics material after 0.8s, pushes the pieces again, then hides them. It
	/// finds the bar by the name "HelmetProgressBar", so renaming that prefab breaks the lookup.
	/// </summary>
	IEnumerator deactivateHelmet ()
	{
		yield return new WaitForSeconds(0.8F);

		baseObject.GetComponent<BoxCollider>().material=null;

		helmetLeftHalf.GetComponent<Rigidbody> ().AddForce (new Vector3 (-50, 0, 0));
		helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50,0,0));

		yield return new WaitForSeconds(0.5F);
		helmetLeftHalf.SetActive(false);
		helmetRightHalf.SetActive(false);
		
		Destroy(baseObject);
		
		// Hides the whole helmet object for the rest of the run.
		mCharacter.transform.GetChild(1).gameObject.SetActive(false);
		
		GameObject.Find("HelmetProgressBar").transform.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shows the blood splash at the character's x, fades it out over 0.5 s, then hides it and
	/// restores full alpha for the next hit.
	/// </summary>
	IEnumerator characterBloodAnimation ()
	{
		mCharacterBlood.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x,mCharacterBlood.transform.localPosition.y,mCharacterBlood.transform.localPosition.z);
		mCharacterBlood.SetActive(true);
		
		iTween.FadeTo (mCharacterBlood, 0.0f, 0.5f);
		
		yield return new WaitForSeconds(0.6f);
		mCharacterBlood.SetActive(false);
		mCharacterBlood.transform.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// Shows the full-screen blood overlay, yields until a later frame, then opens game over;
	/// showPauseDialog checks this overlay before pausing.
	/// </summary>
	IEnumerator bloodAnimation ()
	{
		bloodBg.SetActive(true);
		
		yield return new WaitForSeconds(0.000001f);
		
		allowTouch = false;
		
		gameOverAnimation();
	}
	
	/// <summary>
	/// The name lookup keeps a second game-over window from being pushed if one already exists.
	/// </summary>
	void gameOverAnimation ()
	{
		GameController.instance.BannerAdRemove();

		if(GameObject.Find("gameOver_Ios") == null)
		{
			GameObject gameover=GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/gameOver_Ios");
			GameController.instance.PushWindow(gameover);
		}
	}

	/// <summary>
	/// Same return logic as bladeReverseAnimation, but called directly from reduceCharacterHealth;
	/// allowSound lets the caller silence both the return sound and the laugh sound.
	/// </summary>
	void bladeReverseAnimation_1(bool allowSound)
	{
		if (GameController.instance.isSoundEnabled && allowSound)
			GameController.instance.audio.PlayOneShot(audioBladeReverse);
		
		// On every third fall the rest height drops by 0.1, and while the character is alive the
		// get-ready slide runs before the next fall instead of beforeBladefall. Example: with
		// bladeStopDown at 1.0 and a rest height of 1.05, one more drop to 0.95 happens and then
		// no more.
		if (successCount % 3 == 0 && successCount != 0) 
		{
			if(bladeYPosition >= bladeStopDown)
				bladeYPosition -= 0.1f;
			
			if(characterHealth > 0 && allowGetReady)
			{
				iTween.MoveTo (blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear,"onComplete","getReadyAnimation","oncompletetarget",gameObject));
				iTween.MoveTo (blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear,"delay",0.1f));
			}
			else
			{
				allowGetReady = true;
				
				iTween.MoveTo (blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear));
				iTween.MoveTo (blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear,"delay",0.1f));
			}
		} 
		else 
		{
			// allowBladeFall is false after death, so the blades return without scheduling another
			// fall.
			if(allowBladeFall)
			{
				iTween.MoveTo (blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear,"onComplete","beforeBladefall","oncompletetarget",gameObject));
				iTween.MoveTo (blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear,"delay",0.1f));
				
			}
			else
			{
				iTween.MoveTo (blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear));
				iTween.MoveTo (blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear,"delay",0.1f));
			}
			allowRewardGeneration  = true;
		}				
			
		// Each return while alive grows the character by 0.1 and lifts it by 0.1 over 0.2 s. From
		// the starting scale of 0.5 this takes roughly five returns, after which the height is
		// pinned at -2.59.
		if (characterHealth > 0) 
		{
			if(mCharacter.transform.localScale.x <1.0f)
			{
				iTween.ScaleTo (mCharacter, iTween.Hash ("x", (mCharacter.transform.localScale.x + 0.1f), "y", (mCharacter.transform.localScale.y + 0.1f), "time", 0.2f, "easeType", iTween.EaseType.linear));
				iTween.MoveTo (mCharacter, iTween.Hash ("y", (mCharacter.transform.position.y + 0.1f), "time", 0.2f, "easeType", iTween.EaseType.linear));
			}
			else
			{
				mCharacter.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x,-2.59f,mCharacter.transform.localPosition.z);
			}
			StartCoroutine ("scoreUpdate");
		}

		// A fall that ended without a hit plays the next of three laugh sounds in turn: 1, 2, 3,
		// then back to 1.
		if (fingerNotCut) 
		{
			if (GameController.instance.isSoundEnabled && allowSound) 
			{
                audioFingooHappy =  Resources.Load<AudioClip> ("Sounds/pumpkinlaugh" + fingooSound);

				GameController.instance.audio.PlayOneShot (audioFingooHappy);
			}
			fingooSound++;
			if (fingooSound > 3)
				fingooSound = 1;
		}
	}

	/// <summary>
	/// Runs as the completion callback of the second falling blade. It has the same branches as
	/// bladeReverseAnimation_1, but its sounds depend only on the sound setting.
	/// </summary>
	void bladeReverseAnimation ()
	{
		if (GameController.instance.isSoundEnabled)
			GameController.instance.audio.PlayOneShot(audioBladeReverse);
		
		if (successCount % 3 == 0 && successCount != 0) 
		{
			if(bladeYPosition >= bladeStopDown)
				bladeYPosition -= 0.1f;
			
			if(characterHealth > 0 && allowGetReady)
			{
				iTween.MoveTo (blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear,"onComplete","getReadyAnimation","oncompletetarget",gameObject));
				iTween.MoveTo (blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear,"delay",0.1f));
			}
			else
			{
				allowGetReady = true;
				
				iTween.MoveTo (blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear));
				iTween.MoveTo (blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear,"delay",0.1f));
			}
		} 
		else 
		{
			if(allowBladeFall)
			{
				iTween.MoveTo (blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear,"onComplete","beforeBladefall","oncompletetarget",gameObject));
				iTween.MoveTo (blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear,"delay",0.1f));
				
			}
			else
			{
				iTween.MoveTo (blade_Fall_1,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear));
				iTween.MoveTo (blade_Fall_2,iTween.Hash("y",bladeYPosition,"time",.5f,"easeType",iTween.EaseType.linear,"delay",0.1f));
			}
			allowRewardGeneration  = true;
		}				
		
		if (characterHealth > 0) 
		{
			if(mCharacter.transform.localScale.x <1.0f)
			{
				iTween.ScaleTo (mCharacter, iTween.Hash ("x", (mCharacter.transform.localScale.x + 0.1f), "y", (mCharacter.transform.localScale.y + 0.1f), "time", 0.2f, "easeType", iTween.EaseType.linear));
				iTween.MoveTo (mCharacter, iTween.Hash ("y", (mCharacter.transform.position.y + 0.1f), "time", 0.2f, "easeType", iTween.EaseType.linear));
			}
			else
			{
				mCharacter.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x,-2.59f,mCharacter.transform.localPosition.z);
			}
			StartCoroutine ("scoreUpdate");
		}
		
		if (fingerNotCut) 
		{
			if (GameController.instance.isSoundEnabled) 
			{
				audioFingooHappy =  Resources.Load<AudioClip> ("Sounds/pumpkinlaugh" + fingooSound);
				
				GameController.instance.audio.PlayOneShot (audioFingooHappy);
			}
			fingooSound++;
			if (fingooSound > 3)
				fingooSound = 1;
		}
	}

	/// <summary>
	/// Chooses the next fall duration from successCount tiers (under 3, under 7, under 12, under
	/// 15, and 15 or more), each faster than the last. In normal mode a tier rewrites the Constants
	/// range strings; under 3, the range left by Start or retryGame (0.65 to 0.80) is used.
	/// </summary>
	void bladeSpeedFun()
	{
		if (successCount < 3) 
		{
			if(isSuperStarMode)
				bladeSpeed = UnityEngine.Random.Range(0.6f,0.7f);
			else
			{

			}
		}
		else if (successCount < 7) 
		{
			if(isSuperStarMode)
				bladeSpeed = UnityEngine.Random.Range(0.4f,0.6f);
			else
			{
				Constants.TranBSpeedMin="0.55";
				Constants.TranBSpeedMax="0.75";
			}
		} 
		else if (successCount < 12) 
		{
			if(isSuperStarMode)
				bladeSpeed = UnityEngine.Random.Range(0.2f,0.4f);
			else
			{
				Constants.TranBSpeedMin="0.40";
				Constants.TranBSpeedMax="0.55";
			}
		} 
		else if (successCount < 15) 
		{
			if(isSuperStarMode)
				bladeSpeed = UnityEngine.Random.Range(0.15f,0.18f);
			else
			{
				Constants.TranBSpeedMin="0.25";
				Constants.TranBSpeedMax="0.45";
			}
		} 
		else 
		{
			if(isSuperStarMode)
				bladeSpeed = UnityEngine.Random.Range(0.03f,0.1f);
			else
			{
				Constants.TranBSpeedMin="0.15";
				Constants.TranBSpeedMax="0.30";
			}
		}
		// Outside super star mode bladeSpeed comes from Constants.TranBSpeedMin/Max, parsed as
		// plain decimal numbers whatever the device's locale.
		if(!isSuperStarMode)
			bladeSpeed = UnityEngine.Random.Range( float.Parse(Constants.TranBSpeedMin, CultureInfo.InvariantCulture), float.Parse(Constants.TranBSpeedMax, CultureInfo.InvariantCulture) );
	}

	/// <summary>
	/// Picks the reward: the health reward on every twelfth fall when health is below the base,
	/// otherwise a random coin kind 1 to 3 with its sprite. Its x is drawn from the drag range and
	/// moved 1.5 away when it lands within 1.0 of the character, to the right or, if that passes
	/// maxPos, to the left. Example: with the character at 2.0, a draw of 1.5 gives 3.5, which is
	/// past 2.25, so x becomes 0.5.
	/// </summary>
	void generateReward ()
	{
		if (successCount % 12 == 0 && characterHealth < GamePlayController.instance.currenrCharacterHealth) 
		{
			coinsType = 4;

			spriteRendererReward.sprite = spriteHealth;
		}
		// Give three types of reward coins 500 2000 5000
		else 
		{
			coinsType = UnityEngine.Random.Range(1,4);
			
			switch(coinsType)
			{
			case 1:
				spriteRendererReward.sprite = spriteRuby;
				break;
			case 2:
				spriteRendererReward.sprite = spriteSilver;
				break;
			case 3:
				spriteRendererReward.sprite = spriteGold;
				break;
			}
		}

		float random=0.0f;
		
		random = UnityEngine.Random.Range (minPos, maxPos);
		
		if (Mathf.Abs (mCharacter.transform.position.x - random) < 1.0f) 
		{
			random = mCharacter.transform.position.x + 1.5f;
			
			if (maxPos < random)
				random = mCharacter.transform.position.x - 1.5f;
		}

		reward.transform.position = new Vector3 (random, reward.gameObject.transform.position.y, reward.gameObject.transform.position.z);

		reward.SetActive(true);

		// Clears any rotation tween left from the last reward before starting a new ping-pong
		// rotation toward 30 degrees.
		iTween.Stop (reward);
		
		iTween.RotateTo (reward, iTween.Hash ("z", 30, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		
		// The reward stays visible for 1 s, then rewardEnd hides it.
		StartCoroutine ("rewardEnd");
	}
	
	IEnumerator rewardEnd()
	{
		yield return new WaitForSeconds(1.0F);
		
		reward.SetActive(false);
		iTween.Stop (reward);
	}

	/// <summary>
	/// Waits 0.35 s, then adds the controller's score for this fall's bladeSpeed and counts the
	/// display up every 0.1 s in growing steps of totalScore/30. Example: from 0 to 300 the step is
	/// 10, so the display shows 0, 10, 30, 60, 100, 150, 210, 280, 360 and then settles on 300.
	/// </summary>
	IEnumerator scoreUpdate ()
	{
		yield return new WaitForSeconds(0.35f);
		
		if (characterHealth > 0) 
		{	
			int totalScore = score + GamePlayController.instance.calculateScore (bladeSpeed);

			int incrementalValue=(totalScore/30);

			// The comparison uses the PlayerPrefs best rather than the bestScore field. The ribbon
			// shows once per run and only when the loaded best was nonzero, so a first-ever score
			// shows no ribbon.
			if (PlayerPrefs.GetInt ("TransformerBestScore", 0) < totalScore) 
			{
				if(highScoreRibbonFallFlag && bestScore!=0)
				{
					if(GameController.instance.isSoundEnabled)
						GameController.instance.audio.PlayOneShot(audioHighScore);	

					highScoreRibbonFallFlag=false;
					
					highScoreRibbonFall.SetActive(true);
					highScoreRibbonFall2.SetActive(true);
					highScoreRibbonFall3.SetActive(true);
				}
				else if(bestScore==0)
					highScoreRibbonFallFlag=false;

				bestScore = totalScore;
				PlayerPrefs.SetInt ("TransformerBestScore", bestScore);

				GameDataManager.instance.setlevelDataField("bestScore",6, bestScore);
			}
			
			for(int i=0;score < totalScore;)	 
			{
				score = score+i;
				
				txtScore.text = score + "";

				yield return new WaitForSeconds(0.1f);

				i=i+incrementalValue;
			}
			
			score = totalScore;

			txtScore.text = score + "";
		}
	}
	
	/// <summary>
	/// Started by name from an iTween completion; waits the controller's survival delay before the
	/// next fall.
	/// </summary>
	IEnumerator beforeBladefall()
	{
		yield return new WaitForSeconds(GamePlayController.instance.survival_dealy);

		bladeFallAnimation();
	}

	/// <summary>
	/// Slides the get-ready sprite from x 7 to 0 in 0.25 s. getReadyEndAnimation then plays its
	/// sound and, after 0.25 s, slides the sprite on to -7; that completion starts the next fall.
	/// </summary>
	void getReadyAnimation ()
	{
		spriteRendererCountDown.sprite = SpriteCountGetReady;
		
		countDown.SetActive(true);
		
		countDown.transform.localPosition = new Vector3(7.0f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		
		countDown.transform.localScale = new Vector3(1.0f,1.0f,countDown.transform.localScale.z);
		
		iTween.MoveBy(countDown, iTween.Hash("x",-7f,"time",.25f,"easeType",iTween.EaseType.linear,"onComplete","getReadyEndAnimation","oncompletetarget",gameObject));
	}
	
	void getReadyEndAnimation ()
	{
		if (GameController.instance.isSoundEnabled) 
		{
			GameController.instance.audio.PlayOneShot (audioGetReady);
		}
		
		iTween.MoveBy (countDown, iTween.Hash("x",-7f,"time",.25f,"easeType",iTween.EaseType.linear,"delay",0.25f,"onComplete","bladeFallAnimation","oncompletetarget",gameObject));
	}

	/// <summary>
	/// Elapsed seconds of the run; reset to 1 when the countdown starts and advanced by Timer until
	/// death stops it.
	/// </summary>
	[HideInInspector]
	public int seconds = 1;

	IEnumerator Timer()
	{
		while(true)
		{
			yield return new WaitForSeconds(1.0F);
			seconds++;
		}
	}

	/// <summary>
	/// Pops the coin amount text at the reward's x: it grows to 1.5, then endRewardAmountAnimation
	/// shrinks it to 0.5 and deactivateText hides it.
	/// </summary>
	void showAmountAnimation ()
	{
		if(txtRewardAnimation==null)
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh>();

		if(coinsType==1)
			txtRewardAnimation.text = "500+";
		else if(coinsType==2)
			txtRewardAnimation.text = "2000+";
		else if(coinsType==3)
			txtRewardAnimation.text = "5000+";

		textRewardAnimation.transform.localPosition = new Vector3(reward.transform.localPosition.x,-2.07f,textRewardAnimation.transform.localPosition.z);
		textRewardAnimation.SetActive(true);

		iTween.ScaleTo(textRewardAnimation,iTween.Hash("x",1.5f,"y",1.5f,"time",0.25f,"easeType", iTween.EaseType.linear,"onComplete","endRewardAmountAnimation","oncompletetarget",gameObject));
	}

	void endRewardAmountAnimation ()
	{
		iTween.ScaleTo(textRewardAnimation,iTween.Hash("x",0.5f,"y",0.5f,"time",0.25f,"easeType", iTween.EaseType.linear,"onComplete","deactivateText","oncompletetarget",gameObject));
	}

	void deactivateText ()
	{
		textRewardAnimation.SetActive(false);
	}
	
	/// <summary>
	/// Public entry for collecting the visible reward; the payout runs as a coroutine so its
	/// effects can be timed.
	/// </summary>
	public void giveReward ()
	{
		StartCoroutine ("rewardGiven");
	}
	
	/// <summary>
	/// Plays the pickup sound and waits 0.1 s. It then pays 500, 2000 or 5000 coins for kinds 1 to
	/// 3, or two health for kind 4, refreshes the coin text and shows the matching effect at the
	/// reward's position.
	/// </summary>
	IEnumerator rewardGiven ()
	{
		int animationCoins=0;

		if (GameController.instance.isSoundEnabled)
			GameController.instance.audio.PlayOneShot(audioGetCoins);

		yield return new WaitForSeconds (0.1f);
		
		if (coinsType == 1) 
		{
			animationCoins=500;
		}
		
		else if (coinsType == 2) 
		{
			animationCoins=2000;
		} 
		else if (coinsType == 3) 
		{
			animationCoins=5000;
		}
		else if (coinsType == 4) 
		{
			// Health is not capped at the base; above it the bar is just shown full. Example: base
			// 3 with 2 left becomes 4, so the full bar and the -0 sprite are used.
			characterHealth =characterHealth +2;
			
			if (characterHealth <= GamePlayController.instance.currenrCharacterHealth) 
			{
				reducePercent = characterHealth * 100 / GamePlayController.instance.currenrCharacterHealth;
				reduceHealth.dimensions = new Vector2 (reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent / 100) );
				
				changeDamageCharacter(characterHealth);
			}
			else
			{
				reduceHealth.dimensions = originalHealthBar;
				
				changeDamageCharacter(characterHealth);
			}
		}

		reward.SetActive(false);

		// Kind 4 adds 0 coins here, since animationCoins stays 0.
		GameController.Coins = GameController.Coins + animationCoins;
		txtCoins.text = GameController.Coins.ToString();
		GameController.instance.UpdateGameCurrencyFromConstans(0);

		heartHeal.SetActive(false);
		coinCollect.SetActive(false);

		if (coinsType == 4) 
		{
			heartHeal.transform.position = new Vector3(reward.transform.position.x,reward.transform.position.y,heartHeal.transform.position.z);

			heartHeal.SetActive(true);
		}
		else 
		{
			coinCollect.transform.position = new Vector3(reward.transform.position.x,reward.transform.position.y,coinCollect.transform.position.z);

			coinCollect.SetActive(true);

			// The amount text appears 0.25 s after the coin effect.
			yield return new WaitForSeconds(0.25f);

			showAmountAnimation ();
		}
	}
	
	/// <summary>
	/// The sprite suffix is the number of hits lost: base 3 with 1 left loads -2. Health above the
	/// base gives a negative count and falls back to -0, and a missing sprite leaves the current
	/// one in place.
	/// </summary>
	private void changeDamageCharacter (int characterHealth)
	{
		Sprite sprite =  Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-" + (GamePlayController.instance.currenrCharacterHealth - characterHealth));
		
		if ((GamePlayController.instance.currenrCharacterHealth - characterHealth) < 0)
			sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-0");
		
		if (sprite != null) 
		{
			spriteRendererCharacter.sprite = sprite;
		}
		
		sprite = null;
	}

	/// <summary>
	/// Re-enables touch handling, ending the block set by the pause flow.
	/// </summary>
	public void resumeGamePlay()
	{
		allowTouch=true;
	}

	/// <summary>
	/// When the app is paused mid-run and no Pause or game-over window is found by name, runs the
	/// same delayed pause flow as the pause button, without the button effect.
	/// </summary>
	void OnApplicationPause (bool pause)
	{
		if(pause && allowTouch && !GameController.instance.isGamePaused)
		{
			if (GameObject.Find ("Pause") == null && GameObject.Find ("gameOver_Ios") == null && allowTouch)
			{
				allowTouch=false;

				GameController.instance.isTouchAvailable = true;

				StartCoroutine("enableClick");

				GameController.instance.DisableTouchForDelay(1.5f,true);
				
				Invoke("showPauseDialog",0.5f);
			}
		}
	}
}
