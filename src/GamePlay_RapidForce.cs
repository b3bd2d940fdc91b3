/*
 * Runs one blade-dodging round. The player drags a character sideways along a strip while two of
 * three blades drop each cycle, and every drop the character survives adds score. The first touch
 * on the character starts a 3-2-1 countdown. The countdown is chained through iTween onComplete
 * callbacks (startCountDown, endCountDown, nextAnimation, goAnimation) and ends in startBladeFall,
 * which begins a loop of bladeFallAnimation, bladeReverseAnimation and then either beforeBladefall
 * or the Get Ready slide. Hits arrive through the public reduceCharacterHealth, which drains a
 * helmet before character health; at zero it stops the loop and opens the game-over window. Every
 * second drop spawns a coin or heart pickup, paid out by giveReward, and state is shared through
 * fields read by these callbacks and through the GamePlayController and GameController singletons.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Linq;
using System.Xml.XPath;


public class GamePlay_RapidForce : MonoBehaviour 
{
	/// <summary>
	/// Singleton set in Awake. A second copy destroys its own GameObject, so this field always
	/// points at the live round.
	/// </summary>
	public static GamePlay_RapidForce instance;
	
	/// <summary>
	/// True until the first touch on the character starts the countdown. It is set back to true
	/// when health reaches zero, so a later touch can start another countdown.
	/// </summary>
	private bool checkAnimationStarted = true;
	/// <summary>
	/// Horizontal world-space limits. Drags move the character only while the touch x is strictly
	/// inside them, and pickups spawn at a random x between them.
	/// </summary>
	private float minPos = -2.25f,maxPos = 2.25f;

	public GameObject coinCollect, heartHeal, wieldingHelmet;

	public GameObject mCharacter, mCharacterBlood, blade1, blade2, blade3, reward, rewardStars, countDown, bloodBg, textRewardAnimation;
	/// <summary>
	/// Sliced sprite whose height is the health bar; heights are scaled from originalHealthBar.y.
	/// </summary>
	public tk2dSlicedSprite reduceHealth;
	public EasyFontTextMesh txtScore, txtCoins;
	TextMesh txtRewardAnimation;
	public Sprite[] sprites321Go;
	public Sprite SpriteCountGetReady;
	public SpriteRenderer img321Go;
	/// <summary>
	/// Current countdown step, 0 to 3. It is advanced at the end of each startCountDown and reset
	/// to 0 by startBladeFall.
	/// </summary>
	int countCountDown;
	GameObject baseObject, helmetLeftHalf, helmetRightHalf;
	/// <summary>
	/// Full-size health bar dimensions. DisplayStart replaces this default with the bar's real
	/// size.
	/// </summary>
	Vector2 originalHealthBar = new Vector2(21f, 140f);
	/// <summary>
	/// Gate for the Get Ready slide in the every-third-drop branch of the blade return. That branch
	/// sets it back to true whenever it skips the slide.
	/// </summary>
	bool allowGetReady = true;

	[HideInInspector]
	public int score, bestScore, successCount, onceShown;

	private bool allowMoveFingoo = false, allowBladeFall = false;
	/// <summary>
	/// characterHealth and helmetHealth are this round's remaining hits, loaded in DisplayStart.
	/// fingooSound cycles 1, 2, 3 to pick the laugh clip.
	/// </summary>
	private int characterHealth = 2, coinsType, helmetHealth, fingooSound = 1;
	private float dimensionY, reducePercent, playTime;

	/// <summary>
	/// Resting height the blades return to between drops. It starts at originalBladePosition and is
	/// lowered by 0.1 every third drop while it is at or above bladeStopDown.
	/// </summary>
	float bladeYPosition; 
	/// <summary>
	/// seconds counts whole seconds since the countdown began and is advanced by the Timer
	/// coroutine.
	/// </summary>
	[HideInInspector]
	public int seconds = 1;
	/// <summary>
	/// bladeSpeed is the fall duration in seconds for the current drop, set by bladeSpeedFun, so a
	/// smaller value means a faster blade.
	/// </summary>
	float countDownTime = 0.5f, bladeSpeed = 1f;
	public float originalBladePosition, bladeFallY, bladeStopDown;
	/// <summary>
	/// The two blades chosen for the current drop; the third stays up and leaves the gap.
	/// </summary>
	GameObject blade_Fall_1, blade_Fall_2;

	public GameObject mountain1, mountain2, mountain3, mountain4, mountain5, mountain6;

	public GameObject highScoreRibbonFall, highScoreRibbonFall2, highScoreRibbonFall3;

	/// <summary>
	/// Bounds in seconds of the random pause between "1" and "Go". Min is left at 0, so Go comes 0
	/// to 3 s after "1".
	/// </summary>
	float GoAnimRandomDelay_Min, GoAnimRandomDelay_Max = 3f;
	/// <summary>
	/// In super star mode bladeSpeedFun uses its own ranges instead of the Constants strings.
	/// </summary>
	public bool isSuperStarMode = false;

	/// <summary>
	/// Sets the global game mode first, then keeps only one instance.
	/// </summary>
	void Awake()
	{
		GamePlayController.CurrentGameMode = GamePlayController.GameMode.RAPIDFORECE_MODE;

		if (instance == null)
			instance = this;
		else
			Destroy(this.gameObject);
	}

	public AudioClip
		audioHighScore,
		audioThree,
		audioTwo,
		audioOne,
		audioGo,
		audioGetReady,
		audioBladeReverse,
		audioBladeFall,
		audioGetCoins;

	AudioClip
		audioFingooCut,
		audioFingooHappy,
		audioGameOver_1,
		audioGameOver_2,
		audioHelmetCollide;

	/// <summary>
	/// Clears the new-high-score ribbons, resets the base fall-time range, starts music if it is
	/// enabled and starts the mountain bobbing.
	/// </summary>
	void Start () 
	{
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);

		Constants.RapidBSpeedMin = "0.65";
		Constants.RapidBSpeedMax = "0.8";

		if (GameController.instance.isMusicEnabled)
		{
			this.transform.audio.Play();
		}
		StartCoroutine (Animation());
	}

	/// <summary>
	/// Starts six endless ping-pong bobs of 0.07 units over 2.5 s each. They alternate up and down
	/// and are staggered 0.5 s apart, so neighbouring mountains move out of step.
	/// </summary>
	private IEnumerator Animation()
	{
		iTween.MoveBy(mountain1, iTween.Hash("islocal", true, "y", 0.07f ,"time", 2.5f,"loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy(mountain2, iTween.Hash("islocal", true, "y", -0.07f ,"time", 2.5f,"loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy(mountain3, iTween.Hash("islocal", true, "y", 0.07f ,"time", 2.5f,"loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy(mountain4, iTween.Hash("islocal", true, "y", -0.07f ,"time", 2.5f,"loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy(mountain5, iTween.Hash("islocal", true, "y", 0.07f ,"time", 2.5f,"loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.5f);
		iTween.MoveBy(mountain6, iTween.Hash("islocal", true, "y", -0.07f ,"time", 2.5f,"loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
	}
	
	/// <summary>
	/// Resets a finished round for another go without reloading: score, pickups, health bar, blades
	/// and character position. Health returns to the base value from GamePlayController, without
	/// the health-power bonus that DisplayStart adds. countCountDown is already 0 from
	/// startBladeFall and checkAnimationStarted was re-armed on death, so the next touch on the
	/// character starts a fresh countdown.
	/// </summary>
	public void retryGame()
	{
		Constants.RapidBSpeedMin = "0.65";
		Constants.RapidBSpeedMax = "0.8";
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);
		// Rerolls the difficulty thresholds. Random.Range with ints excludes the max, so tier1End is
		// 2-3, tier2End 6-7, tier3End 10-12 and tier4End 15-16.
		tier1End = Random.Range (2, 4);
		tier2End = Random.Range (6, 8);
		tier3End = Random.Range (10, 13);
		tier4End = Random.Range (15, 17);
		allowTouch = true;
		score = 0;
		successCount = 0;
		reward.SetActive(false);
		txtScore.text = score.ToString();

		iTween.Stop(reward);
		allowMoveFingoo = false;
		reduceHealth.dimensions = originalHealthBar;
		characterHealth = GamePlayController.instance.currenrCharacterHealth;
		// Index 0 is the undamaged look, matching changeDamageCharacter, which loads base health
		// minus current health.
		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-0");
		blade1.transform.position = new Vector3(blade1.transform.position.x, originalBladePosition, blade1.transform.position.z);
		blade2.transform.position = new Vector3(blade2.transform.position.x, originalBladePosition, blade2.transform.position.z);
		blade3.transform.position = new Vector3(blade3.transform.position.x, originalBladePosition, blade3.transform.position.z);
		// bloodBg is hidden and its alpha restored to 1 so the next game over shows it at full
		// opacity.
		if (bloodBg != null)
		{
			bloodBg.SetActive(false);
			bloodBg.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
			iTween.FadeTo(bloodBg, 1f, 0.1f);
		}
		// Only x is reset, putting the character back at the centre of its strip.
		mCharacter.transform.localPosition = new Vector3(0f, mCharacter.transform.localPosition.y, mCharacter.transform.localPosition.z);
		if (GameController.RemoveAds == 0)
			GameController.instance.BannerAdShow(0.01f);
	}

	/// <summary>
	/// reduceHelmetHelath is the helmet bar, drawn 125 high when full; mHelmet is the helmet sprite
	/// swapped as it takes damage.
	/// </summary>
	tk2dSlicedSprite reduceHelmetHelath;
	tk2dSprite mHelmet;
	/// <summary>
	/// Subscribes the input and trigger handlers. OnDisable removes them with new delegate
	/// instances, which C# matches by target and method.
	/// </summary>
	private void OnEnable()
	{
		Gesture.onTouchDownE += new Gesture.TouchDownHandler(onTouchDownE);
		Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(onTouchDownE);
		Gesture.onTouchUpE += new Gesture.TouchUpHandler(touchUp);
		Gesture.onMouse1UpE += new Gesture.Mouse1UpHandler(touchUp);
		Gesture.onDraggingE += new Gesture.DraggingHandler(onDraggingE);

		s_fingerPutArea.OnTriggerEnterE += new s_fingerPutArea.OnTriggerEnter(onTriggerEvent);

		GameController.instance.isGamePlay = true;

		// The character == null guard makes the character spawn, the DisplayStart setup and the help
		// window a one-time setup, even if the component is enabled again.
		if (character == null) 
		{
			// Every character spawns from the same prefab; the current character's look comes from
			// the damage sprite loaded below.
			character = (GameObject)Instantiate (Resources.Load ("Prefabs/Characters/00_character_0"));
			character.transform.parent = mCharacter.transform;
			character.transform.name = "00_character";
			character.transform.localPosition = new Vector3 (0f, 0.1f, 0f);
			// Vertical offset per character: 0.2 for character 5, 0.1 for character 1 and 0.15 for
			// all others.
			if (GamePlayController.instance.currentcharacter == 5) {
				character.transform.localPosition = new Vector3 (0f, 0.2f, 0f);
			} else if (GamePlayController.instance.currentcharacter == 1) {
				character.transform.localPosition = new Vector3 (0f, 0.1f, 0f);
			} else {
				character.transform.localPosition = new Vector3 (0f, 0.15f, 0f);
			}

			spriteRendererCharacter = character.transform.GetComponent<SpriteRenderer> ();

			spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-0");

			if (GameController.RemoveAds == 0)
				GameController.instance.BannerAdShow(0f);
			// DisplayStart is started by name, and the help window follows 0.35 s later.
			StartCoroutine("DisplayStart");
			Invoke("instructionShow", 0.35f);
		}
	}

	/// <summary>
	/// Opens the Rapid Force help window on the UI window stack.
	/// </summary>
	void instructionShow()
	{
		GameObject help = GameController.instance.SpawnUIWindowFromResources ("Prefabs/UI/Help_RapidForce");
		GameController.instance.PushWindow (help);
	}

	/// <summary>
	/// Spawned once in OnEnable; its null check guards that one-time setup.
	/// </summary>
	GameObject character;
	/// <summary>
	/// Finishes setup after a short delay: best score, game-over sounds, the equipped helmet and
	/// its bar, cached renderers, hidden effect objects, and health plus any health power. It waits
	/// at least 0.5 s, plus 0.2 s more if GameController.instance is not yet set.
	/// </summary>
	private IEnumerator DisplayStart()
	{
		if(GameController.instance == null)
			yield return new WaitForSeconds(0.2f);

		yield return new WaitForSeconds(0.5f);

		bestScore = PlayerPrefs.GetInt("RapidForceBestScore", 0);
		// The stored best score comes from level data slot 5, the same slot scoreUpdate writes to.
		bestScore = int.Parse(GameDataManager.instance.getlevelDataField(5, "bestScore"));

		if (GameController.instance.isSoundEnabled) 
		{
			// Game-over clips are loaded only when sound is on, and the game-over path plays them
			// only under the same check.
			audioGameOver_1 = Resources.Load<AudioClip>("Sounds/fcfinger_cut_scream");
			audioGameOver_2 = Resources.Load<AudioClip>("Sounds/soundfcfingercut");
		}

		GameObject helmetPart = null;

		// The collide sound is loaded only when sound is on and a helmet is equipped.
		if (GameController.instance.isSoundEnabled && GamePlayController.instance.current_helmet_weapon > 0) {
			audioHelmetCollide = Resources.Load<AudioClip> ("Sounds/FSS-newmode-Collide-Helmet");
		}

		// Each helmet case reads its hit count from the Weapon data, parents the helmet sprite
		// under img-Character, adds its progress bar under GamePlayArea and caches both. Case 0
		// means no helmet, so every hit goes straight to the character. Any other value leaves
		// GamePlayController.helmetHealth as it was.
		switch (GamePlayController.instance.current_helmet_weapon) 
		{
		case 0:
			GamePlayController.instance.helmetHealth = 0;
			break;
		case 1:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon", GamePlayController.instance.current_helmet_weapon, "health");

			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmet");
			helmetPart.transform.parent = this.transform.FindChild("GamePlayArea/img-Character");
			// Only the bronze helmet is offset per character, matching the character heights set
			// in OnEnable; the other helmets use 0.62 for every character.
			if(GamePlayController.instance.currentcharacter == 5)
				helmetPart.transform.localPosition = new Vector3(0.03f, 0.72f, -0.3f);
			else if(GamePlayController.instance.currentcharacter == 1)
				helmetPart.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);
			else
				helmetPart.transform.localPosition = new Vector3(0.03f, 0.67f, -0.3f);

			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Bronze/BronzeHelmetHealth");
			helmetPart.transform.parent = this.transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition = new Vector3(helmetPart.transform.localPosition.x, helmetPart.transform.localPosition.y, -0.01f);
			// The bar is renamed so that the FindChild path below and the GameObject.Find in
			// deactivateHelmet can locate it.
			helmetPart.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = this.transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = this.transform.FindChild("GamePlayArea/img-Character").FindChild("BronzeHelmet").gameObject.GetComponent<tk2dSprite>();
			// helmetName prefixes the helmet damage sprite names. For example, "Silver" with 2
			// hits left gives "Silver_2" in reduceCharacterHealth.
			helmetName = "bronze";
			break;
		case 2:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon", GamePlayController.instance.current_helmet_weapon, "health");

			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmet");
			helmetPart.transform.parent = this.transform.FindChild("GamePlayArea/img-Character");
			helmetPart.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);

			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Silver/SilverHelmetHealth");
			helmetPart.transform.parent = this.transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition = new Vector3(helmetPart.transform.localPosition.x, helmetPart.transform.localPosition.y, -0.01f);
			helmetPart.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = this.transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = this.transform.FindChild("GamePlayArea/img-Character").FindChild("SilverHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Silver";
			break;
		case 3:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon", GamePlayController.instance.current_helmet_weapon, "health");

			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmet");
			helmetPart.transform.parent = this.transform.FindChild("GamePlayArea/img-Character");
			helmetPart.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);

			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Gold/GoldHelmetHealth");
			helmetPart.transform.parent = this.transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition = new Vector3(helmetPart.transform.localPosition.x, helmetPart.transform.localPosition.y, -0.01f);
			helmetPart.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = this.transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = this.transform.FindChild("GamePlayArea/img-Character").FindChild("GoldHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Gold";
			break;
		case 4:
			GamePlayController.instance.helmetHealth = GameDataManager.instance.GetGameDataField("Weapon", GamePlayController.instance.current_helmet_weapon, "health");

			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmet");
			helmetPart.transform.parent = this.transform.FindChild("GamePlayArea/img-Character");
			helmetPart.transform.localPosition = new Vector3(0.03f, 0.62f, -0.3f);

			helmetPart = GameController.instance.SpawnPrefabFromResources("Prefabs/Helmets/Iron/IronHelmetHealth");
			helmetPart.transform.parent = this.transform.FindChild("GamePlayArea");
			helmetPart.transform.localPosition = new Vector3(helmetPart.transform.localPosition.x, helmetPart.transform.localPosition.y, -0.01f);
			helmetPart.transform.name = "HelmetProgressBar";
			reduceHelmetHelath = this.transform.FindChild("GamePlayArea/HelmetProgressBar/00_HelmetProgress").gameObject.GetComponent<tk2dSlicedSprite>();
			mHelmet = this.transform.FindChild("GamePlayArea/img-Character").FindChild("IronHelmet").gameObject.GetComponent<tk2dSprite>();
			helmetName = "Iron";
			break;
			
		default:
			break;
		}

		// Captured here so that later heights scale from the bar as laid out in the scene rather
		// than from the field's default.
		originalHealthBar = reduceHealth.dimensions;

		spriteRendererReward = reward.GetComponent<SpriteRenderer>();
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		Debug.Log("Coins : " + GameController.Coins);
		txtCoins.text = GameController.Coins.ToString();
		dimensionY = reduceHealth.dimensions.y;

		bloodBg.SetActive(false);
		countDown.SetActive(false);
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		rewardStars.SetActive(false);
		coinCollect.SetActive(false);
		heartHeal.SetActive(false);
		reward.SetActive(false);
		textRewardAnimation.SetActive(false);
		if(txtRewardAnimation == null)
		{
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh>();
		}

		// Copies the hit counts into this round; reduceCharacterHealth counts them down.
		helmetHealth = GamePlayController.instance.helmetHealth;
		characterHealth = GamePlayController.instance.currenrCharacterHealth;
		// A health power from 1 to 4 adds its Health data value to the base health; 0 or any other
		// value adds nothing. Example: base 4 with a power worth 2 gives 6 hits.
		switch (GamePlayController.instance.current_health_power) 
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
		mCharacterBlood.SetActive(false);
	}

	
	/// <summary>
	/// Removes the banner and every handler added in OnEnable, and marks gameplay as stopped.
	/// </summary>
	private void OnDisable()
	{
		GameController.instance.BannerAdRemove();

		Gesture.onTouchDownE -= new Gesture.TouchDownHandler(onTouchDownE);
		Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(onTouchDownE);
		Gesture.onTouchUpE -= new Gesture.TouchUpHandler(touchUp);
		Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler(touchUp);
		Gesture.onDraggingE -= new Gesture.DraggingHandler(onDraggingE);

		s_fingerPutArea.OnTriggerEnterE -= new s_fingerPutArea.OnTriggerEnter(onTriggerEvent);

		GameController.instance.isGamePlay = false;
	}

	bool onTriggerFlag = true;
	void onTriggerEvent(Collider2D collider)
	{
		if(collider.transform.name.Contains("img-Blade") && onTriggerFlag)
		{
			Debug.Log("Trigger Detecteddddd : " + collider.transform.name);
		}
	}

    /// <summary>
    /// Moves the character to the finger's world x while a press on the character is active, touch
    /// is allowed and the game is not paused. Positions at or past minPos/maxPos are ignored rather
    /// than clamped, so a fast drag past an edge leaves the character at its last position inside
    /// the limits.
    /// </summary>
    private void onDraggingE(DragInfo dragInfo)
    {
        if (allowMoveFingoo && allowTouch && !GameController.instance.isGamePaused)
        {
            Vector3 PosMoveCharacter = Camera.main.ScreenToWorldPoint(dragInfo.pos);

            if (PosMoveCharacter.x > minPos && PosMoveCharacter.x < maxPos)
            {
                mCharacter.transform.position = new Vector3(PosMoveCharacter.x, mCharacter.transform.position.y, mCharacter.transform.position.z);
            }
        }
    }

  	/// <summary>
  	/// Casts a 2D ray 10 units from the UI camera at the touch. A touch on the character enables
  	/// dragging and, the first time, starts the countdown. A touch on btn_pause locks touch and
  	/// opens the pause window 0.5 s later.
  	/// </summary>
  	private void onTouchDownE(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f);

		if (hit.collider != null) 
		{
            if (hit.transform.name.Contains("00_character") && allowTouch && !GameController.instance.isGamePaused)
			{
				if(checkAnimationStarted)
				{
					checkAnimationStarted = false;
					playTime = UnityEngine.Random.Range(0f, 1.8f);
					startCountDown();
				}
                allowMoveFingoo = true;
			}
            else if (hit.collider.name == "btn_pause" && allowTouch && !GameController.instance.isGamePaused)
            {
                allowTouch = false;
                GameController.instance.isTouchAvailable = true;
                // enableClick restores allowTouch after 0.5 s, so a quick second tap cannot queue
                // a second pause window.
                StartCoroutine("enableClick");
                GameController.instance.DisableTouchForDelay(1.5f,true);
                GameController.instance.AddButtonTouchEffect(hit.transform);
                Invoke("showPauseDialog", 0.5f);
            }
		}
    }

    /// <summary>
    /// Skips the pause window once bloodBg is showing, which is the game-over state, so pause never
    /// opens over game over.
    /// </summary>
    void showPauseDialog()
    {
        if (bloodBg.activeInHierarchy == false)
        {
            GameObject pause = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Pause");
            GameController.instance.PushWindow(pause);
        }
    }

    IEnumerator enableClick()
    {
        yield return new WaitForSeconds(0.5f);
        allowTouch = true;
    }


    /// <summary>
    /// Only a release over the character stops dragging. A release elsewhere leaves allowMoveFingoo
    /// set until a later release over the character.
    /// </summary>
    void touchUp(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);

        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f);

        if (hit.collider != null)
        {
            if (hit.transform.name.Contains("00_character"))
            {
                allowMoveFingoo = false;
            }
        }
    }

	/// <summary>
	/// These initialisers give the first round its thresholds; retryGame rolls new ones for each
	/// retry.
	/// </summary>
	private int tier1End = Random.Range (2, 4);
	private int tier2End = Random.Range (6, 8);
	private int tier3End = Random.Range (10, 13);
	private int tier4End = Random.Range (15, 17);

	/// <summary>
	/// Shows one countdown step per call, indexed by countCountDown, and increments it at the end.
	/// Steps 0 to 2 show sprites321Go[0] to [2] and end their tween in endCountDown, which scales
	/// out and calls nextAnimation, which calls back here. Step 3 hides the sprite and hands over
	/// to goAnimation.
	/// </summary>
	void startCountDown()
	{
		bladeYPosition = originalBladePosition;
		countDown.transform.position = new Vector3(0f, 
		                                           0f, 
		                                           countDown.transform.position.z);
		// The countdown sprite is activated for steps 0 to 2 only; at step 3 it stays hidden until
		// goAnimation.
		if (countCountDown != 3)
		{
            countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
            countDown.SetActive(true);
		}

		// Step 0 also resets and starts the seconds Timer by name, so the game-over path can stop
		// it with StopCoroutine("Timer").
		if(countCountDown == 0)
		{
			seconds = 1;
			StartCoroutine("Timer");
			if (GameController.instance.isSoundEnabled)
				GameController.instance.audio.PlayOneShot(audioThree);
			countDown.transform.localPosition = new Vector3(0f, 
			                                                0.57f, 
			                                                countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3(1f, 1f, countDown.transform.localScale.z);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f, "easeType", iTween.EaseType.linear));
			iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.3f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 0.3f));
		}
		else if(countCountDown == 1)
		{
			if (GameController.instance.isSoundEnabled)
				GameController.instance.audio.PlayOneShot(audioTwo);
			countDown.transform.localPosition = new Vector3(0f, 
			                                                0.57f, 
			                                                countDown.transform.localPosition.z);
			countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 0f);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.2f));
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f, "delay", 0.2f, "easeType", iTween.EaseType.linear));
			iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 0.5f));
		}
		else if(countCountDown == 2)
		{
			if (GameController.instance.isSoundEnabled)
				GameController.instance.audio.PlayOneShot(audioOne);
			countDown.transform.localPosition = new Vector3(0f, 
			                                                0.57f, 
			                                                countDown.transform.localPosition.z);
			countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 0f);
			countDown.transform.localScale = new Vector3(0f, 0f, countDown.transform.localScale.z);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.2f));
			iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.3f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 0.3f));
		}
		else if(countCountDown == 3)
		{
			countDown.SetActive(false);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			StartCoroutine("goAnimation");
		}
		countCountDown++;
	}

	/// <summary>
	/// After a random wait between GoAnimRandomDelay_Min and GoAnimRandomDelay_Max, pops the Go
	/// sprite in from scale 2 and calls startBladeFall when its shrink ends. The sprite is index 3,
	/// set in the last countdown step.
	/// </summary>
	IEnumerator goAnimation()
	{
		float randomDelay = Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
		yield return new WaitForSeconds(randomDelay);
		countDown.SetActive(true);
		if (GameController.instance.isSoundEnabled)
			GameController.instance.audio.PlayOneShot(audioGo);
		countDown.transform.localPosition = new Vector3(0f, 
		                                                0.57f, 
		                                                countDown.transform.localPosition.z);
		countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 0f);
		countDown.transform.localScale = new Vector3(2f, 2f, countDown.transform.localScale.z);
		iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f, "easeType", iTween.EaseType.linear));
		iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.1f));
		iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.15f, "delay", 0.1f, "easeType", iTween.EaseType.linear, "onComplete", "startBladeFall", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Runs the countdown through the Animator on img321Go instead of iTween. It resets the blade
	/// rest height, waits one frame and starts Animate321.
	/// </summary>
	private IEnumerator Start321goAnimation() 
	{
		bladeYPosition = originalBladePosition;
		yield return 0;
		iTween.Init (img321Go.gameObject);
		img321Go.gameObject.SetActive (true);
		StartCoroutine ("Animate321");
	}

	/// <summary>
	/// For sprites 0 to 2 it fires ScaleAnim, waits the current clip's length and fires Stop. After
	/// the third sprite it waits a random delay, then shows sprite 3 with CallGoAnim.
	/// </summary>
	private IEnumerator Animate321() 
	{
		img321Go.GetComponent<Animator> ().SetBool ("StopAll", false);
		img321Go.GetComponent<Animator> ().ResetTrigger ("Stop");

		int count = 0;
		while (count < 3) 
		{
			img321Go.sprite = sprites321Go[count];
			img321Go.GetComponent<Animator> ().SetTrigger ("ScaleAnim");
			yield return new WaitForSeconds (img321Go.GetComponent<Animator> ().GetCurrentAnimationClipState (0).Length);
			img321Go.GetComponent<Animator> ().SetTrigger ("Stop");

			if (count == 2) 
			{
				float randomDelay = Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
				yield return new WaitForSeconds(randomDelay);
				img321Go.sprite = sprites321Go[count + 1];
				img321Go.GetComponent<Animator> ().SetTrigger ("CallGoAnim");
				yield return new WaitForSeconds(0.2f);
				StartCoroutine ("startBladeFall");
			}
			count++;
		}
	}
	
	/// <summary>
	/// Starts the first drop and enables the drop loop. It resets countCountDown for the next
	/// countdown. It updates the power counts through setPowerCount for the equipped health power
	/// and helmet, then clears both selections in memory and in PlayerPrefs.
	/// </summary>
	void startBladeFall()
	{
		countDown.SetActive (false);
		bladeFallAnimation ();
		allowBladeFall = true;
		countCountDown = 0;
		if (GamePlayController.instance.current_health_power != 0) 
		{
			GameDataManager.instance.setPowerCount("Health", GamePlayController.instance.current_health_power, 1, 0);
			GamePlayController.instance.current_health_power = 0;
			PlayerPrefs.SetInt("current_health", 0);
		}

		if (GamePlayController.instance.current_helmet_weapon != 0) 
		{
			GameDataManager.instance.setPowerCount("Weapon", GamePlayController.instance.current_helmet_weapon, 1, 0);
			GamePlayController.instance.current_helmet_weapon = 0;
			PlayerPrefs.SetInt("current_helmet", 0);
		}
	}

    /// <summary>
    /// Master switch for touch handling. It is cleared while the pause window opens and on game
    /// over, and restored by enableClick, retryGame and resumeGamePlay.
    /// </summary>
    private bool allowTouch = true;
    
	/// <summary>
	/// True while the current drop has not hit; it decides whether the blade return plays a laugh
	/// clip.
	/// </summary>
	bool fingerNotCut = true;

	/// <summary>
	/// Starts one drop and re-arms fingerCutDone and fingerNotCut, so exactly one hit can count for
	/// this drop. bladeSpeedFun runs before successCount is incremented, so the tier check uses the
	/// number of earlier drops.
	/// </summary>
	void bladeFallAnimation()
	{
        wieldingHelmet.SetActive(false);
        fingerCutDone = true;
		fingerNotCut = true;
		if (GameController.instance.isSoundEnabled)
			GameController.instance.audio.PlayOneShot(audioBladeFall);
		bladeSpeedFun ();

        // Random.Range with ints excludes 4, so this is 1 to 3. The blade left up is blade1 for 1,
        // blade2 for 2 and blade3 for 3.
        int randomNumber = Random.Range(1, 4);
        switch (randomNumber)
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
		// Only the first blade carries the callback, so bladeReverseAnimation runs once per drop
		// when that blade reaches bladeFallY.
		iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear, "onComplete", "bladeReverseAnimation", "oncompletetarget", gameObject));
		iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear));
        successCount++;
        // Every second drop spawns a pickup; odd drops hide any pickup left from before.
        if (successCount % 2 == 0)
        {
            generateReward();
        }
        else
        {
            reward.SetActive(false);
            iTween.Stop(reward);
        }
	}

	/// <summary>
	/// Final burst of a countdown step: it scales to 3.36 x 3.06 and fades out over countDownTime/2
	/// (0.25 s), then calls nextAnimation.
	/// </summary>
	void endCountDown()
	{
		iTween.ScaleTo(countDown, iTween.Hash("x", 3.36f, "y", 3.06f, "time", countDownTime/2, "easeType", iTween.EaseType.linear, "onComplete", "nextAnimation", "oncompletetarget", gameObject));
		iTween.FadeTo(countDown, 0f, countDownTime / 2);
	}

	/// <summary>
	/// Waits 0.01 s before the Go step and 0.2 s between numbers, then advances the countdown.
	/// </summary>
	private IEnumerator nextAnimation()
	{
		if (countCountDown == 3)
		{
			yield return new WaitForSeconds(0.01f);
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
		}
		startCountDown();
	}
    /// <summary>
    /// One-hit latch per drop: true while a hit may still count, cleared by the first hit and
    /// re-armed by bladeFallAnimation.
    /// </summary>
    bool fingerCutDone = true;
    /// <summary>
    /// Applies one hit and ignores later calls in the same drop. A helmet with hits left absorbs
    /// it; otherwise the character loses one health, and at zero the round ends. In both cases the
    /// blades are sent back at once through bladeReverseAnimation_1 and the device vibrates.
    /// allowSound gates the hit sounds for this call.
    /// </summary>
    public void reduceCharacterHealth(bool allowSound)
    {
        if (fingerCutDone)
        {
            fingerCutDone = false;

            fingerNotCut = false;

            if (helmetHealth == 0)
            {
                characterHealth--;
                // The cut sound is skipped on the killing hit, where the two game-over clips play
                // instead.
                if (GameController.instance.isSoundEnabled && allowSound && characterHealth != 0)
                {
                    if (audioFingooCut == null)
                        audioFingooCut = Resources.Load<AudioClip>("Sounds/CharacterCut/FSS-Each-Fingo-CutSound-" + GamePlayController.instance.currentcharacter);
                    GameController.instance.audio.PlayOneShot(audioFingooCut);
                }
                // The bar shrinks only once health is below the base maximum, so bonus hits from a
                // health power leave it full. Example: base 4 and health 3 give 300 / 4 = 75, a
                // bar 75% of full height. Base 3 and health 2 give 200 / 3 = 66 with integer
                // division.
                if (characterHealth < GamePlayController.instance.currenrCharacterHealth)
                {
                    reducePercent = characterHealth * 100 / GamePlayController.instance.currenrCharacterHealth;
                    reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x, (originalHealthBar.y * (reducePercent / 100)));
                }
                // Game over. The loop stops because allowBladeFall is cleared and bladeYPosition
                // is reset before the blades return, and checkAnimationStarted is re-armed for the
                // next countdown.
                if (characterHealth == 0)
                {
                    if (GameController.instance.isSoundEnabled)
                    {
                        GameController.instance.audio.PlayOneShot(audioGameOver_1);
                        GameController.instance.audio.PlayOneShot(audioGameOver_2);
                    }
                    reward.SetActive(false);
                    StopCoroutine("Timer");
                    allowTouch = false;
					allowPauseScreen = false;
                    StartCoroutine("bloodAnimation");
                    bladeYPosition = originalBladePosition;
                    allowBladeFall = false;
                    checkAnimationStarted = true;
                    allowMoveFingoo = false;
                }
                else
                {
                    StartCoroutine("characterBloodAnimation");

                    changeDamageCharacter(characterHealth);
                }
            }
            else
            {
                // Helmet branch: the welding flash is placed at the character's x and shown until
                // the next drop hides it.
                helmetHealth--;
                wieldingHelmet.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, wieldingHelmet.transform.localPosition.y, wieldingHelmet.transform.localPosition.z);
                wieldingHelmet.SetActive(true);
                if (helmetHealth != 0)
                {
                    // The helmet sprite is swapped only when fewer than 4 hits remain, using names
                    // like "Gold_3". The bar height is scaled from 125: 2 of 4 hits left gives 50,
                    // so the bar is 62.5 high.
                    if (helmetHealth < 4)
                        mHelmet.spriteId = mHelmet.GetSpriteIdByName(helmetName + "_" + helmetHealth);
                    reducePercent = helmetHealth * 100 / GamePlayController.instance.helmetHealth;
                    reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x, (125 * (reducePercent / 100f)));
                }
                else
                {
                    // On the last helmet hit the bar drops to zero height and the helmet breaks. A
                    // Base prefab with a BoxCollider is placed at y -4.06, the helmet sprite is
                    // hidden, and its two halves are released to gravity and pushed apart with
                    // forces of -50 and 50. This relies on the helmet being the second child of
                    // mCharacter, with its halves as its first two children.
                    reduceHelmetHelath.dimensions = new Vector2(reduceHelmetHelath.dimensions.x, helmetHealth);
                    baseObject = (GameObject)Instantiate(Resources.Load("Prefabs/Helmets/Base"));
                    helmetLeftHalf = mCharacter.transform.GetChild(1).GetChild(0).gameObject;
                    helmetRightHalf = mCharacter.transform.GetChild(1).GetChild(1).gameObject;
                    baseObject.transform.position = new Vector3(baseObject.transform.position.x, -4.06f, GameObject.Find("img-Character").transform.GetChild(1).position.z);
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
                if (GameController.instance.isSoundEnabled && allowSound)
                {
                    GameController.instance.audio.PlayOneShot(audioHelmetCollide);
                }
            }
            bladeReverseAnimation_1(allowSound);
            GamePlayController.instance.vibrate();
        }
	}

	/// <summary>
	/// After 0.8 s it removes the Base collider's physics material and pushes the halves apart
	/// again. 0.5 s later it hides the halves, destroys the Base, and hides the helmet and its
	/// progress bar for the rest of the round.
	/// </summary>
	IEnumerator deactivateHelmet()
	{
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
	/// Shows the blood sprite at the character's x and fades it out over 0.5 s. It then hides the
	/// sprite and restores full alpha, so the next hit starts opaque.
	/// </summary>
	IEnumerator characterBloodAnimation()
	{
		mCharacterBlood.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, mCharacterBlood.transform.localPosition.y, mCharacterBlood.transform.localPosition.z);
		mCharacterBlood.SetActive(true);
		iTween.FadeTo(mCharacterBlood, 0f, 0.5f);
		yield return new WaitForSeconds(0.6f);
		mCharacterBlood.SetActive(false);
		mCharacterBlood.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// Shows the blood background, yields for at least a frame and opens the game-over window.
	/// showPauseDialog checks this active bloodBg to stay closed.
	/// </summary>
	IEnumerator bloodAnimation()
	{
		bloodBg.SetActive (true);
		yield return new WaitForSeconds(0.000001f);
		allowTouch = false;
		gameOverAnimation();
	}

    [HideInInspector]
    public bool allowPauseScreen = true;
    /// <summary>
    /// Removes the banner and opens the gameOver_Ios window unless an object with that name already
    /// exists, so repeated calls open only one.
    /// </summary>
    private void gameOverAnimation()
    {
        GameController.instance.BannerAdRemove();
        if (GameObject.Find("gameOver_Ios") == null)
        {
            GameObject gameOver = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/gameOver_Ios");
            GameController.instance.PushWindow(gameOver);
        }
    }

    /// <summary>
    /// Hit-path twin of bladeReverseAnimation, called from reduceCharacterHealth with allowSound
    /// gating its sounds. It sends the two dropped blades back up and picks what follows. On every
    /// third drop the rest height is lowered and, while the character is alive, the Get Ready slide
    /// leads to the next drop. Otherwise, while allowBladeFall holds, beforeBladefall waits and
    /// drops again. It also starts the score count-up while the character is alive.
    /// </summary>
    void bladeReverseAnimation_1(bool allowSound)
    {
        if (GameController.instance.isSoundEnabled && allowSound)
            GameController.instance.audio.PlayOneShot(audioBladeReverse);
        // Taken when successCount is 3, 6, 9 and so on. Each lowering subtracts 0.1 and stops once
        // the height is below bladeStopDown, so the blades can rest up to 0.1 below that limit.
        if (successCount % 3 == 0 && successCount != 0)
        {
            if (bladeYPosition >= bladeStopDown)
            {
                bladeYPosition = bladeYPosition - 0.1f;
            }
            if (characterHealth > 0 && allowGetReady)
            {
                iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyAnimation", "oncompletetarget", gameObject));
                iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
            }
            else
            {
                allowGetReady = true;
                iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
                iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
            }
        }
        else
        {
            if (allowBladeFall)
            {
                iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "beforeBladefall", "oncompletetarget", gameObject));
                iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
            }
            else
            {
                iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
                iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
            }
        }
        if (characterHealth > 0)
        {
            StartCoroutine("scoreUpdate");
        }

        if (fingerNotCut)
        {
            if (GameController.instance.isSoundEnabled && allowSound)
            {
                audioFingooHappy = Resources.Load<AudioClip>("Sounds/pumpkinlaugh" + fingooSound);
                GameController.instance.audio.PlayOneShot(audioFingooHappy);
            }

            fingooSound++;
            if (fingooSound > 3)
                fingooSound = 1;
        }
    }

	/// <summary>
	/// onComplete of the falling blade, so it runs on every drop, hit or not, with the same
	/// branching as bladeReverseAnimation_1. Its sounds are gated only by the global sound setting.
	/// The callback on the return tween decides the next step, which keeps the drop loop going.
	/// </summary>
	void bladeReverseAnimation()
	{
		if (GameController.instance.isSoundEnabled)
			GameController.instance.audio.PlayOneShot(audioBladeReverse);
		if (successCount%3 == 0 && successCount != 0) 
		{
			if(bladeYPosition >= bladeStopDown)
			{
				bladeYPosition = bladeYPosition - 0.1f;
			}
			if(characterHealth > 0 && allowGetReady)
			{
				iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyAnimation", "oncompletetarget", gameObject));
				iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			}
			else
			{
				allowGetReady = true;
				iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
				iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			}
		} 
		else 
		{
			if(allowBladeFall)
			{
				iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "beforeBladefall", "oncompletetarget", gameObject));
				iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			}
			else
			{
				iTween.MoveTo(blade_Fall_1, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
				iTween.MoveTo(blade_Fall_2, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
			}
		}
		// Score is added only while the character is alive; scoreUpdate checks again after its 0.2
		// s wait.
		if (characterHealth > 0) 
		{
			StartCoroutine("scoreUpdate");
		}

		// The clips pumpkinlaugh1 to pumpkinlaugh3 play in turn, one per drop that did not hit.
		if (fingerNotCut) 
		{
			if (GameController.instance.isSoundEnabled) 
			{
				audioFingooHappy = Resources.Load<AudioClip> ("Sounds/pumpkinlaugh" + fingooSound);
				GameController.instance.audio.PlayOneShot(audioFingooHappy);
			}

			fingooSound++;
			if (fingooSound > 3)
				fingooSound = 1;
		}
	}

	/// <summary>
	/// Chooses the fall time in seconds for the next drop. Smaller is faster, and tiers tighten as
	/// successCount passes tier1End..tier4End.
	/// </summary>
	void bladeSpeedFun()
	{
		// successCount here is the number of earlier drops. Example with tier1End 3 and tier2End
		// 7: counts 0 to 3 use tier 1 and counts 4 to 7 use tier 2.
		if (successCount <= tier1End) 
		{
			if (isSuperStarMode)
				bladeSpeed = Random.Range(0.5f, 0.6f);
			else
			{
				Constants.RapidBSpeedMin = "0.65";
				Constants.RapidBSpeedMax = "0.8";
			}
		}
		else if(successCount <= tier2End)
		{
			if (isSuperStarMode)
				bladeSpeed = Random.Range(0.3f, 0.5f);
			else
			{
				Constants.RapidBSpeedMin = "0.55";
				Constants.RapidBSpeedMax = "0.75";
			}
		}
		else if(successCount <= tier3End)
		{
			if (isSuperStarMode)
				bladeSpeed = Random.Range(0.15f, 0.25f);
			else
			{
				Constants.RapidBSpeedMin = "0.50";
				Constants.RapidBSpeedMax = "0.65";
			}
		}
		else if(successCount <= tier4End)
		{
			if (isSuperStarMode)
				bladeSpeed = Random.Range(0.15f, 0.25f);
			else
			{
				Constants.RapidBSpeedMin = "0.40";
				Constants.RapidBSpeedMax = "0.55";
			}
		}
		else 
		{
			if (isSuperStarMode)
				bladeSpeed = Random.Range(0.05f, 0.15f);
			else
			{
				Constants.RapidBSpeedMin = "0.35";
				Constants.RapidBSpeedMax = "0.50";
			}
		}
		// Outside super star mode the speed comes from the Constants bounds. Example: tier 3 gives
		// a fall time between 0.50 and 0.65 s.
		if (!isSuperStarMode)
			bladeSpeed = Random.Range (float.Parse(Constants.RapidBSpeedMin, CultureInfo.InvariantCulture), float.Parse(Constants.RapidBSpeedMax, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Picks and places the pickup for this drop. On every twelfth drop, if health is below base,
	/// it is a heart (coinsType 4); otherwise it is a random coin type: 1 ruby, 2 silver, 3 gold.
	/// The pickup sways and hides after 1 s through rewardEnd, and giveReward pays it out.
	/// </summary>
	void generateReward()
	{
		if (successCount % 12 == 0 && characterHealth < GamePlayController.instance.currenrCharacterHealth)
		{
			coinsType = 4;
			spriteRendererReward.sprite = spriteHealth;
		}
		else
		{
			coinsType = Random.Range (1, 4);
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
		float randomPos = 0;
		randomPos = Random.Range(minPos, maxPos);
		// Keeps the pickup at least 1 unit from the character by moving it 1.5 to the right, or
		// 1.5 to the left if that passes maxPos. Example: character at 2.0 and a roll of 1.5 are
		// 0.5 apart; 3.5 exceeds 2.25, so the pickup goes to 0.5.
		if(Mathf.Abs(mCharacter.transform.position.x - randomPos) < 1)
		{
			randomPos = mCharacter.transform.position.x + 1.5f;
			if(maxPos < randomPos)
				randomPos = mCharacter.transform.position.x - 1.5f;
		}

		reward.transform.position = new Vector3(randomPos, reward.gameObject.transform.position.y, reward.gameObject.transform.position.z);
		reward.SetActive(true);
		// Stopping first clears any earlier sway tween before the new one starts.
		iTween.Stop (reward);
		iTween.RotateTo(reward, iTween.Hash("z", 30, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		StartCoroutine ("rewardEnd");
	}

	IEnumerator rewardEnd()
	{
		yield return new WaitForSeconds (1f);
		reward.SetActive (false);
		iTween.Stop (reward);
	}

    /// <summary>
    /// True until the ribbons have been shown or skipped this round; reset in Start and retryGame.
    /// </summary>
    bool highScoreRibbonFallFlag = true;
	/// <summary>
	/// After 0.2 s it adds calculateScore(bladeSpeed) to score, saves a new best, and counts the
	/// display up in 0.1 s ticks. Each tick adds a step that grows by totalScore/30. Example: score
	/// 0 and a gain of 300 give steps 0, 10, 20 and so on. The display then reads 0, 10, 30, 60,
	/// 100, 150, 210, 280, 360, the loop ends, and score is set to exactly 300.
	/// </summary>
	IEnumerator scoreUpdate()
	{
		yield return new WaitForSeconds(0.2f);
		if (characterHealth > 0) 
		{
			int totalScore = score + GamePlayController.instance.calculateScore(bladeSpeed);
			int incrementalValue = totalScore/30;
			// New bests are judged against the PlayerPrefs value and written to both PlayerPrefs
			// and level data slot 5. The ribbons drop at most once per round. With no previous
			// best (bestScore 0) they do not drop and the flag is just cleared.
			if (PlayerPrefs.GetInt ("RapidForceBestScore", 0) < totalScore)
			{
				if (highScoreRibbonFallFlag && bestScore != 0)
				{
                    if (GameController.instance.isSoundEnabled)
                        GameController.instance.audio.PlayOneShot(audioHighScore);
					highScoreRibbonFallFlag = false;
					highScoreRibbonFall.SetActive(true);
					highScoreRibbonFall2.SetActive(true);
					highScoreRibbonFall3.SetActive(true);
				}
				else if(bestScore == 0)
				{
					highScoreRibbonFallFlag = false;
				}
				bestScore = totalScore;
				PlayerPrefs.SetInt("RapidForceBestScore", bestScore);
				GameDataManager.instance.setlevelDataField("bestScore", 5, bestScore);
			}
			int i = 0;
			while (score < totalScore)
			{
				score += i;
				txtScore.text = score.ToString();
				yield return new WaitForSeconds(0.1f);
				i += incrementalValue;
			}
			score = totalScore;
			txtScore.text = score.ToString();
		}
	}

	/// <summary>
	/// Waits GamePlayController's survival_dealy seconds between a return and the next drop.
	/// </summary>
	IEnumerator beforeBladefall()
	{
		yield return new WaitForSeconds(GamePlayController.instance.survival_dealy);
		bladeFallAnimation();
	}

	/// <summary>
	/// Slides the Get Ready sprite in from x 7 to the centre over 0.25 s. getReadyEndAnimation then
	/// plays its sound, waits 0.25 s, slides it on to x -7 and starts the next drop.
	/// </summary>
	void getReadyAnimation()
	{
		spriteRendererCountDown.sprite = SpriteCountGetReady;
		countDown.SetActive (true);
		countDown.transform.localPosition = new Vector3(7f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		countDown.transform.localScale = new Vector3(1f, 1f, countDown.transform.localScale.z);
		iTween.MoveBy(countDown, iTween.Hash ("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyEndAnimation", "oncompletetarget", gameObject));
	}

	private void getReadyEndAnimation()
	{
		if (GameController.instance.isSoundEnabled)
			GameController.instance.audio.PlayOneShot(audioGetReady);
		iTween.MoveBy(countDown, iTween.Hash ("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "delay", 0.25f, "onComplete", "bladeFallAnimation", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Counts whole seconds into seconds until it is stopped by name on game over.
	/// </summary>
	IEnumerator Timer()
	{
		while (true) 
		{
			yield return new WaitForSeconds(1.0f);
			seconds++;
		}
	}


	public Sprite
		spriteGold,
		spriteSilver,
		spriteRuby,
		spriteHealth;

	/// <summary>
	/// Public entry that pays out the current pickup through rewardGiven.
	/// </summary>
	public void giveReward()
	{
		StartCoroutine("rewardGiven");
	}

	/// <summary>
	/// Pays out by coinsType: 500, 2000 or 5000 coins for types 1 to 3, or 2 health for type 4. The
	/// collect effect is then placed at the pickup's last position.
	/// </summary>
	IEnumerator rewardGiven()
	{
		int animationCoins = 0;
		if (GameController.instance.isSoundEnabled)
			GameController.instance.audio.PlayOneShot(audioGetCoins);
		yield return new WaitForSeconds(0.1f);
		if(coinsType == 1)
		{
			animationCoins = 500;
		}
		else if(coinsType == 2)
		{
			animationCoins = 2000;
		}
		else if(coinsType == 3)
		{
			animationCoins = 5000;
		}
		else if(coinsType == 4)
		{
			// Health can rise above the base maximum here. The bar is then drawn full and
			// changeDamageCharacter falls back to the undamaged sprite. Example: base 4 and health
			// 3 becomes 5.
			characterHealth += 2;
			if(characterHealth <= GamePlayController.instance.currenrCharacterHealth)
			{
				reducePercent = characterHealth * 100 / GamePlayController.instance.currenrCharacterHealth;
				reduceHealth.dimensions = new Vector2(reduceHealth.dimensions.x, (originalHealthBar.y * (reducePercent / 100f)));
				changeDamageCharacter(characterHealth);
			}
			else
			{
				reduceHealth.dimensions = originalHealthBar;
				changeDamageCharacter(characterHealth);
			}
		}
		reward.SetActive(false);
		// animationCoins stays 0 for a heart, so only the coin display is refreshed.
		GameController.Coins += animationCoins;
		txtCoins.text = GameController.Coins.ToString();
		GameController.instance.UpdateGameCurrencyFromConstans(0);
		heartHeal.SetActive(false);
		coinCollect.SetActive(false);
		// A heart shows heartHeal. Coins show the collect effect and, 0.25 s later, the amount
		// text.
		if(coinsType == 4)
		{
			heartHeal.transform.position = new Vector3(reward.transform.position.x, reward.transform.position.y, heartHeal.transform.position.z);
			heartHeal.SetActive(true);
		}
		else
		{
			coinCollect.transform.position = new Vector3(reward.transform.position.x, reward.transform.position.y, coinCollect.transform.position.z);
			coinCollect.SetActive(true);
			yield return new WaitForSeconds(0.25f);
			showAmountAnimation();
		}
	}

	/// <summary>
	/// Sets the "+" amount text for the coin type and places it at the pickup's local x. It then
	/// scales the text to 1.5, back to 0.5, and hides it through the chained callbacks.
	/// </summary>
	void showAmountAnimation()
	{
		if(txtRewardAnimation == null)
		{
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh>();
		}
		if(coinsType == 1)
		{
			txtRewardAnimation.text = "500+";
		}
		else if(coinsType == 2)
		{
			txtRewardAnimation.text = "2000+";
		}
		else if(coinsType == 3)
		{
			txtRewardAnimation.text = "5000+";
		}
		textRewardAnimation.transform.localPosition = new Vector3(reward.transform.localPosition.x, -2.07f, textRewardAnimation.transform.localPosition.z);
		textRewardAnimation.SetActive(true);
		iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "endRewardAmountAnimation", "oncompletetarget", gameObject));
	}

	private void endRewardAmountAnimation()
	{
		iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "deactivateText", "oncompletetarget", gameObject));
	}

	void deactivateText()
	{
		textRewardAnimation.SetActive(false);
	}

	/// <summary>
	/// Helmet damage sprite prefix set in DisplayStart.
	/// </summary>
	private string helmetName;
	/// <summary>
	/// Loads the damage sprite by how many hits are missing from base health: base 4 and health 1
	/// give "damagecharacter-&lt;character&gt;-3". A negative gap, from health above base, uses
	/// index 0. A sprite that fails to load leaves the current one in place.
	/// </summary>
	private void changeDamageCharacter(int characterHealth)
	{
		Sprite characterSprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-" + (GamePlayController.instance.currenrCharacterHealth - characterHealth));	

		if((GamePlayController.instance.currenrCharacterHealth - characterHealth) < 0)
			characterSprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + GamePlayController.instance.currentcharacter + "-0");

		if(characterSprite != null)
		{
			spriteRendererCharacter.sprite = characterSprite;
		}
		characterSprite = null;
	}

	/// <summary>
	/// Renderer of the character spawned in OnEnable; its sprite shows the current damage.
	/// </summary>
	[HideInInspector]
	public SpriteRenderer spriteRendererCharacter;
	
	SpriteRenderer spriteRendererCountDown, spriteRendererReward;
	Ray ray;
	RaycastHit hit;


    /// <summary>
    /// Public way to turn touch handling back on.
    /// </summary>
    public void resumeGamePlay()
    {
        allowTouch = true;
    }

    /// <summary>
    /// When the app goes to the background during active, unpaused play with no Pause or
    /// gameOver_Ios window open, opens the pause window by the same steps as the pause button.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (allowTouch && GameController.instance.isGamePaused == false)
            {
                if (GameObject.Find("Pause") == null && GameObject.Find("gameOver_Ios") == null)
                {
                    if (allowTouch)
                    {
                        allowTouch = false;
                        GameController.instance.isTouchAvailable = true;
                        StartCoroutine("enableClick");
                        GameController.instance.DisableTouchForDelay(1.5f,true);
                        Invoke("showPauseDialog", 0.5f);
                    }
                }
            }
        }
    }
}
