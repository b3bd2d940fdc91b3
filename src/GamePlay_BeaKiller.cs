/*
 * Runs one game mode in which the player drags a character sideways while one of three blades
 * falls and returns, and the mode's score, coins and high score are kept up to date. The first
 * touch on the character starts a 3-2-1-Go countdown. Each step's iTween completion callback
 * (endCountDown, then nextAnimation) calls startCountDown again. After Go, startBladeFall begins a
 * loop: bladeFallAnimation moves a random blade down, and bladeReverseAnimation lifts it back. If
 * reduceCharacterHealth was not called during that fall, the run ends. Otherwise the next fall is
 * scheduled, directly or after a "get ready" slide. Many bool fields shared across these callbacks
 * gate touch, dragging and hits.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class GamePlay_BeaKiller : MonoBehaviour
{
	/// <summary>
	/// True while the next touch on the character should start the countdown; cleared on that touch
	/// and set again when a run ends.
	/// </summary>
	private bool checkAnimationStarted = true;
	public static GamePlay_BeaKiller instance;
	private bool onTriggerFlag = true;
	private bool allowTouch = true;
	private bool allowMoveFingoo = false;
	/// <summary>
	/// Cleared by reduceCharacterHealth during a fall; if still true when the blade has returned,
	/// bladeReverseAnimation ends the run.
	/// </summary>
	private bool fingerNotCut = true;
	private bool allowGetReady = true; 
	/// <summary>
	/// Gate so reduceCharacterHealth acts once per fall; bladeFallAnimation sets it back to true.
	/// </summary>
	private bool fingerCutDone = true; 
	private bool allowBladeFall = false;

	public GameObject coinCollect, heartHeal, mountain1, mountain2, mountain3, mountain4, mountain5, mountain6;
	public GameObject highScoreRibbonFall, highScoreRibbonFall2, highScoreRibbonFall3;
	[HideInInspector]
	public bool allowPauseScreen = true;

	private int characterHealth = 2;
	private int helmetHealth;

	[HideInInspector]
	public int score = 0, bestScore = 0, successCount = 0, onceShown = 0;

	private int coinsType = 0;
	private int fingooSound = 1;

	[HideInInspector]
	public int seconds = 1;

	/// <summary>
	/// Horizontal bounds shared by dragging (open interval) and reward placement.
	/// </summary>
	private float minPos = -2.25f;
	private float maxPos = 2.25f;
	/// <summary>
	/// endCountDown uses half of this, 0.25s, for each step's scale-out and fade.
	/// </summary>
	private float countDownTime = 0.5f;
	private float bladeSpeed = 1.0f;
	private float dimensionY = 0.0f;
	private float reducePercent = 0.0f;
	private float playTime = 0.0f;
	/// <summary>
	/// Height a blade returns to after a fall; reset to originalBladePosition on each countdown and
	/// lowered by 0.1 every third success.
	/// </summary>
	private float bladeYPosition;
	public float originalBladePosition;
	public float bladeFallY, bladeStopDown;
	private GameObject blade;
	float GoAnimRandomDelay_Min = 0;
	float GoAnimRandomDelay_Max = 3;
	
	/// <summary>
	/// Score thresholds that select the blade speed band in bladeSpeedFun; rerolled by retryGame.
	/// </summary>
	int tier1End = Random.Range(2, 4);
	int tier2End = Random.Range(6, 9);
	int tier3End = Random.Range(10, 13);
	int tier4End = Random.Range(12, 16);

	public bool isSuperStarMode ;

	public AudioClip audioThree, audioTwo, audioOne, audioGo, audioGetReady, audioBladeReverse, audioBladeFall, audioGetCoins, audioHighScore;

	public GameObject mCharacter, mCharacterBlood, blade1, blade2, blade3, reward, rewardStars, countDown, textRewardAnimation;

	public EasyFontTextMesh txtScore, txtCoins;
	TextMesh txtRewardAnimation;
	
	Ray ray;
	RaycastHit hit;
	SpriteRenderer spriteRendererCountDown, spriteRendererReward;

	[HideInInspector]
	public SpriteRenderer spriteRendererCharacter;

	public Sprite[] sprites321Go;
	public Sprite SpriteCountGetReady;
	public SpriteRenderer img321Go;
	public Sprite spriteGold, spriteSilver, spriteRuby, spriteHealth;

	string helmetName;

	GameObject game, baseObject, helmetLeftHalf, helmetRightHalf;

	/// <summary>
	/// Countdown step 0-3, used as the index into sprites321Go; startCountDown increments it and
	/// startBladeFall resets it to 0.
	/// </summary>
	int countCountDown = 0;
	bool highScoreRibbonFallFlag = true;

	private void Awake()
	{
		// The game mode is set before the singleton check, so even a duplicate that destroys
		// itself sets it.
		GamePlayController.CurrentGameMode = GamePlayController.GameMode.BE_A_KILLER_MODE;
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			// A second instance removes its whole GameObject, leaving the first as instance.
			Destroy(gameObject);
		}
	}
	
	void Start()
	{
		highScoreRibbonFallFlag = true;

		// Ribbons stay hidden until scoreUpdate shows them on a new best score.
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);

		// Speed band strings start at the first band's bounds; bladeSpeedFun overwrites them per
		// fall.
		Constants.BAKBSpeedMin = "0.45";
		Constants.BAKBSpeedMax = "0.6";

		if(GameController.instance.isMusicEnabled)
		{
			// Music plays from this object's own AudioSource, separate from the controller's
			// one-shot effects.
			transform.audio.Play ();
		}
		StartCoroutine(Animation());
	}

	/// <summary>
	/// Starts an endless ping-pong bob of ±0.07 local units over 2.5s on each of the six mountains,
	/// 0.5s apart and alternating up and down, so they drift out of phase.
	/// </summary>
	IEnumerator Animation()
	{
		iTween.MoveBy(mountain1, iTween.Hash("islocal", true, "y", 0.07f, "time",2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain2, iTween.Hash("islocal", true, "y", -0.07f, "time",2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain3, iTween.Hash("islocal", true, "y", 0.07f, "time",2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain4, iTween.Hash("islocal", true, "y", -0.07f, "time",2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain5, iTween.Hash("islocal", true, "y", 0.07f, "time",2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain6, iTween.Hash("islocal", true, "y", -0.07f, "time",2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
	}

	/// <summary>
	/// Resets a finished run to its pre-countdown state: speeds, tiers, score, reward, damage
	/// sprite, blade heights and character x. countCountDown and checkAnimationStarted are left as
	/// bladeReverseAnimation and startBladeFall left them.
	/// </summary>
	public void retryGame()
	{
		if(GameController.RemoveAds == 0)
			GameController.instance.BannerAdShow(0.01f);

		Constants.BAKBSpeedMin = "0.45";
		Constants.BAKBSpeedMax = "0.6";
		highScoreRibbonFallFlag = true;

		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);

		tier1End = UnityEngine.Random.Range(2, 4);
		tier2End = UnityEngine.Random.Range(6, 9);
		tier3End = UnityEngine.Random.Range(10, 13);
		tier4End = UnityEngine.Random.Range(12, 16);

		allowTouch = true;
		score = 0;
		txtScore.text = score.ToString();
		successCount = 0;

		reward.SetActive(false);
		iTween.Stop(reward);

		allowMoveFingoo = false;
		// Damage level 0 matches the "-0" sprite loaded next; changeDamageCharacter counts up from
		// here.
		characterHealth = 0;

		spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + character + "-0");

		blade1.transform.position = new Vector3(blade1.transform.position.x, originalBladePosition, blade1.transform.position.z);
		blade2.transform.position = new Vector3(blade2.transform.position.x, originalBladePosition, blade2.transform.position.z);
		blade3.transform.position = new Vector3(blade3.transform.position.x, originalBladePosition, blade3.transform.position.z);
		
		mCharacter.transform.localPosition = new Vector3(0, mCharacter.transform.localPosition.y, mCharacter.transform.localPosition.z);
	}
		
	/// <summary>
	/// Subscribes input and trigger handlers that OnDisable removes. The character, intro coroutine
	/// and help window are created only when game is still null, so re-enabling does not duplicate
	/// them.
	/// </summary>
	void OnEnable()
	{
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		Gesture.onTouchUpE += touchUp;
		Gesture.onMouse1UpE += touchUp;
		Gesture.onDraggingE += onDraggingE;
		s_fingerPutArea.OnTriggerEnterE += onTriggerEvent;
		GameController.instance.isGamePlay = true;

		if(game == null)
		{
			// The spawned character is renamed "00_character", the name that touch and release
			// handlers match by substring.
			game = (GameObject)Instantiate (Resources.Load("Prefabs/Characters/00_character_0"));
			game.transform.parent = mCharacter.transform;
			game.transform.name = "00_character";
			game.transform.localPosition = new Vector3(0, 0.1f, 0);
			spriteRendererCharacter = game.transform.GetComponent<SpriteRenderer>();
			spriteRendererCharacter.sprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + character + "-0");

			if(GameController.RemoveAds == 0)
			{
				GameController.instance.BannerAdShow(0.0f);
			}
			StartCoroutine("DisplayStart");
			// Help window appears 0.3s after enable, before DisplayStart's 0.5s wait ends.
			Invoke("instructionShow", 0.3f);
		}
	}

	void instructionShow()
	{
		GameObject help = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Help_BeaKiller");
		GameController.instance.PushWindow(help);
	}
	
	/// <summary>
	/// Delayed setup of renderers, labels and hidden overlays; runs 0.5s after enable, or 0.7s if
	/// the controller was still missing.
	/// </summary>
	IEnumerator DisplayStart()
	{
		if(GameController.instance == null)
		{
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(0.5f);

		bestScore = PlayerPrefs.GetInt("BeaKillerBestScore", 0);
		// Replaces the PlayerPrefs value just read with the value from data slot 7; int.Parse
		// throws on non-numeric text and the coroutine then stops here.
		bestScore = int.Parse(GameDataManager.instance.getlevelDataField(7, "bestScore"));

		spriteRendererReward = reward.GetComponent<SpriteRenderer>();
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();

		txtCoins.text = GameController.Coins.ToString();

		countDown.SetActive(false);

		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();

		rewardStars.SetActive(false);

		reward.SetActive(false);

		textRewardAnimation.SetActive(false);

		if(txtRewardAnimation == null)
		{
			txtRewardAnimation = textRewardAnimation.GetComponent<TextMesh>();
		}
		// Damage level restarts at 0 so the first hit loads the "-0" sprite.
		characterHealth = 0;
		mCharacterBlood.SetActive(false);
	}

	void OnDisable()
	{
		GameController.instance.BannerAdRemove();

		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
		Gesture.onTouchUpE -= touchUp;
		Gesture.onMouse1UpE -= touchUp;
		Gesture.onDraggingE -= onDraggingE;
		s_fingerPutArea.OnTriggerEnterE -= onTriggerEvent;
		GameController.instance.isGamePlay = false;
	}

	/// <summary>
	/// Only logs blade contacts; hits are counted through reduceCharacterHealth, not here.
	/// </summary>
	void onTriggerEvent(Collider2D collider)
	{
		if(collider.transform.name.Contains("img-Blade") && onTriggerFlag)
		{
			print("Trigger Detecteddddd : " + collider.transform.name);
		}
	}

	/// <summary>
	/// Moves the character to the finger's world x while a drag that began on the character is
	/// active. A position outside (-2.25, 2.25) is ignored, so the character stays at its last
	/// valid x rather than being clamped.
	/// </summary>
	void onDraggingE(DragInfo dragInfo)
	{
		if(allowMoveFingoo && allowTouch && !GameController.instance.isGamePaused)
		{
			Vector3 wp = Camera.main.ScreenToWorldPoint(dragInfo.pos);
			if (wp.x > minPos  && wp.x < maxPos) 
            { 
				mCharacter.transform.position = new Vector3(wp.x, mCharacter.transform.position.y, mCharacter.transform.position.z);
			}
		}
	}

	/// <summary>
	/// Raycasts 10 units from the UI camera. A hit on the character starts the countdown once per
	/// run and enables dragging; a hit on the pause button blocks touch, restores it after 0.5s and
	/// opens the pause window after 0.5s.
	/// </summary>
	void onTouchDownE(Vector2 pos)
	{
		Ray r = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 10);
		if (hit.collider != null)
		{
			if(hit.transform.name.Contains("00_character") && allowTouch && !GameController.instance.isGamePaused)
			{
				if(checkAnimationStarted)
				{
					checkAnimationStarted = false;
					// playTime is stored here but not read elsewhere in this class.
					playTime = Random.Range(0.0f, 1.8f);
					startCountDown();
				}
				allowMoveFingoo = true;
			}
			else if(hit.collider.name == "btn_pause" && allowTouch && !GameController.instance.isGamePaused)
			{
				allowTouch = false;
				GameController.instance.isTouchAvailable = true;
				StartCoroutine("enableClick");
				GameController.instance.DisableTouchForDelay(1.5f, true);
				GameController.instance.AddButtonTouchEffect(hit.transform);

				Invoke("showPauseDialog", 0.5f);
			}
		}
	}

	void showPauseDialog()
	{
		GameObject pause = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Pause");
		GameController.instance.PushWindow(pause);
	}
	
	IEnumerator enableClick()
	{
		yield return new WaitForSeconds(0.5f);
		allowTouch = true;
	}
	
	/// <summary>
	/// Dragging stops only if the finger is lifted over the character; released elsewhere,
	/// allowMoveFingoo stays true.
	/// </summary>
	void touchUp(Vector2 pos)
	{
		Ray r = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 10);
		if(hit.collider != null && hit.transform.name.Contains("00_character"))
		{
			allowMoveFingoo = false;
		}
	}

	/// <summary>
	/// Shows countdown step countCountDown and ends by incrementing it. Steps 0-2 finish through
	/// endCountDown and nextAnimation, which call this method again, so it runs four times per
	/// countdown. Step 3 hides the sprite and hands off to goAnimation.
	/// </summary>
	void startCountDown()
	{
		bladeYPosition = originalBladePosition;
		countDown.transform.position = new Vector3(0, 0, countDown.transform.position.z);
		// For Go the sprite stays hidden here; goAnimation shows it after its random delay.
		if(countCountDown != 3)
		{
			countDown.transform.renderer.material.color = new Color(1, 1, 1, 1);
			countDown.SetActive(true);
		}
		// Three
		if(countCountDown == 0)
		{
			seconds = 1;
			// Timer counts seconds for this run from 1; bladeReverseAnimation stops it when the
			// run ends.
			StartCoroutine("Timer");
			if(GameController.instance.isSoundEnabled)
			{
				GameController.instance.audio.PlayOneShot(audioThree);
			}
			countDown.transform.localPosition = new Vector3(0, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3(1, 1, countDown.transform.localScale.z);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			// Shrinks to half size over 0.3s, then the delayed tween grows it to double while
			// fading out.
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f, "easeType", iTween.EaseType.linear));
			iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.3f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 0.3f));
		}
		// Two
		else if(countCountDown == 1)
		{
			if(GameController.instance.isSoundEnabled)
			{
				GameController.instance.audio.PlayOneShot(audioTwo);
			}
			countDown.transform.localPosition = new Vector3(0, 0.57f, countDown.transform.localPosition.z);
			// Starts transparent so the fade-in over 0.2s brings the number up from nothing.
			countDown.transform.renderer.material.color = new Color(1, 1, 1, 0);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.2f));
            iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f, "delay", 0.2f, "easeType", iTween.EaseType.linear));
            iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
            iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 0.5f));
		}
		// One
		else if(countCountDown == 2)
		{
			if(GameController.instance.isSoundEnabled)
			{
				GameController.instance.audio.PlayOneShot(audioOne);
			}
			countDown.transform.localPosition = new Vector3(0, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.renderer.material.color = new Color(1, 1, 1, 0);
			// Scale 0 lets the 0.2s tween grow "One" from a point to full size.
			countDown.transform.localScale = new Vector3(0, 0, countDown.transform.localScale.z);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easeType", iTween.EaseType.linear));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.2f));
			iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f, "time", 0.3f, "delay", 0.3f, "easeType", iTween.EaseType.linear, "onComplete", "endCountDown", "oncompletetarget", gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 0.3f));
		}
		// Go
		else if(countCountDown == 3)
		{
			countDown.SetActive(false);
			spriteRendererCountDown.sprite = sprites321Go[countCountDown];
			StartCoroutine("goAnimation");
		}
		countCountDown++;
	}
    /// <summary>
    /// Waits a random 0-3s before Go so the blade's start can't be timed. It shows Go scaling in
    /// from double size, and its last tween's completion starts the first fall.
    /// </summary>
    IEnumerator goAnimation()
	{
		float randomDelay = Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
		yield return new WaitForSeconds (randomDelay);

		countDown.SetActive(true);

		if(GameController.instance.isSoundEnabled)
		{
			GameController.instance.audio.PlayOneShot(audioGo);
		}
		countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);
		countDown.transform.renderer.material.color = new Color(1, 1, 1, 0);
		countDown.transform.localScale = new Vector3(2, 2, countDown.transform.localScale.z);
		iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f, "easeType", iTween.EaseType.linear));
		iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.1f));
		iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.15f, "delay", 0.1f, "easeType", iTween.EaseType.linear, "onComplete", "startBladeFall", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Alternative countdown driven by an Animator on img321Go instead of iTween.
	/// </summary>
	IEnumerator Start321goAnimation()
	{
		bladeYPosition = originalBladePosition;
		yield return 0;
		
		iTween.Init(img321Go.gameObject);
		img321Go.gameObject.SetActive(true);
		StartCoroutine("Animate321");
	}

	/// <summary>
	/// Plays sprites 0-2, each lasting its current clip length. After the third, it waits a random
	/// 0-3s, shows sprite 3 and starts the fall 0.2s later.
	/// </summary>
	IEnumerator Animate321()
	{
		img321Go.GetComponent<Animator>().SetBool("StopAll", false);
		img321Go.GetComponent<Animator>().ResetTrigger("Stop");
		int count = 0;
		
		while(count < 3)
		{
			img321Go.sprite = sprites321Go[count];
			img321Go.GetComponent<Animator>().SetTrigger("ScaleAnim");
			
			yield return new WaitForSeconds (img321Go.GetComponent<Animator>().GetCurrentAnimationClipState(0).Length);
			
			img321Go.GetComponent<Animator>().SetTrigger("Stop");
			
			if(count == 2)
			{
				float randomDelay = Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
				yield return new WaitForSeconds (randomDelay);

				img321Go.sprite = sprites321Go[count + 1];
				img321Go.GetComponent<Animator>().SetTrigger("CallGoAnim");
				yield return new WaitForSeconds (0.2f);

				StartCoroutine("startBladeFall");
			}
			count++;
		}
	}

	/// <summary>
	/// Hides the Go sprite and starts the first fall. Resetting countCountDown lets the next run's
	/// countdown start from "Three".
	/// </summary>
	void startBladeFall()
	{
		countDown.SetActive(false);

		bladeFallAnimation();
		allowBladeFall = true;

		countCountDown = 0;
	}

	/// <summary>
	/// Starts one fall. It re-arms the hit flags, picks the speed for the current successCount,
	/// picks a random blade and moves it down to bladeFallY. When the move completes it calls
	/// bladeReverseAnimation.
	/// </summary>
	void bladeFallAnimation()
	{
		fingerCutDone = true;
		fingerNotCut = true;
		if(GameController.instance.isSoundEnabled)
		{
			GameController.instance.audio.PlayOneShot(audioBladeFall);
		}

		bladeSpeedFun();

		// Random.Range with ints excludes the upper bound, so randomBlade is 1, 2 or 3.
		int randomBlade = Random.Range(1, 4);
		switch(randomBlade)
		{
		case 1:
			blade = blade1;
			break;
		case 2:
			blade  = blade2;
			break;
		case 3:
			blade  = blade3;
			break;
		}

		// bladeSpeed is the duration of the fall, so smaller values mean a faster blade.
		iTween.MoveTo(blade, iTween.Hash("y", bladeFallY, "time", bladeSpeed, "easeType", iTween.EaseType.linear, "onComplete", "bladeReverseAnimation", "oncompletetarget", gameObject));

		// Counted when the fall starts, so the checks in bladeReverseAnimation see this fall
		// already included.
		successCount++;

		// A reward appears on every second fall (2, 4, 6...); on odd falls any leftover reward is
		// hidden.
		if(successCount % 2 == 0)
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
	/// Second half of each count step: stretches and fades the sprite over 0.25s, then moves on to
	/// nextAnimation.
	/// </summary>
	void endCountDown()
	{
		iTween.ScaleTo(countDown, iTween.Hash("x", 3.36f, "y", 3.06f, "time", countDownTime / 2, "easeType", iTween.EaseType.linear, "onComplete", "nextAnimation", "oncompletetarget", gameObject));
		iTween.FadeTo(countDown, 0, countDownTime / 2);
	}

	IEnumerator nextAnimation()
	{
		// countCountDown was already incremented, so 3 here means "One" has just finished and Go
		// follows after only 0.01s; between numbers the gap is 0.2s.
		if(countCountDown == 3)
		{
			yield return new WaitForSeconds(0.01f);
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
		}
		startCountDown();
	}

	int character = 0;
	/// <summary>
	/// Registers a hit for the current fall. The fingerCutDone gate makes repeat calls in the same
	/// fall do nothing. It clears fingerNotCut so the run continues, and shows blood and the next
	/// damage sprite.
	/// </summary>
	public void reduceCharacterHealth(bool allowSound)
	{
		if(fingerCutDone)
		{
			GamePlayController.instance.vibrate();
			fingerCutDone = false;
			fingerNotCut = false;

			StartCoroutine("characterBloodAnimation");

			changeDamageCharacter();
		}
	}

	/// <summary>
	/// After 0.8s, removes the base collider's physics material and pushes the two helmet halves
	/// apart with equal and opposite forces. After 0.5s more it hides the halves, destroys "Base"
	/// and hides the character's second child and the helmet bar.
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
		Destroy(GameObject.Find("Base"));
		
		mCharacter.transform.GetChild(1).gameObject.SetActive(false);
		
		transform.FindChild("HelmetProgressBar").gameObject.SetActive(false);
	}

	/// <summary>
	/// Places blood at the character's x and fades it over 0.5s. It resets alpha to 1 after hiding,
	/// so the next hit starts opaque.
	/// </summary>
	IEnumerator characterBloodAnimation()
	{
		mCharacterBlood.transform.localPosition = new Vector3(mCharacter.transform.localPosition.x, mCharacterBlood.transform.localPosition.y, mCharacterBlood.transform.localPosition.z);
		mCharacterBlood.SetActive(true);

		iTween.FadeTo(mCharacterBlood, 0, 0.5f);
		yield return new WaitForSeconds(0.6f);
		mCharacterBlood.SetActive(false);
		mCharacterBlood.transform.renderer.material.color = new Color(1, 1, 1, 1);
	}

	/// <summary>
	/// Blocks touch and opens the game-over window one frame later.
	/// </summary>
	IEnumerator bloodAnimation()
	{
		yield return new WaitForSeconds(0.000001f);

		allowTouch = false;

		gameOverAnimation();
	}

	void gameOverAnimation()
	{
		GameController.instance.BannerAdRemove();
		// A game-over window is spawned only if none named "gameOver_Ios" is found.
		if(GameObject.Find("gameOver_Ios") == null)
		{
			GameObject gameOver = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/gameOver_Ios");
			GameController.instance.PushWindow(gameOver);
		}
	}

	/// <summary>
	/// Lifts the blade back to bladeYPosition in 0.5s, then after 0.6s decides the round. With no
	/// hit this fall, the run ends and its flags are reset so the next touch on the character
	/// starts a new countdown.
	/// </summary>
	IEnumerator bladeReverseAnimation()
	{   
		if(GameController.instance.isSoundEnabled)
		{
			GameController.instance.audio.PlayOneShot(audioBladeReverse);
		}
		iTween.MoveTo(blade, iTween.Hash("y", bladeYPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
		
		yield return new WaitForSeconds(0.6f);
		//Deduct 1 Life
		if(fingerNotCut)
		{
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
		// No reduction in Life
		else
		{
			// With a hit, every third fall (3, 6, 9...) lowers the rest height by 0.1 while it is
			// at least bladeStopDown and goes through the get-ready slide. Example: rest 3.0 and
			// stop 2.8 give 2.9, then 2.8, then 2.7, after which it stays. Other falls follow
			// after survival_dealy.
			if((successCount % 3) == 0 && successCount != 0)
			{
				if(bladeYPosition >= bladeStopDown)
				{
					bladeYPosition -= 0.1f;
				}
				getReadyAnimation();
			}
			else
			{
				allowGetReady = true;
				StartCoroutine("beforeBladefall");
			}

			StartCoroutine("scoreUpdate");

			// Cycles 1, 2, 3, 1...; not read elsewhere in this class.
			fingooSound ++;
			if(fingooSound > 3)
			{
				fingooSound = 1;
			}
		}
	}

	/// <summary>
	/// Chooses the fall time from a band picked by successCount against the R_No thresholds.
	/// Integer ranges exclude the top, so tier1End is 2-3, tier2End 6-8, tier3End 10-12 and tier4End 12-15.
	/// Example: tier1End=3, tier2End=7, successCount=5 gives the second band, 0.35-0.5s. tier3End and tier4End
	/// can overlap. If tier4End &lt;= tier3End, the fourth band is skipped.
	/// </summary>
	void bladeSpeedFun()
	{
		if(successCount < tier1End)
		{
			if(isSuperStarMode)
			{
				bladeSpeed = Random.Range(0.6f, 0.8f);
			}
			else
			{
				Constants.BAKBSpeedMin = "0.45";
				Constants.BAKBSpeedMax = "0.55";
			}
		}
		else if(successCount < tier2End)
		{
			if(isSuperStarMode)
			{
				bladeSpeed = Random.Range(0.4f, 0.6f);
			}
			else
			{
				Constants.BAKBSpeedMin = "0.35";
				Constants.BAKBSpeedMax = "0.5";
			}
		}
		else if(successCount < tier3End)
		{
			if(isSuperStarMode)
			{
				bladeSpeed = Random.Range(0.2f, 0.4f);
			}
			else
			{
				Constants.BAKBSpeedMin = "0.30";
				Constants.BAKBSpeedMax = "0.45";
			}
		}
		else if(successCount < tier4End)
		{
			if(isSuperStarMode)
			{
				bladeSpeed = Random.Range(0.2f, 0.4f);
			}
			else
			{
				Constants.BAKBSpeedMin = "0.30";
				Constants.BAKBSpeedMax = "0.50";
			}
		}
		else
		{
			if(isSuperStarMode)
			{
				bladeSpeed = Random.Range(0.15f, 0.18f);
			}
			else
			{
				Constants.BAKBSpeedMin = "0.25";
				Constants.BAKBSpeedMax = "0.4";
			}
		}
		// Outside super star mode bladeSpeed is set last, from the Constants strings.
		if(!isSuperStarMode)
		{
			bladeSpeed = Random.Range(float.Parse(Constants.BAKBSpeedMin, CultureInfo.InvariantCulture), float.Parse(Constants.BAKBSpeedMax, CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// Places a random coin type on a visible spot for one second; giveReward later pays out by
	/// this coinsType.
	/// </summary>
	void generateReward()
	{
		coinsType = UnityEngine.Random.Range(1, 4);	// Coins of (1 - red, 2 - silver, 3 - gold)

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
		
		float posX = 0.0f;
		
		 posX = Random.Range(minPos, maxPos);
		
		// Keeps the coin at least 1.0 from the character. Example: character at 1.0 and a roll of
		// 1.4 give a gap of 0.4. Then 1.0 + 1.5 = 2.5 exceeds maxPos, so it goes to -0.5 instead.
		if(Mathf.Abs(mCharacter.transform.position.x - posX) < 1.0f)
		{
			posX = mCharacter.transform.position.x + 1.5f;
			if(maxPos < posX)
			{
				posX = mCharacter.transform.position.x - 1.5f;
			}
		}
		
		reward.transform.position = new Vector3(posX, reward.gameObject.transform.position.y, reward.gameObject.transform.position.z);
		
		reward.SetActive(true);
		
		iTween.Stop(reward);
		
		iTween.RotateTo(reward, iTween.Hash("z", 30, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		
		// The reward disappears after 1s whether or not it was collected.
		StartCoroutine("rewardEnd");
	}

	IEnumerator rewardEnd()
	{
		yield return new WaitForSeconds(1.0f);
		reward.SetActive(false);
		iTween.Stop(reward);
	}

	/// <summary>
	/// Adds this fall's score and counts the label up in 0.1s ticks by steps growing by
	/// totalScore/30. Example: from 0 to 90 the label shows 0, 3, 9, 18, 30, 45, 63, 84, then 90. A
	/// new best is saved to both PlayerPrefs and data slot 7.
	/// </summary>
	IEnumerator scoreUpdate()
	{
		int totalScore = score + GamePlayController.instance.calculateScore(bladeSpeed);
		int incrementalValue = totalScore / 30;

		if(PlayerPrefs.GetInt("BeaKillerBestScore", 0) < totalScore)
		{
			// Ribbons show at most once per run, and only when an earlier best is non-zero; with
			// no earlier best, the flag is just cleared.
			if(highScoreRibbonFallFlag && bestScore != 0)
			{
				if(GameController.instance.isSoundEnabled)
				{
					GameController.instance.audio.PlayOneShot(audioHighScore);
				}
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
			PlayerPrefs.SetInt("BeaKillerBestScore", bestScore);
			GameDataManager.instance.setlevelDataField("bestScore", 7, bestScore);
		}

		int step = 0;
		while(score < totalScore)
		{
			score = score + step;
			txtScore.text = score.ToString();
			yield return new WaitForSeconds(0.1f);
			step = step + incrementalValue;
		}
		score = totalScore;
		txtScore.text = score.ToString();
	}

	/// <summary>
	/// Pause between rounds, taken from the shared controller, before the next fall.
	/// </summary>
	IEnumerator beforeBladefall()
	{
		yield return new WaitForSeconds (GamePlayController.instance.survival_dealy);
		bladeFallAnimation ();
	}

	/// <summary>
	/// Slides the "get ready" sprite in from x=7 over 0.25s; getReadyEndAnimation then slides it
	/// out to the left and starts the next fall.
	/// </summary>
	void getReadyAnimation()
	{
		spriteRendererCountDown.sprite = SpriteCountGetReady;
		
		countDown.SetActive(true);
		countDown.transform.localPosition = new Vector3(7, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		countDown.transform.localScale = new Vector3(1, 1, countDown.transform.localScale.z);
		iTween.MoveBy(countDown, iTween.Hash("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "getReadyEndAnimation", "oncompletetarget", gameObject));
	}

	void getReadyEndAnimation()
	{
		if(GameController.instance.isSoundEnabled)
		{
			GameController.instance.audio.PlayOneShot(audioGetReady);
		}
		iTween.MoveBy(countDown, iTween.Hash("x", -7f, "time", 0.25f, "easeType", iTween.EaseType.linear, "delay", 0.25f, "onComplete", "bladeFallAnimation", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Counts whole seconds into the public seconds field until stopped.
	/// </summary>
	IEnumerator Timer()
	{
		while(true)
		{
			yield return new WaitForSeconds(1.0f);
			seconds++;
		}
	}

	public void giveReward()
	{
		StartCoroutine("rewardGiven");
	}

	/// <summary>
	/// Pays out the last generated coin: 500, 2000 or 5000 by coinsType. It updates the label and
	/// the stored currency, plays the collect effect at the reward's spot and then shows the amount
	/// text.
	/// </summary>
	IEnumerator rewardGiven()
	{
		int animationCoins = 0;
		
		if(GameController.instance.isSoundEnabled)
		{
			GameController.instance.audio.PlayOneShot(audioGetCoins);
		}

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
		reward.SetActive(false);
		
		GameController.Coins = GameController.Coins + (animationCoins);
		
		txtCoins.text = GameController.Coins.ToString();
		
		GameController.instance.UpdateGameCurrencyFromConstans(0);
		
		heartHeal.SetActive(false);
		coinCollect.SetActive(false);
		
		// generateReward only produces types 1-3, so the coin branch runs for those.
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
	/// Shows the paid amount above the reward's x, grows it to 1.5 over 0.25s, then
	/// endRewardAmountAnimation shrinks it and deactivateText hides it.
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

	void endRewardAmountAnimation()
	{
		iTween.ScaleTo(textRewardAnimation, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete", "deactivateText", "oncompletetarget", gameObject));
	}

	void deactivateText()
	{
		textRewardAnimation.SetActive(false);
	}

	/// <summary>
	/// Loads the sprite for the current level before incrementing, capped at 3. Example: level 0
	/// loads "-0" and becomes 1; from 3 it keeps loading "-3". A missing sprite keeps the current
	/// one.
	/// </summary>
	void changeDamageCharacter()
	{
		Sprite characterSprite = Resources.Load<Sprite>("CharactersSprite/damagecharacter-" + character + "-" + characterHealth);

		if(characterHealth < 3)
		{
			characterHealth++;
		}

		if(characterSprite != null)
		{
			spriteRendererCharacter.sprite = characterSprite;
		}
		characterSprite = null;
	}

	public void resumeGamePlay()
	{
		allowTouch = true;
	}

	/// <summary>
	/// When the app is suspended mid-play with no pause or game-over window open, it takes the same
	/// path as the pause button so the game resumes paused.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(pause && allowTouch && !GameController.instance.isGamePaused && GameObject.Find("Pause") == null && GameObject.Find("gameOver_Ios") == null && allowTouch)
		{
			allowTouch = false;
			GameController.instance.isTouchAvailable = true;
			StartCoroutine("enableClick");
			GameController.instance.DisableTouchForDelay(1.5f, true);

			Invoke("showPauseDialog", 0.5f);
		}
	}
}
