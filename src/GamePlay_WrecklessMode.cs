/*
 * Runs a play mode where the player drags a character sideways to dodge a blade that sweeps back
 * and forth and then drops at random moments, with score, health, an optional helmet, pickups and
 * a saved best score. Enabling the object subscribes to the Gesture touch events and spawns the
 * character once, and DisplayStart then loads the best score, sounds, the chosen helmet and the
 * health bonus. The first touch on the character starts a 3-2-1-Go sequence chained through iTween
 * onComplete callbacks, and it ends in startBladeFall. Each drop then runs bladeFallAnimation,
 * bladeReverseAnimation, and either a message slide or moveBladeAndFall before the next drop.
 * reduceCharacterHealth and giveReward are the public entry points for hits and pickups, and
 * retryGame, restartGamePlay and resetGamePlayAfterSecondChance reset the shared run state.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class GamePlay_WrecklessMode : MonoBehaviour {

	/// <summary>
	/// Singleton reference set in Awake; a second instance destroys its own GameObject, so the
	/// first one enabled stays the only live controller.
	/// </summary>
	public static GamePlay_WrecklessMode instance;

	/// <summary>
	/// minPos and maxPos bound the world x range for both dragging and reward placement.
	/// onDraggingE tests them as an exclusive range and ignores touches outside it rather than
	/// clamping.
	/// </summary>
	float minPos = -2.35f;
	float maxPos = 2.35f;
	float playTime = 0.5f;
	float buttonEffectTime = 0.5f;
	float countDownTime = 0.5f;
	float bladeSpeed = 0.5f;
	[HideInInspector]
	public int seconds= 1;
	/// <summary>
	/// Step of the countdown: 0, 1 and 2 show three, two and one, 3 hands off to goAnimation.
	/// startCountDown increments it after each step and startBladeFall puts it back to 0.
	/// </summary>
	int countCountDown;
	/// <summary>
	/// Current hit points for this run. It starts at the character's base health plus any health
	/// power bonus, so it can be above GamePlayController.currenrCharacterHealth. A value of zero
	/// or less ends the run.
	/// </summary>
	int characterHealth;
	int helmetHealth;
	/// <summary>
	/// Full size of the health bar sprite. DisplayStart overwrites this default with the bar's real
	/// dimensions, and damage scales only its y component.
	/// </summary>
	Vector2 originalHealthBar = new Vector2(21,140);
	/// <summary>
	/// Kind of the reward on screen: 1, 2 and 3 are coin pickups, 4 is a heal. It is set by
	/// generateReward and read later by rewardGiven and showAmountAnimation.
	/// </summary>
	int coinsType;
	/// <summary>
	/// Gate for dragging, the character and pause-button touches. It is turned off while the pause
	/// flow runs and on death, and turned back on by enableClick, resumeGamePlay and the reset
	/// methods.
	/// </summary>
	bool allowTouch = true;
	
	GameObject baseObject;
	GameObject helmetLeftHalf;
	GameObject helmetRightHalf;
	GameObject instructions;

	public GameObject bladeFall , blade , wheel_1 , wheel_2 , wheel_3 , wheel_4;
	public GameObject mCharacter , countDown , bloodBg , reward , rewardStars , textRewardAnimation , mCharacterBlood;
	public GameObject coins1 , coins2 , coins3 , coins4 , newHighScore;

	public AudioClip audioThree , audioTwo , audioOne , audioGo , audioGetReady , audioFingooCut , audioFingooHappy , audioBladeFall , audioBladeReverse , audioGetCoins;
	AudioClip audioComeOn , audioIgotIt , audioNice , audioHighScore , audioCollideHelmet;
	public AudioSource audioWheelRotation;

	[HideInInspector] public SpriteRenderer spriteRendererCharacter;
	SpriteRenderer spriteRendererCountDown;
	SpriteRenderer spriteRendererReward;
	
	/// <summary>
	/// True until the first touch on the character starts the countdown and blade, so later touches
	/// only enable dragging. It is set true again on death so the next run restarts the sequence.
	/// </summary>
	bool checkAnimationStarted = true;
	/// <summary>
	/// fingerNotCut and fingerCutOnce are reset by bladeFallAnimation before every drop.
	/// fingerCutOnce lets reduceCharacterHealth count only one hit per drop, and fingerNotCut tells
	/// bladeReverseAnimation whether to play the happy laugh.
	/// </summary>
	bool fingerNotCut = true;
	bool fingerCutOnce = true;
	[HideInInspector]
	public bool allowPauseScreen = true;
	
	/// <summary>
	/// Drops survived in a row without a hit. reduceCharacterHealth sets it to 0, and
	/// bladeReverseAnimation shows a praise message when it reaches a multiple of 5.
	/// </summary>
	int consecutiveSuccessCount;
	
	/// <summary>
	/// Remaining health as a whole-number percentage. It is computed with integer division before
	/// it is stored in this float, so it drops fractions, for example 5 * 100 / 6 gives 83.
	/// </summary>
	float reducePercent;
	
	float dimensionY;
	
	[HideInInspector]
	public int score;
	
	[HideInInspector]
	public int bestScore;
	
	[HideInInspector]
	public int successCount;
	
	[HideInInspector]
	public int onceShown;
	
	/// <summary>
	/// Index of the next laugh clip, 1 to 3, advanced after each drop the character survives
	/// untouched.
	/// </summary>
	int fingooSound = 1;
	
	/// <summary>
	/// Target z rotations for the wheels: startDegree for the half-second spin-up, degree for the
	/// ping-pong spin while the blade sweeps.
	/// </summary>
	float degree = 1000;
	float startDegree=500;
	
	float bladeYPosition;
	
	public float originalBladePosition;
	/// <summary>
	/// World y the falling blade travels down to, while originalBladePosition is the y it returns
	/// to between drops.
	/// </summary>
	public float bladeFallY;
	
	bool showHighScoreAnimation;
	
	public tk2dSlicedSprite reduceHealth;
	tk2dSlicedSprite reduceHelmetHelath;
	
	tk2dSprite mHelmet;
	string helmetName;
	
	public TextMesh txtAttempts;
	public EasyFontTextMesh txtScore,txtCoins;

	public GameObject coinCollect , heartHeal;
	
	TextMesh txtRewardAnimation;
	
	GameObject character;
		
	public GameObject wieldingHelmet;
	
	public GameObject mountain1 , mountain2 , mountain3 , mountain4 , mountain5 , mountain6;
	
	public GameObject highScoreRibbonFall , highScoreRibbonFall2 , highScoreRibbonFall3;
	
	/// <summary>
	/// Allows the new-best ribbons to show at most once per run. scoreUpdate clears it on the first
	/// time the best score is beaten, and Start and retryGame set it again.
	/// </summary>
	bool highScoreRibbonFallFlag = true;

	public Sprite[] sprites321Go;
	public Sprite SpriteCountGetReady;
	public SpriteRenderer img321Go;
	public bool isSuperStarMode;
	public Sprite spriteGold , spriteSilver , spriteRuby , spriteHealth;
	int getReadyMsg;
	/// <summary>
	/// Range in seconds of the random pause between the count of one and Go, so the player cannot
	/// time the first drop exactly.
	/// </summary>
	float GoAnimRandomDelay_Min = 0f;
	float GoAnimRandomDelay_Max = 3f;

	/// <summary>
	/// Success counts at which the blade gets faster, drawn again on each retryGame. The integer
	/// Random.Range excludes its upper bound, so for example tier2End is 7 or 8.
	/// </summary>
	int tier1End = UnityEngine.Random.Range(3,5);
	int tier2End = UnityEngine.Random.Range(7,9);
	int tier3End = UnityEngine.Random.Range(11,13);
	int tier4End = UnityEngine.Random.Range(12,14);

	void Awake () {
		
		// Sets the global game mode before any other script reads it in its own Start.
		GamePlayController.CurrentGameMode = GamePlayController.GameMode.WRECKLESS_MODE;
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
		}
	}

	void Start (){

		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);
		
		// The blade speed range is kept as invariant-culture strings in Constants and parsed in
		// getBladeSpeed. These are the first-tier values.
		Constants.WBSpeedMin = "0.55";
		Constants.WBSpeedMax = "0.65";

		if(GameController.instance.isMusicEnabled){
			if(GameController.instance.isMusicEnabled){
				transform.audio.Play();
			}
		}

		// Starts the background mountains bobbing, each one half a second after the last and in
		// alternating directions, so they drift out of phase.
		StartCoroutine(Animation());
	}

	IEnumerator Animation(){
			
		iTween.MoveBy(mountain1,iTween.Hash("islocal",true,"y",0.07f,"time",2.5f,"loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain2,iTween.Hash("islocal",true,"y",-0.07f,"time",2.5f,"loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain3,iTween.Hash("islocal",true,"y",0.07f,"time",2.5f,"loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain4,iTween.Hash("islocal",true,"y",-0.07f,"time",2.5f,"loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain5,iTween.Hash("islocal",true,"y",0.07f,"time",2.5f,"loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain6,iTween.Hash("islocal",true,"y",-0.07f,"time",2.5f,"loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
	}

	IEnumerator SpotAdShow(){
		yield return new WaitForSeconds(1.0f);
	}
	
	void OnEnable() {
		
		// Mouse events feed the same handlers as touches, so play in the editor works the same
		// way. OnDisable removes each of these handlers again, so re-enabling does not register
		// them twice.
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		Gesture.onTouchUpE += touchUp;
		Gesture.onMouse1UpE += touchUp;
		Gesture.onDraggingE += onDraggingE;
		GameController.instance.isGamePlay = true;
		
		// The character is created only on the first enable, and with it the banner, the
		// DisplayStart setup and the help window. Later enables only resubscribe to the input
		// events.
		if(character == null){
			
			character = (GameObject)Instantiate(Resources.Load("Prefabs/Characters/00_character_0"));
			character.transform.parent = mCharacter.transform;
			character.transform.name= "00_character";

			// Character 5 and character 1 sit higher and lower than the rest. The helmet offsets
			// in DisplayStart use the same three cases.
			if(GamePlayController.instance.currentcharacter == 5){
				character.transform.localPosition =new Vector3(0,0.2f,0);
			}else if(GamePlayController.instance.currentcharacter == 1){
				character.transform.localPosition =new Vector3(0,0.1f,0);
			}else{
				character.transform.localPosition =new Vector3(0,0.15f,0);
			}
			spriteRendererCharacter = character.transform.GetComponent<SpriteRenderer>();
			// The sprite suffix is the damage taken, so "-0" is the unhurt look.
			// changeDamageCharacter builds the same name for later hits.
			spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");

			if(GameController.RemoveAds == 0){
				GameController.instance.BannerAdShow(0);
			}
			StartCoroutine("DisplayStart");
			Invoke("instructionShow",0.35f);
		}
	}
	
	void OnDisable(){
		
		// Removes the banner and the input handlers, and destroys an unlock banner still on its
		// way, so nothing points at this object once it is off.
		GameController.instance.BannerAdRemove();
		
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
		Gesture.onTouchUpE -= touchUp;
		Gesture.onMouse1UpE -= touchUp;
		Gesture.onDraggingE -= onDraggingE;

		if(unlockBanner != null){
			Destroy(unlockBanner);
		}
		GameController.instance.isGamePlay = false;
	}
	
	public void retryGame () {

		Constants.WBSpeedMin = "0.55";
		Constants.WBSpeedMax = "0.65";
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);

		// Draws new speed tier limits so each retry ramps up at slightly different counts.
		tier1End = UnityEngine.Random.Range(3,5);
		tier2End = UnityEngine.Random.Range(7,9);
		tier3End = UnityEngine.Random.Range(11,13);
		tier4End = UnityEngine.Random.Range(12,14);

		if(GameController.RemoveAds == 0){
			GameController.instance.BannerAdShow(0.01f);
		}
		allowTouch = true;

		score = 0;
		successCount= 0;
		reward.SetActive(false);
		txtScore.text = score.ToString();
		txtAttempts.text =successCount.ToString();
		iTween.Stop(reward);
		allowMoveFingoo = false;
		// Resets the health bar to full and the run health to the character's base value. Unlike
		// DisplayStart, no health power bonus is added here.
		reduceHealth.dimensions = originalHealthBar;
		characterHealth = GamePlayController.instance.currenrCharacterHealth;
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");
		if(bloodBg != null){
			bloodBg.SetActive(false);

			// Resets the blood overlay to full opacity while it is hidden, so it shows fully the
			// next time it is turned on after death.
			bloodBg.transform.renderer.material.color = new Color (1f, 1f, 1f, 1f);
			iTween.FadeTo(bloodBg, 1f, 0.1f);
		}
		// Puts the character back at x 0 while keeping its y and z.
		mCharacter.transform.localPosition = new Vector3(0,mCharacter.transform.localPosition.y,mCharacter.transform.localPosition.z);
	}
	
	IEnumerator DisplayStart(){
		yield return new WaitForSeconds(0.5f);
		bestScore = PlayerPrefs.GetInt("WrecklessBestScore",0);
		// The value from GameDataManager level 3 replaces the PlayerPrefs value read just above.
		// Only a best score above zero turns on showHighScoreAnimation.
		bestScore = int.Parse(GameDataManager.instance.getlevelDataField(3,"bestScore"));
		if(bestScore>0){
			showHighScoreAnimation = true;
		}
		
		if(GameController.instance.isSoundEnabled){
			audioHighScore = Resources.Load<AudioClip>("Sounds/FSS-Newmode-Highscore");
			audioIgotIt = Resources.Load<AudioClip>("Sounds/FSS-sound-IGotIt");
			audioComeOn = Resources.Load<AudioClip>("Sounds/FSS-sound-Comeon");
			audioNice = Resources.Load<AudioClip>("Sounds/FSS-sound-Nice");
		}
		
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		
		// The bar's real size is read after the prefab is live, so originalHealthBar and
		// dimensionY match the scene and not the field default.
		originalHealthBar = reduceHealth.dimensions;

		dimensionY = reduceHealth.dimensions.y;
		GameObject helmetPart = null;
		if(GameController.instance.isSoundEnabled){
			if(GamePlayController.instance.current_helmet_weapon>0)
				audioCollideHelmet = Resources.Load<AudioClip>("Sounds/FSS-newmode-Collide-Helmet");
		}
		// Case 0 means no helmet, and its health is 0, so reduceCharacterHealth damages the
		// character directly. Cases 1 to 4 each spawn a helmet under the character and a helmet
		// bar under GamePlayArea. They then cache its progress sprite, the helmet's tk2d sprite
		// and the prefix used for its damage sprite names.
		switch(GamePlayController.instance.current_helmet_weapon){
		case 0:
			GamePlayController.instance.helmetHealth = 0;
			break;
		case 1:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon,"health");
			
			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmet");
			
			helmetPart.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			if(GamePlayController.instance.currentcharacter == 5){
				helmetPart.transform.localPosition = new Vector3(0.03f,0.72f,-0.3f);
			}else if(GamePlayController.instance.currentcharacter == 1){
				helmetPart.transform.localPosition = new Vector3(0.03f,0.62f,-0.3f);
			}else{
				helmetPart.transform.localPosition = new Vector3(0.03f,0.67f,-0.3f);
			}

			// The helmet bar is renamed to HelmetProgressBar so the FindChild path below and
			// deactivateHelmet's GameObject.Find can locate it whichever helmet was spawned.
			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmetHealth");
			
			helmetPart.transform.parent = transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition = new Vector3(helmetPart.transform.localPosition.x,helmetPart.transform.localPosition.y,-0.01f);
			helmetPart.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("BronzeHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "bronze";
			break;
		case 2:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon,"health");
			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmet");
			helmetPart.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			helmetPart.transform.localPosition = new Vector3(0.03f,0.62f,-0.3f);
			
			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmetHealth");
			
			helmetPart.transform.parent = transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition = new Vector3(helmetPart.transform.localPosition.x,helmetPart.transform.localPosition.y,-0.01f);
			helmetPart.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("SilverHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Silver";
			break;
		case 3:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon,"health");
			
			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmet");
			
			helmetPart.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			helmetPart.transform.localPosition = new Vector3(0.03f,0.62f,-0.3f);
			
			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmetHealth");
			
			helmetPart.transform.parent = transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition = new Vector3(helmetPart.transform.localPosition.x,helmetPart.transform.localPosition.y,-0.01f);
			helmetPart.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("GoldHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Gold";
			break;
		case 4:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon",GamePlayController.instance.current_helmet_weapon,"health");
			
			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmet");

			helmetPart.transform.parent = transform.FindChild("GamePlayArea/img-Character");
			helmetPart.transform.localPosition = new Vector3(0.03f,0.62f,-0.3f);
			
			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmetHealth");
			
			helmetPart.transform.parent = transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition = new Vector3(helmetPart.transform.localPosition.x,helmetPart.transform.localPosition.y,-0.01f);
			helmetPart.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = transform.FindChild("GamePlayArea/img-Character").FindChild("IronHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Iron";
			break;
		}
		originalHealthBar = reduceHealth.dimensions;
		spriteRendererReward = reward.GetComponent<SpriteRenderer>();
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		txtCoins.text = GameController.Coins.ToString();
		
		dimensionY = reduceHealth.dimensions.y;
		bloodBg.SetActive(false);
		countDown.SetActive(false);
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		rewardStars.SetActive(false);
		reward.SetActive(false);
		textRewardAnimation.SetActive(false);
		if(txtRewardAnimation == null){
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh>();
		}
		// Copies the helmet health into this run's counter. startBladeFall later sets the selected
		// helmet to 0 in GamePlayController, but this copy keeps protecting the character for the
		// rest of the run.
		helmetHealth = GamePlayController.instance.helmetHealth;
		characterHealth = GamePlayController.instance.currenrCharacterHealth;

		// Health powers 1 to 4 add their configured bonus on top of the base health, and any other
		// value adds nothing.
		switch(GamePlayController.instance.current_health_power){
		case 1:
			characterHealth += GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
			break;
		case 2:
			characterHealth += GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
			break;
		case 3:
			characterHealth += GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
			break;
		case 4:
			characterHealth += GameDataManager.instance.GetGameDataField("Health",GamePlayController.instance.current_health_power,"health");
			break;
		}
		
		mCharacterBlood.SetActive(false);
	}
	
	/// <summary>
	/// True while the player is holding the character, set by a touch on it and cleared on release,
	/// on death and on each reset.
	/// </summary>
	bool allowMoveFingoo ;
	
	void onDraggingE(DragInfo dragInfo){
		if(allowMoveFingoo && allowTouch && !GameController.instance.isGamePaused){
			
			// The drag position goes through the main camera, while touch down and up raycast
			// through the UI camera.
			Vector3 wp = Camera.main.ScreenToWorldPoint (dragInfo.pos);
			
			if(wp.x> minPos && wp.x<maxPos){
				
				mCharacter.transform.position = new Vector3(wp.x, mCharacter.transform.position.y, mCharacter.transform.position.z);
			}
		}
	}
	
	/// <summary>
	/// Stops dragging only when the touch is released over the character itself. Releasing
	/// elsewhere leaves dragging on until the next release over it.
	/// </summary>
	void touchUp (Vector2 pos){
		
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10);
		if (hit.collider != null) {
			// The name check matches the spawned character, which OnEnable renames to
			// "00_character".
			if(hit.transform.name.Contains("00_character")){
				allowMoveFingoo = false;
			}
		}
	}

	void onTouchDownE (Vector2 pos) {
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		
		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10);
		if (hit.collider != null) {
			if(hit.transform.name.Contains("00_character") && allowTouch && !GameController.instance.isGamePaused){
				if(checkAnimationStarted){
					checkAnimationStarted = false;
					// This random value is overwritten in moveBladeAndFall before it is ever
					// waited on.
					playTime = UnityEngine.Random.Range(0.0f, 1.8f);
					startCountDown();
					if(GameController.instance.isSoundEnabled){
						audioWheelRotation.Play();
					}
					StartCoroutine("moveBlade");
				}
				allowMoveFingoo = true;
			}else if(hit.transform.name.Contains("btn_pause") && allowTouch && !GameController.instance.isGamePaused) {
				// The pause path blocks touches here at once, re-enables them after 0.5 seconds
				// through enableClick, and opens the pause window after 0.5 seconds. The delay
				// lets the button effect play first.
				allowTouch = false;
				GameController.instance.isTouchAvailable = true;
				StartCoroutine("enableClick");
				GameController.instance.DisableTouchForDelay(1.5f, true);
				GameController.instance.AddButtonTouchEffect(hit.transform);
				Invoke("showPauseDialog", 0.5f);
			}
		}
		
	}

	IEnumerator enableClick () {
		yield return new WaitForSeconds(0.5f);
		allowTouch = true;
	}

	void instructionShow(){
		
		GameObject help = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Help_Wreckless");
		GameController.instance.PushWindow(help);
	}
	
	void showPauseDialog () {
		// No pause window opens while the blood overlay is shown, because the run has ended.
		if (!bloodBg.activeInHierarchy) {
			
			GameObject pause = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Pause");
			GameController.instance.PushWindow(pause);
		}
	}
	
	/// <summary>
	/// One step of the countdown. Each numbered step ends its tweens with endCountDown, which then
	/// calls nextAnimation and back into this method, so the three steps run as a chain with no
	/// loop. Step 3 starts goAnimation instead.
	/// </summary>
	void startCountDown(){
		
		bladeYPosition = originalBladePosition;
		countDown.transform.position = new Vector3(0, 0, countDown.transform.position.z);
		
		// At step 3 the countdown image stays hidden, because goAnimation shows it only after its
		// random delay.
		if(countCountDown!=3){
			countDown.transform.renderer.material.color = new Color (1f, 1f, 1f, 1f);
			countDown.SetActive(true);
		}
		
		// Step 0 also starts the seconds Timer, so the play time counts from the three.
		if(countCountDown==0){
			seconds = 1;
			StartCoroutine("Timer");
			if(GameController.instance.isSoundEnabled){
				GameController.instance.audio.PlayOneShot(audioThree);
			}
			countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3(1f,1f, countDown.transform.localScale.z);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f, "easeType", iTween.EaseType.linear));
			// The scale-out and fade share the 0.3 second delay after the shrink, and the
			// onComplete of the scale-out moves the chain to the next step.
			iTween.ScaleTo(countDown, iTween.Hash("x", 2, "y", 2, "time",  0.3f, "delay",  0.3f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay",  0.3f));
			
		}else if(countCountDown==1){
			if(GameController.instance.isSoundEnabled){
				GameController.instance.audio.PlayOneShot(audioTwo);
			}
			countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 0f);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			iTween.ScaleTo(countDown, iTween.Hash("x", 1, "y", 1, "time",0.2f, "easeType", iTween.EaseType.linear));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time",0.2f));
			
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f, "time",  0.3f, "delay",0.2f, "easeType", iTween.EaseType.linear));
			iTween.ScaleTo(countDown, iTween.Hash("x", 2, "y", 2, "time",  0.3f, "delay",  0.5f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay",  0.5f));
			
		}else if(countCountDown==2){
			if(GameController.instance.isSoundEnabled){
				GameController.instance.audio.PlayOneShot(audioOne);
			}
			countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 0f);
			countDown.transform.localScale = new Vector3(0f,0f, countDown.transform.localScale.z);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			
			iTween.ScaleTo(countDown, iTween.Hash("x", 1, "y", 1, "time",0.2f, "easeType", iTween.EaseType.linear));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time",0.2f));
			
			iTween.ScaleTo(countDown, iTween.Hash("x", 2, "y", 2, "time", 0.3f, "delay",  0.3f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay",  0.3f));
			
		}else if(countCountDown==3){
			countDown.SetActive(false);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			StartCoroutine("goAnimation");
		}
		countCountDown ++;
	}

	IEnumerator goAnimation(){

		// A random wait of 0 to 3 seconds before Go, after which the shrink tween's onComplete
		// calls startBladeFall for the first drop.
		float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min,GoAnimRandomDelay_Max);
		yield return new WaitForSeconds(randomDelay);

		countDown.SetActive(true);
		if(GameController.instance.isSoundEnabled){
			GameController.instance.audio.PlayOneShot(audioGo);
		}
		countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);
		countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 0f);
		countDown.transform.localScale = new Vector3(2f, 2f, countDown.transform.localScale.z);
		
		iTween.ScaleTo(countDown, iTween.Hash("x", 1, "y", 1, "time",0.1f, "easeType", iTween.EaseType.linear));
		iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time",0.1f));
		
		iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f, "time",  0.15f, "delay",0.1f, "easeType", iTween.EaseType.linear, "onComplete", "startBladeFall", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// A second countdown path that uses an Animator on img321Go instead of the iTween chain. It
	/// ends in startBladeFall in the same way.
	/// </summary>
	IEnumerator Start321goAnimation(){
		
		bladeYPosition = originalBladePosition;

		yield return 0;
		iTween.Init(img321Go.gameObject);
		img321Go.gameObject.SetActive(true);

		StartCoroutine("Animate321");
	}

	IEnumerator Animate321(){

		img321Go.GetComponent<Animator>().SetBool("StopAll",false);
		img321Go.GetComponent<Animator>().ResetTrigger("Stop");
		int count = 0;
		while(count<3){
			img321Go.sprite = sprites321Go[count];

			img321Go.GetComponent<Animator>().SetTrigger("ScaleAnim");

			// Waits as long as the current animation clip state so each number plays out before
			// the next sprite is set.
			yield return new WaitForSeconds(img321Go.GetComponent<Animator>().GetCurrentAnimationClipState(0).Length);

			img321Go.GetComponent<Animator>().SetTrigger("Stop");
			if(count == 2){
				
				float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min,GoAnimRandomDelay_Max);
				yield return new WaitForSeconds(randomDelay);

				img321Go.sprite = sprites321Go[count + 1];
				img321Go.GetComponent<Animator>().SetTrigger("CallGoAnim");

				yield return new WaitForSeconds(0.2f);
				StartCoroutine ("startBladeFall");
			}
			count ++;
		}
	}

	/// <summary>
	/// Starts the first drop. It also uses up the selected health power and helmet in
	/// GameDataManager, sets both selections back to 0 and saves that to PlayerPrefs, so each is
	/// spent once the run really begins.
	/// </summary>
	void startBladeFall(){
		countDown.SetActive(false);
		bladeFallAnimation();
		countCountDown =0;
		if(GamePlayController.instance.current_health_power!=0){
			GameDataManager.instance.setPowerCount("Health",GamePlayController.instance.current_health_power,1,0);
			GamePlayController.instance.current_health_power = 0;
			PlayerPrefs.SetInt("current_health",0);
		}
		if(GamePlayController.instance.current_helmet_weapon!=0){
			GameDataManager.instance.setPowerCount("Weapon",GamePlayController.instance.current_helmet_weapon,1,0);
			GamePlayController.instance.current_helmet_weapon = 0;
			PlayerPrefs.SetInt("current_helmet",0);
		}
	}

	void endCountDown(){
		// Expands and fades the count image over half of countDownTime. Its onComplete,
		// nextAnimation, waits before the next step.
		iTween.ScaleTo(countDown, iTween.Hash("x", 3.36f, "y", 3.06f, "time", countDownTime/2, "easeType", iTween.EaseType.linear, "onComplete", "nextAnimation", "oncompletetarget", gameObject));
		iTween.FadeTo(countDown, 0f, countDownTime/2);
	}
	
	IEnumerator nextAnimation () {
		// When the count has reached 3, the hand-off to Go waits only 0.01 seconds, while the gap
		// between numbers is 0.2 seconds.
		if(countCountDown == 3){
			yield return new WaitForSeconds(0.01f);
		}else{
			yield return new WaitForSeconds(0.2f);
		}
		startCountDown();
	}
	
	/// <summary>
	/// Runs once at the first touch. The wheels spin up toward startDegree and the blade moves
	/// right. After half a second the wheels and the blade switch to endless ping-pong tweens, so
	/// the blade sweeps until bladeFallAnimation stops it.
	/// </summary>
	IEnumerator moveBlade () {
		if(GameController.instance.isSoundEnabled){
			audioWheelRotation.Play();
		}
		iTween.Stop(wheel_1, true);
		iTween.Stop(wheel_2, true);
		iTween.Stop(wheel_3, true);
		iTween.Stop(wheel_4, true);
		iTween.RotateTo(wheel_1, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(wheel_2, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(wheel_3, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(wheel_4, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.MoveTo(blade, iTween.Hash( "x", 2.47f, "time",  1, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		iTween.RotateTo(wheel_1, iTween.Hash("z", degree, "time", 1, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_2, iTween.Hash("z", degree, "time", 1, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_3, iTween.Hash("z", degree, "time", 1, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_4, iTween.Hash("z", degree, "time", 1, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.MoveTo(blade, iTween.Hash( "x", -2.41, "time",  1, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
	}
	
	/// <summary>
	/// Same sweep as moveBlade, then a random 1 to 4 seconds before the next drop.
	/// reduceCharacterHealth stops this coroutine by name on death so no drop follows.
	/// </summary>
	IEnumerator moveBladeAndFall () {
		
		if(GameController.instance.isSoundEnabled){
			audioWheelRotation.Play();
		}

		iTween.Stop(wheel_1, true);
		iTween.Stop(wheel_2, true);
		iTween.Stop(wheel_3, true);
		iTween.Stop(wheel_4, true);
		iTween.RotateTo(wheel_1, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(wheel_2, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(wheel_3, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.RotateTo(wheel_4, iTween.Hash("z", startDegree, "time", 0.5f, "easeType", iTween.EaseType.linear));
		iTween.MoveTo(blade, iTween.Hash( "x", 2.47f, "time",  0.5f, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		iTween.RotateTo(wheel_1, iTween.Hash("z", degree, "time", 1, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_2, iTween.Hash("z", degree, "time", 1, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_3, iTween.Hash("z", degree, "time", 1, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.RotateTo(wheel_4, iTween.Hash("z", degree, "time", 1, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		iTween.MoveTo(blade, iTween.Hash( "x", -2.41, "time",  1, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		
		playTime = UnityEngine.Random.Range(1f, 4f);
		yield return new WaitForSeconds(playTime);
		bladeFallAnimation();
	}
	
	/// <summary>
	/// Starts one drop. It hides the weld effect from the last helmet hit and clears the per-drop
	/// hit flags so the character can be hit again. It stops the sweep so the blade falls where it
	/// is. The fall time comes from getBladeSpeed, and bladeReverseAnimation runs when the blade
	/// reaches bladeFallY.
	/// </summary>
	void bladeFallAnimation(){
		
		wieldingHelmet.SetActive(false);

		fingerCutOnce = true;
		fingerNotCut = true;
		if(GameController.instance.isSoundEnabled){
			GameController.instance.audio.PlayOneShot(audioBladeFall);
		}
		getBladeSpeed();
		if(GameController.instance.isSoundEnabled){
			audioWheelRotation.Stop();
		}
		iTween.Stop(wheel_1, true);
		iTween.Stop(wheel_2, true);
		iTween.Stop(wheel_3, true);
		iTween.Stop(wheel_4, true);
		iTween.Stop(blade, true);
		
		iTween.MoveTo(bladeFall, iTween.Hash("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear, "onComplete", "bladeReverseAnimation", "onCompleteTarget", gameObject));
	}
	
	/// <summary>
	/// Picks the fall time for the next drop from the dodge tier; a smaller value means a faster
	/// fall, since bladeSpeed is used as the tween time. tier1End is 3 or 4, tier2End is 7 or 8 and tier3End
	/// is 11 or 12, because the integer Random.Range excludes its upper bound.
	/// </summary>
	void getBladeSpeed(){
		// The tier tests use <=, so with tier1End 4 the blade keeps first-tier speeds up to and
		// including the fourth success.
		if( successCount <= tier1End){
			if(isSuperStarMode){
				bladeSpeed = UnityEngine.Random.Range(0.50f, 0.60f);
			}else{
				Constants.WBSpeedMin = "0.55";
				Constants.WBSpeedMax = "0.65";
			}
		}else if(successCount <= tier2End){
			if(isSuperStarMode){
				bladeSpeed = UnityEngine.Random.Range(0.30f, 0.50f);
			}else{
				Constants.WBSpeedMin = "0.45";
				Constants.WBSpeedMax = "0.60";
			}
		}else if(successCount <= tier3End){
			if(isSuperStarMode){
				bladeSpeed = UnityEngine.Random.Range(0.15f, 0.25f);
			}else{
				Constants.WBSpeedMin = "0.35";
				Constants.WBSpeedMax = "0.55";
			}
		}else{
			if(isSuperStarMode){
				bladeSpeed = UnityEngine.Random.Range(0.15f, 0.25f);
			}else{
				Constants.WBSpeedMin = "0.25";
				Constants.WBSpeedMax = "0.40";
			}
		}
		// Outside super star mode bladeSpeed is drawn from the WBSpeedMin..WBSpeedMax range set
		// just above. For example, the first tier gives a value between 0.55 and 0.65 seconds.
		if(!isSuperStarMode){
			bladeSpeed = UnityEngine.Random.Range(float.Parse(Constants.WBSpeedMin, CultureInfo.InvariantCulture), float.Parse(Constants.WBSpeedMax, CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// Runs when the blade reaches the bottom. The drop counts as survived only while health is
	/// above zero, and the score update starts then. The blade then goes back up in half a second,
	/// and the completion callback picks what happens before the next drop.
	/// </summary>
	void bladeReverseAnimation(){
		if(GameController.instance.isSoundEnabled){
			GameController.instance.audio.PlayOneShot(audioBladeReverse);
		}
		if(characterHealth > 0){
			consecutiveSuccessCount++;
			successCount++;
			StartCoroutine ("scoreUpdate");
		}
		// Rewards appear after every even success count. For example, success 2 shows one, and
		// success 3 hides any left over.
		if(successCount%2==0){
			generateReward();
		}else{
			reward.SetActive(false);
		}

		// Every third dodge shows "Get Ready" and takes precedence over the streak message. The
		// streak message shows on every fifth hit-free dodge in a row, because
		// reduceCharacterHealth resets consecutiveSuccessCount.
		if(successCount%3==0){
			// Because this test comes first, a drop that is both a third success and a fifth
			// hit-free success in a row, such as 15, shows only Get Ready.
			iTween.MoveTo(bladeFall, iTween.Hash("y", originalBladePosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyAnimation", "onCompleteTarget", gameObject));
		}else if( consecutiveSuccessCount !=0 && consecutiveSuccessCount % 5 == 0){
			iTween.MoveTo(bladeFall, iTween.Hash("y", originalBladePosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "nonStopSuccessCount", "onCompleteTarget", gameObject));
			
		}else{
			iTween.MoveTo(bladeFall, iTween.Hash("y", originalBladePosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "moveBladeAndFall", "onCompleteTarget", gameObject));
		}
		
		if(fingerNotCut){
			if(GameController.instance.isSoundEnabled){
				audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh"+fingooSound);
				GameController.instance.audio.PlayOneShot(audioFingooHappy);
			}
			
			// The laugh clips are named pumpkinlaugh1 to pumpkinlaugh3 and are cycled through.
			fingooSound++;
			if(fingooSound>3){
				fingooSound = 1;
			}
		}
	}

	/// <summary>
	/// Slides a random praise image in from x 7 over 0.25 seconds. The integer Random.Range(1,4)
	/// gives 1 to 3, which getReadyEndAnimation uses to pick the matching voice clip.
	/// </summary>
	void nonStopSuccessCount(){
		countDown.transform.localPosition = new Vector3(7, countDown.transform.localPosition.y,countDown.transform.localPosition.z );
		countDown.SetActive(true);
		getReadyMsg = UnityEngine.Random.Range(1,4);
		spriteRendererCountDown.sprite = Resources.Load<Sprite>("OtherMsgImg/successmsg-"+getReadyMsg);
		iTween.MoveBy(countDown, iTween.Hash("x", -7, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyEndAnimation", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// getReadyMsg 0 chooses the Get Ready voice line in getReadyEndAnimation. The image slides in
	/// from the right like the praise message.
	/// </summary>
	void getReadyAnimation () {
		getReadyMsg = 0;
		spriteRendererCountDown.sprite =SpriteCountGetReady;
		countDown.SetActive(true);
		countDown.transform.localPosition = new Vector3(7, countDown.transform.localPosition.y,countDown.transform.localPosition.z );
		countDown.transform.localScale = new Vector3(1f,1f, countDown.transform.localScale.z);
		iTween.MoveBy(countDown, iTween.Hash("x", -7, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyEndAnimation", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Plays the voice for the message just shown, then slides the image another 7 units left after
	/// a further delay. That tween's onComplete starts moveBladeAndFall, so the sweep and the next
	/// drop wait until the message has left.
	/// </summary>
	IEnumerator getReadyEndAnimation(){
		if(GameController.instance.isSoundEnabled){
			switch(getReadyMsg){
			case 0 : GameController.instance.audio.PlayOneShot(audioGetReady);break;
			case 1 : GameController.instance.audio.PlayOneShot(audioComeOn);break;
			case 2 : GameController.instance.audio.PlayOneShot(audioIgotIt);break;
			case 3 : GameController.instance.audio.PlayOneShot(audioNice);break;
			}
		}
		yield return new WaitForSeconds(0.25f);
		iTween.MoveBy(countDown, iTween.Hash("x", -7, "time", 0.25f, "easeType", iTween.EaseType.linear, "delay", 0.25f, "onComplete", "moveBladeAndFall", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Adds one second at a time until reduceCharacterHealth stops it by name on death.
	/// </summary>
	IEnumerator Timer() {
		while(true){
			yield return new WaitForSeconds(1);
			seconds++;
		}
	}
	
	public void resumeGamePlay () {
		allowTouch = true;
	}

	/// <summary>
	/// A heal appears only on every 12th success while the character is below base health. Every
	/// other even success draws a coin kind from 1 to 3, since the integer upper bound is excluded.
	/// </summary>
	void generateReward(){
		if(successCount%12 == 0 && characterHealth < GamePlayController.instance.currenrCharacterHealth){
			coinsType = 4;
			spriteRendererReward.sprite = spriteHealth;
		}else{

			coinsType = UnityEngine.Random.Range(1, 4);
			switch(coinsType){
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

		float random =0f;//By Default - 0

		random = UnityEngine.Random.Range(minPos, maxPos);

		// Keeps the reward away from the character. If the random x lands within 1 unit, it moves
		// 1.5 to the right, or 1.5 to the left when that would pass maxPos. For example, with the
		// character at 2.0 and a draw of 1.5, 3.5 is past 2.35, so the reward goes to 0.5.
		if(Mathf.Abs(mCharacter.transform.position.x - random) <1){
			random =  mCharacter.transform.position.x+1.5f;
			if(maxPos<random){
				random =  mCharacter.transform.position.x-1.5f;
			}
		}
		reward.transform.position = new Vector3(random, reward.gameObject.transform.position.y, reward.gameObject.transform.position.z);
		reward.SetActive(true);
		iTween.Stop(reward);
		iTween.RotateTo(reward, iTween.Hash("z", 30, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		// The reward wobbles for one second, then rewardEnd hides it whether or not it was
		// collected.
		StartCoroutine("rewardEnd");
	}
	
	IEnumerator rewardEnd() {
		yield return new WaitForSeconds(1.0f);
		reward.SetActive(false);
		iTween.Stop(reward);
	}
	
	/// <summary>
	/// Adds this drop's score after 0.2 seconds. The amount comes from calculateWrecklessScore with
	/// the fall time just used. It saves a new best to PlayerPrefs and GameDataManager, counts the
	/// display up to the new total, and may unlock another mode.
	/// </summary>
	IEnumerator scoreUpdate() {
		yield return new WaitForSeconds(0.2f);
		if(characterHealth > 0){
			int totalScore = score + GamePlayController.instance.calculateWrecklessScore(bladeSpeed);
			
			int incrementalValue = totalScore/30;
			
			if(PlayerPrefs.GetInt("WrecklessBestScore",0) < totalScore){
				// Ribbons and the sound play only the first time a run beats an earlier nonzero
				// best. With no earlier best the flag is only cleared, so no ribbons show later in
				// that run.
				if(highScoreRibbonFallFlag && bestScore != 0) {
					if(GameController.instance.isSoundEnabled){
						GameController.instance.audio.PlayOneShot(audioHighScore);
					}
					highScoreRibbonFallFlag = false;
					highScoreRibbonFall.SetActive(true);
					highScoreRibbonFall2.SetActive(true);
					highScoreRibbonFall3.SetActive(true);
				}else if(bestScore == 0){
					highScoreRibbonFallFlag = false;
				}
				bestScore = totalScore;
				PlayerPrefs.SetInt("WrecklessBestScore",bestScore);
				GameDataManager.instance.setlevelDataField("bestScore",3,bestScore);
			}
			
			// Counts up with growing steps, since j gains totalScore/30 every 0.1 seconds. For
			// example, from 0 to 300 the step grows by 10 each time, so the score shows 0, 10, 30,
			// 60 and so on until it reaches 300 after about nine steps. Any overshoot is then set
			// back to the total.
			int j = 0;
			while(score < totalScore){
				score += j;
				txtScore.text = score.ToString();
				yield return new WaitForSeconds(0.1f);
				j +=incrementalValue;
			}
			score =totalScore;
			txtScore.text = score.ToString();
			txtAttempts.text = successCount.ToString();
			
			if(score>=GamePlayController.unlockFingooMode){
				// Level 4's status field at 0 or below means the mode is still locked, so the
				// unlock runs only once.
				if(int.Parse(GameDataManager.instance.getlevelDataField(4,"status"))<= 0){
					unlockMode();
				}
			}
		}
	}
	GameObject unlockBanner;
	/// <summary>
	/// Marks level 4 as unlocked and spawns a banner. It puts the localized mode name into the
	/// "###" placeholder and slides the banner down by 0.62 units scaled for aspect.
	/// completeUnlockAnimation slides it back after half a second and destroyBanner removes it.
	/// </summary>
	void unlockMode(){
		GameDataManager.instance.setlevelDataField(4,1);

		print("Unlocked Survival Mode.....");
		unlockBanner = GameController.instance.SpawnUIScreenFromResources("Prefabs/Popups/UnlockBanner", true);
		unlockBanner.transform.localPosition = new Vector3(unlockBanner.transform.localPosition.x,unlockBanner.transform.localPosition.y,-96f);
		Text txtStatus= unlockBanner.transform.FindChild("PopUpUnlockBanner").FindChild("Text_UnlockBanner").gameObject.GetComponent<Text>();
		string status = LocaleManager.instance.GetLocaleString("Text_UnlockModeBanner");
		status = status.Replace("###",LocaleManager.instance.GetLocaleString("Text_btnSurvivalMode"));
		txtStatus.text = status;
		
		
		iTween.MoveBy(unlockBanner,iTween.Hash("y", -0.62f*UIAspectManager.instance.AspectMultiplier_Y,"time", 1f,"easeType", iTween.EaseType.linear, "onComplete","completeUnlockAnimation", "onCompleteTarget", gameObject));
		
	}

	void completeUnlockAnimation(){
		iTween.MoveBy(unlockBanner,iTween.Hash("y", 0.62f*UIAspectManager.instance.AspectMultiplier_Y,"time", 0.5f, "delay",0.5f,"easeType", iTween.EaseType.linear, "onComplete","destroyBanner", "onCompleteTarget", gameObject));
	}

	void destroyBanner(){
		Destroy(unlockBanner);
		unlockBanner = null;
	}
	
	/// <summary>
	/// Drops the new-best label and four spinning coins from y 0 to -2.92, then hides the label and
	/// stops all their tweens after 0.75 seconds.
	/// </summary>
	IEnumerator highScoreAnimation () {
		newHighScore.SetActive(true);
		
		newHighScore.transform.localPosition = new Vector3(newHighScore.transform.localPosition.x, 0, newHighScore.transform.localPosition.z);
		coins1.transform.localPosition = new Vector3(coins1.transform.localPosition.x, 0, coins1.transform.localPosition.z);
		coins2.transform.localPosition = new Vector3(coins2.transform.localPosition.x, 0, coins2.transform.localPosition.z);
		coins3.transform.localPosition = new Vector3(coins3.transform.localPosition.x, 0, coins3.transform.localPosition.z);
		coins4.transform.localPosition = new Vector3(coins4.transform.localPosition.x, 0, coins4.transform.localPosition.z);
		coins1.SetActive(true);
		coins2.SetActive(true);
		coins3.SetActive(true);
		coins4.SetActive(true);
		iTween.RotateTo(coins1, iTween.Hash("z", 180, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		iTween.RotateTo(coins2, iTween.Hash("z", 180, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		iTween.RotateTo(coins3, iTween.Hash("z", 180, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		iTween.RotateTo(coins4, iTween.Hash("z", 180, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		iTween.MoveTo(coins1, iTween.Hash("y", -2.92f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		iTween.MoveTo(coins2, iTween.Hash("y", -2.92f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		iTween.MoveTo(coins3, iTween.Hash("y", -2.92f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		iTween.MoveTo(coins4, iTween.Hash("y", -2.92f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveTo(newHighScore, iTween.Hash("y", -2.92f, "time", 0.5f, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.25f);
		newHighScore.SetActive(false);
		iTween.Stop(newHighScore);
		iTween.Stop(coins1);
		iTween.Stop(coins2);
		iTween.Stop(coins3);
		iTween.Stop(coins4);
	}
	
	/// <summary>
	/// Takes damage from one blade hit. fingerCutOnce limits it to one hit per drop, and any hit
	/// breaks the streak. A helmet with health left absorbs the hit in place of the character. If
	/// not, the character loses 1 health when reduceHalfHealth is true and 2 when it is false.
	/// </summary>
	public void reduceCharacterHealth(bool reduceHalfHealth) {
		if(fingerCutOnce){
			fingerCutOnce = false;
			fingerNotCut = false;
			consecutiveSuccessCount= 0;
			if(helmetHealth==0) {
				if(GameController.instance.isSoundEnabled){
					// The cut sound is loaded once per character on the first hit and kept for
					// later hits.
					if(audioFingooCut == null){
						audioFingooCut = Resources.Load<AudioClip>("Sounds/CharacterCut/FSS-Each-Fingo-CutSound-"+GamePlayController.instance.currentcharacter);
					}
					GameController.instance.audio.PlayOneShot(audioFingooCut);
				}
				if(reduceHalfHealth){
					characterHealth --;
				}else{
					
					characterHealth -=2;
				}
				// The bar is rescaled only while health is between 0 and base health. For example,
				// a base of 6 and a health of 4 give 400 / 6 = 66, so the bar is 66 percent of its
				// full height. Health above base, from the power bonus, leaves the bar as it is,
				// and negative health shrinks it to 0.01.
				if(characterHealth < GamePlayController.instance.currenrCharacterHealth+1 && characterHealth >= 0){
					reducePercent = characterHealth *100 /GamePlayController.instance.currenrCharacterHealth;
					reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent /100));
				}else if(characterHealth<0){
					reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x, 0.01f);
				}

				// On death it stops the timer, input and sweep, and sets checkAnimationStarted
				// again so the next touch restarts the countdown. It stops the pending
				// moveBladeAndFall drop, raises the blade and shows the blood overlay before the
				// game-over window.
				if(characterHealth <= 0){
					changeDamageCharacter(characterHealth);
					StopCoroutine("Timer");
					allowPauseScreen = false;
					allowTouch = false;
					checkAnimationStarted = true;
					allowMoveFingoo = false;
					iTween.Stop(blade, true);
					iTween.Stop(bladeFall, true);
					StopCoroutine("moveBladeAndFall");
					iTween.MoveTo(bladeFall, iTween.Hash("y", originalBladePosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
					bloodBg.SetActive(true);
					StartCoroutine("bloodAnimation");
					
				}else{
					StartCoroutine("characterBloodAnimation");
					changeDamageCharacter(characterHealth);
				}
			}else{
					
				helmetHealth--;
				wieldingHelmet.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x,wieldingHelmet.transform.localPosition.y,wieldingHelmet.transform.localPosition.z);
				wieldingHelmet.SetActive(true);
				if(helmetHealth!=0){
					// Helmet damage sprites exist only for the last three points, named like
					// "Gold_2". Above that the helmet keeps its look and only the bar shrinks.
					if(helmetHealth < 4){
						mHelmet.spriteId = mHelmet.GetSpriteIdByName(helmetName+"_"+helmetHealth);
					}
				// The helmet bar uses a fixed full height of 125. For example, 3 of 5 helmet
				// health gives 60 percent, a height of 75.
				reducePercent = helmetHealth *100 /GamePlayController.instance.helmetHealth;
					reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x, (125) * (reducePercent /100));
				}else{
					// When the helmet breaks, a physics floor is placed at y -4.06 and the
					// helmet's two halves under child 1 of the character get gravity. The halves
					// are pushed apart with opposite forces, and deactivateHelmet clears them
					// away.
					reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x, helmetHealth);
					
					baseObject = (GameObject)Instantiate(Resources.Load("Prefabs/Helmets/Base"));
					
					helmetLeftHalf = mCharacter.transform.GetChild(1).GetChild(0).gameObject;
					helmetRightHalf = mCharacter.transform.GetChild(1).GetChild(1).gameObject;
					
					baseObject.transform.position = new Vector3(baseObject.transform.position.x, -4.06f ,GameObject.Find("img-Character").transform.GetChild(1).position.z);
					mCharacter.transform.GetChild(1).renderer.enabled = false;
					helmetLeftHalf.SetActive(true);
					helmetRightHalf.SetActive(true);
					
					
					helmetLeftHalf.GetComponent<Rigidbody>().useGravity = true;
					helmetRightHalf.GetComponent<Rigidbody>().useGravity = true;
					
					helmetLeftHalf.GetComponent<Rigidbody>().isKinematic = false;
					helmetRightHalf.GetComponent<Rigidbody>().isKinematic = false;
					
					helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50, 0, 0));
					helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50, 0, 0));
					StartCoroutine("deactivateHelmet");
				}
			
				if(GameController.instance.isSoundEnabled){
					GameController.instance.audio.PlayOneShot(audioCollideHelmet);
				}
			}
			
			GamePlayController.instance.vibrate();
		}
	}
	
	/// <summary>
	/// Flashes a blood sprite at the character's x, fading it over 0.5 seconds and hiding it at
	/// 0.6. Its alpha is then restored so the next hit starts fully visible.
	/// </summary>
	IEnumerator characterBloodAnimation () {

		mCharacterBlood.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, mCharacterBlood.transform.localPosition.y,mCharacterBlood.transform.localPosition.z);

		mCharacterBlood.SetActive(true);
		iTween.FadeTo(mCharacterBlood, 0f, 0.5f);
		yield return new WaitForSeconds(0.6f);
		mCharacterBlood.SetActive(false);

		mCharacterBlood.transform.renderer.material.color= new Color(1f, 1f, 1f, 1f);

	}
	
	IEnumerator bloodAnimation () {
		yield return new WaitForSeconds(0.000001f);
		gameOverAnimation();
	}
	
	void gameOverAnimation () {
		GameController.instance.BannerAdRemove();
		// Spawns the game-over window only if none with that name is already in the scene.
		if(GameObject.Find("gameOver_Ios")==null){
			GameObject gameOver = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/gameOver_Ios");
			GameController.instance.PushWindow(gameOver);
		}
	}

	public void setSecondChanceScreen(){
	}
	public void secondChanceResult(bool result){
		
	}
	
	/// <summary>
	/// Restores play with exactly 2 health and scales the bar to match. For example, a base of 6
	/// gives 200 / 6 = 33 percent.
	/// </summary>
	void resetGamePlayAfterSecondChance(){
		showHighScoreAnimation = true;
		allowTouch = true;
		
		reward.SetActive(false);
		iTween.Stop(reward);
		allowMoveFingoo = false;
		characterHealth = 2;
		reducePercent = characterHealth *100 /GamePlayController.instance.currenrCharacterHealth;
		reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent /100));
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");
		if(bloodBg != null){
			bloodBg.SetActive(false);
			iTween.FadeTo(bloodBg, 1f, 0.1f);
		}
	}
	
	/// <summary>
	/// Picks the damage sprite by damage taken, base health minus the health passed in. For
	/// example, a base of 6 and a health of 4 load the "-2" sprite. Health above base gives a
	/// negative index, so the "-0" sprite is used. When no sprite of that name loads, it tries the
	/// index one lower and keeps the current sprite if that fails too. The parameter hides the
	/// characterHealth field.
	/// </summary>
	void changeDamageCharacter ( int characterHealth) {
		
		Sprite sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-"+(GamePlayController.instance.currenrCharacterHealth - characterHealth));

		if(GamePlayController.instance.currenrCharacterHealth- characterHealth<0){
			sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");
		}
		if(sprite != null){
			spriteRendererCharacter.sprite = sprite;
		}else{
			sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-"+(GamePlayController.instance.currenrCharacterHealth - characterHealth-1));
			if(sprite != null){
				spriteRendererCharacter.sprite = sprite;
			}
		}
		sprite = null;
	}
	
	IEnumerator deactivateHelmet () {
		// Lets the halves land first, then clears the floor's physic material and pushes them
		// apart again before hiding them. It then destroys the floor and hides both the helmet and
		// its bar.
		yield return new WaitForSeconds(0.8f);
		
		baseObject.GetComponent<BoxCollider>().material = null;
		helmetLeftHalf.GetComponent<Rigidbody>().AddForce(new Vector3(-50, 0, 0));
		helmetRightHalf.GetComponent<Rigidbody>().AddForce(new Vector3(50, 0, 0));
		
		yield return new WaitForSeconds(0.5f);
		
		helmetLeftHalf.SetActive(false);
		helmetRightHalf.SetActive(false);
		Destroy(baseObject);
		mCharacter.transform.GetChild(1).gameObject.SetActive(false);
		GameObject.Find("HelmetProgressBar").transform.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Resets score, counts, health, the bar and the character sprite. Unlike retryGame, it keeps
	/// the speed tiers and the ribbon flag as they are.
	/// </summary>
	public void restartGamePlay () {
		showHighScoreAnimation = true;
		score = 0;
		successCount= 0;
		allowTouch = true;
		
		reward.SetActive(false);
		iTween.Stop(reward);
		allowMoveFingoo = false;
		
		reduceHealth.dimensions = originalHealthBar;
		
		characterHealth = GamePlayController.instance.currenrCharacterHealth;
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-"+GamePlayController.instance.currentcharacter+"-0");
		txtAttempts.text = "0";
		txtScore.text = score.ToString();
		if(bloodBg != null){
			bloodBg.SetActive(false);
			iTween.FadeTo(bloodBg, 1f, 0.1f);
		}
	}

	public void giveReward() {
		StartCoroutine("rewardGiven");
	}

	/// <summary>
	/// Pays out the reward kind set by generateReward: coin kinds 1 to 3 add 500, 2000 or 5000
	/// coins, and kind 4 heals 2. A heal that goes above base health is not cut back. Only the bar
	/// is shown full.
	/// </summary>
	IEnumerator rewardGiven() {
		if(GameController.instance.isSoundEnabled){
			GameController.instance.audio.PlayOneShot(audioGetCoins);
		}
		yield return new WaitForSeconds(0.1f);
		
		if(coinsType == 1){
			GameController.Coins += 500;
		}else if(coinsType == 2){
			GameController.Coins += 2000;
		}else if(coinsType == 3){
			GameController.Coins += 5000;
		}else if(coinsType == 4){
			characterHealth+=2;
			if(characterHealth <= GamePlayController.instance.currenrCharacterHealth){
				reducePercent = characterHealth *100 /GamePlayController.instance.currenrCharacterHealth;
				reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x, originalHealthBar.y * (reducePercent /100));
				changeDamageCharacter(characterHealth);
			}else{
				
				reduceHealth.dimensions = originalHealthBar;
				changeDamageCharacter(characterHealth);
			}
		}
		
		reward.SetActive(false);
		txtCoins.text = GameController.Coins.ToString();
        // Refreshes the coin label and shared currency, then plays the heal or coin burst at the
        // reward's position. Only coins go on to the floating amount text.
        GameController.instance.UpdateGameCurrencyFromConstans(0);
        heartHeal.SetActive(false);
        coinCollect.SetActive(false);
		if(coinsType == 4){
			heartHeal.transform.position = new Vector3(reward.transform.position.x, reward.transform.position.y, heartHeal.transform.position.z);
			heartHeal.SetActive(true);
		}else{
			coinCollect.transform.position = new Vector3(reward.transform.position.x, reward.transform.position.y, coinCollect.transform.position.z);
			coinCollect.SetActive(true);
			yield return new WaitForSeconds(0.25f);
			showAmountAnimation();
		}
	}
	
	void showAmountAnimation() {
		rewardStars.SetActive(false);
		if(textRewardAnimation == null){
			// Falls back to child 10 of this object when the text object reference is missing.
			textRewardAnimation = transform.GetChild(10).gameObject ;
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh>();
		}
		if(coinsType == 1){
			txtRewardAnimation.text = "500+";
		}else if(coinsType == 2){
			txtRewardAnimation.text = "2000+";
		}else if(coinsType == 3){
			txtRewardAnimation.text = "5000+";
		}
		textRewardAnimation.transform.localPosition = new Vector3(reward.transform.localPosition.x, -2.07f, textRewardAnimation.transform.localPosition.z);
		textRewardAnimation.SetActive(true);
		// Pops the amount text up to 1.5 times its size, after which endRewardAmountAnimation
		// shrinks it and deactivateText hides it.
		iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "endRewardAmountAnimation", "oncompletetarget", gameObject));
	}
	
	void endRewardAmountAnimation () {
		iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "deactivateText", "oncompletetarget", gameObject));
	}
	
	void deactivateText () {
		textRewardAnimation.SetActive(false);
	}
	
	/// <summary>
	/// Backgrounding the app during active play runs the same delayed pause flow as the pause
	/// button. It skips this when a pause or game-over window is already open or touch is blocked.
	/// </summary>
	void OnApplicationPause (bool pause) {
		if(pause){
			if (allowTouch && !GameController.instance.isGamePaused && GameObject.Find("Pause")==null && GameObject.Find("gameOver_Ios")==null && allowTouch == true) {
				allowTouch = false;
				GameController.instance.isTouchAvailable = true;
				StartCoroutine("enableClick");
				GameController.instance.DisableTouchForDelay(1.5f, true);
				Invoke("showPauseDialog", 0.5f);
			}
		}
	}
}
