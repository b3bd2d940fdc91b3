/*
 * Runs one round-based mode in which the player holds a finger on a touch area through a 3-2-1
 * countdown, then must lift it after Go and before a falling blade lands. A press on the area
 * calls StartGamePlay, which drives startCountDown through iTween callbacks and nextAnimation
 * until goAnimation picks the blade timing with getBladeSpeed and invokes bladeFallAnimation. When
 * the fall ends, bladeBounceAnimation reads fingerDown: a held finger ends the run through
 * showBlood and gameOver, a lifted one scores through scoreUpdate and returns the blade through
 * bladeBounceComplete, bladeReverseAnimation and bladeStop, which raises successCount and rearms
 * touch with getReadyAnimation. Touch callbacks, coroutines and iTween callbacks share the
 * allowTouch, touchStarted and fingerDown flags, and gameOver and retryGame reset them for the
 * next attempt.
 */
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using System;

public class GamePlay_Guillition : MonoBehaviour
{
	//Timer 321GoAnimation
	public static GamePlay_Guillition instance;
	/// <summary>
	/// Indexed by the countdown counter, entries 0 to 3 are shown in turn, so the array needs at
	/// least four sprites; Animate321 also reads index count+1, up to 3.
	/// </summary>
	public Sprite[] sprites321Go;
	/// <summary>
	/// Shown by getReadyAnimation before each new attempt after a dodge, and on the third and later
	/// retries.
	/// </summary>
	public Sprite SpriteCountGetReady;
	/// <summary>
	/// Its Animator takes the StopAll, ScaleAnim, Stop and CallGoAnim parameters set by gameOver
	/// and Animate321.
	/// </summary>
	public SpriteRenderer img321Go;
	/// <summary>
	/// Six background pieces that Animation sets bobbing for as long as the object lives.
	/// </summary>
	public GameObject mountain1;
	public GameObject mountain2;
	public GameObject mountain3;
	public GameObject mountain4;
	public GameObject mountain5;
	public GameObject mountain6;

	/// <summary>
	/// BladeLight sweeps across the blade and BladeShine flashes after it, both driven by
	/// bladeLightAnim and only while the player is idle.
	/// </summary>
	public GameObject BladeLight;
	public GameObject BladeShine;

	/// <summary>
	/// Three ribbons dropped together the first time a run beats an existing best score; Start and
	/// retryGame hide them again.
	/// </summary>
	public GameObject highScoreRibbonFall;
	public GameObject highScoreRibbonFall2;
	public GameObject highScoreRibbonFall3;
	/// <summary>
	/// One sprite object reused for the 3, 2, 1 and Go numbers and for the get-ready banner; its
	/// SpriteRenderer is cached in spriteRendererCountDown by StartGamePlay.
	/// </summary>
	public GameObject countDown;
	/// <summary>
	/// Dropped by bladeFallAnimation and returned to bladeYPosition after a dodge; its own audio
	/// source plays the fall sound.
	/// </summary>
	public GameObject imgBlade;
	/// <summary>
	/// Visible from the press until the blade lands or the finger leaves the area.
	/// </summary>
	public GameObject redCircle;
	/// <summary>
	/// While active it marks a failed landing: gameOver then skips the play-again sound and
	/// showPauseDialog opens nothing.
	/// </summary>
	public GameObject blood;
	/// <summary>
	/// Raised by 2.33 on a dodge and put back at y -2.33 by disableDust, so each rise starts from
	/// the same height.
	/// </summary>
	public GameObject dust;
	public GameObject Test_ThumbnailPool;
	public bool isSuperStarMode;
	/// <summary>
	/// Set when the finger leaves the area before Go; cleared by retryGame.
	/// </summary>
	public bool missingChanse;
	public EasyFontTextMesh txtScore;
	public EasyFontTextMesh txtBestScore;
	/// <summary>
	/// Start sets Score and BestScore, while the round logic reads and writes the lowercase score
	/// and bestScore below.
	/// </summary>
	public int Score;
	public int BestScore;
	[HideInInspector]
	public int HelpCount = 1;
	[HideInInspector]
	public int score;
	[HideInInspector]
	public int bestScore;
	[HideInInspector]
	public int successCount;

	/// <summary>
	/// Lets the ribbons drop at most once per run.
	/// </summary>
	private bool highScoreRibbonFallFlag = true;
	/// <summary>
	/// Touch id recorded on the press; a release only counts when it comes from the same finger.
	/// </summary>
	public int fingerId = -1;
	public float Speed321GoAnimation = 1.0f;
	/// <summary>
	/// Bounds in seconds for the random wait between the 1 and the Go.
	/// </summary>
	private float GoAnimRandomDelay_Min = 0.0f;
	private float GoAnimRandomDelay_Max = 3.0f;
	/// <summary>
	/// Duration of the blade's fall in seconds, so smaller values mean a faster blade; set by
	/// getBladeSpeed and also passed to calculateScore.
	/// </summary>
	private float bladeFallSpeed = 1.0f;
	/// <summary>
	/// Seconds between showing Go and starting the fall, which is the player's window to react.
	/// </summary>
	private float delayspeed = 0.15f;
	private float bladeFallSuperSpeed = 1.0f;
	/// <summary>
	/// Blade rest height at the start of a run; bladeYPosition starts here, bladeStop lowers it,
	/// and a failure sets it back to this value.
	/// </summary>
	private float originalBladePosition = 3.2f;
	private float bladeYPosition = 3.2f;
	/// <summary>
	/// True while the finger stays on the area; bladeBounceAnimation reads it when the blade lands
	/// to decide the round.
	/// </summary>
	private bool fingerDown = true;
	/// <summary>
	/// allowTouch gates new presses and the pause button; touchStarted holds from the press until
	/// Go appears, and any release while it holds counts as a miss.
	/// </summary>
	private bool allowTouch, touchStarted;
	/// <summary>
	/// Index of the countdown step that startCountDown shows next; it runs from 0 to 3, and each
	/// call ends by adding one.
	/// </summary>
	private int counter;
	private float countDownTime = 0.4f;
	private SpriteRenderer spriteRendererCountDown;
	/// <summary>
	/// The collider transform the finger pressed; the drag and release handlers compare against it
	/// and clear it when the finger leaves.
	/// </summary>
	private Transform thisUIElement;

	/// <summary>
	/// Timing bounds kept as strings and parsed with the invariant culture on each use; narrowing
	/// writes them back the same way, so the decimal point survives any device locale.
	/// </summary>
	private string BSpeedMin = Constants.BSpeedMin;
	private string BSpeedMax = Constants.BSpeedMax;
	private string GoMin = Constants.GoMin;
	private string GoMax = Constants.GoMax;
	private int narrowEvery = 2;
	private int superSpeedEvery = 4;
	
	public AudioClip audioHighScore;
	public AudioClip audioThree;
	public AudioClip audioTwo;
	public AudioClip audioOne;
	public AudioClip audioGo;
	public AudioClip audioGetReady;
	public AudioClip audioBladeCollide;
	public AudioClip audioPlayAgainSound;
	public AudioClip audioFingerCut_1;
	public AudioClip audioFingerCut_2;

	Texture2D previousThumbnail;
	Texture2D faceCamTexture;
	GameObject unlockBanner;
	/// <summary>
	/// Counts bounce callbacks so that the blade returns after the fourth; reset there and in
	/// retryGame.
	/// </summary>
	int bladeStopCount;

	/// <summary>
	/// Keeps one live instance: a second copy destroys its GameObject before it can replace
	/// instance or change the game mode.
	/// </summary>
	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		GamePlayController.CurrentGameMode = GamePlayController.GameMode.GUILLITION_MODE;	
	}
	
	// Use this for initialization
	void Start()
	{
		// Opens the round: ribbons hidden, timing bounds reset, best score loaded, help opened
		// after 0.35 s and touch unlocked after 0.7 s by enableClick.
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);
				
		BSpeedMin = Constants.BSpeedMin;
		BSpeedMax = Constants.BSpeedMax;
		GoMin = Constants.GoMin;
		GoMax = Constants.GoMax;
		// Integer Random.Range excludes the maximum, so narrowEvery is 2 or 3 and superSpeedEvery is 4 or 5.
		// They are redrawn on every retry.
		narrowEvery = UnityEngine.Random.Range(2,4);
		superSpeedEvery = UnityEngine.Random.Range(4,6);
		
		Score = 0;
		// The key is the mode's enum name, which Awake sets before Start runs.
		BestScore = PlayerPrefs.GetInt(GamePlayController.CurrentGameMode.ToString());
	
		if(GameController.RemoveAds == 0)GameController.instance.BannerAdShow(0.0f);		
		Invoke("instructionShow", 0.35f);

		StartCoroutine("onFaceCame");
		
		// Sound On/Off Handled With Menu
		if (GameController.instance.isMusicEnabled) audio.Play();
		
		fingerId = -1;
		StartCoroutine("enableClick");
		StartCoroutine(Animation());
		StartCoroutine("bladeLightAnim");
	}

	/// <summary>
	/// Loops by restarting itself at the end; gameOver stops it by name and retryGame starts it
	/// again.
	/// </summary>
	IEnumerator bladeLightAnim()
	{
		// Integer Range(1,7) gives whole seconds from 1 to 6.
		float randomDelay = UnityEngine.Random.Range(1,7);
		yield return new WaitForSeconds(randomDelay);			
		// The sweep plays only while a press is allowed and no countdown is running; otherwise the
		// cycle just waits again.
		if(allowTouch && !touchStarted)
		{
		float timeValue = 0.75f;
		BladeShine.SetActive(false);
		BladeLight.transform.localPosition = new Vector3(1.75f, BladeLight.transform.localPosition.y, BladeLight.transform.localPosition.z);		
		iTween.MoveTo(BladeLight, iTween.Hash("islocal",true,"x",-1.75f,"time",timeValue,"easeType",iTween.EaseType.easeInSine));
		// Opacity rises from 0.2 to 0.8 over the same 0.75 s as the move, applied through
		// OnWindowBackOpacityUpdate.
		iTween.ValueTo(BladeLight, iTween.Hash("from", 0.2f, "to", 0.8f, "time", timeValue, "onupdate", "OnWindowBackOpacityUpdate", "onupdatetarget", gameObject));
		
		yield return new WaitForSeconds(timeValue);
		BladeShine.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		BladeShine.SetActive(false);
		}
		
		// Started by name so that StopCoroutine with the same string in gameOver can end the loop.
		StartCoroutine("bladeLightAnim");
	}
	
	void OnWindowBackOpacityUpdate(float opacity)
	{
		BladeLight.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, opacity);
	}

	/// <summary>
	/// Starts endless ping-pong bobbing on the six mountains, 0.5 s apart and in alternating
	/// directions, so they never move in step; the last two ease linearly.
	/// </summary>
	IEnumerator Animation()
	{
		iTween.MoveBy(mountain1, iTween.Hash("islocal", true, "y", 0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain2, iTween.Hash("islocal", true, "y", -0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain3, iTween.Hash("islocal", true, "y", 0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain4, iTween.Hash("islocal", true, "y", -0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain5, iTween.Hash("islocal", true, "y", 0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(mountain6, iTween.Hash("islocal", true, "y", -0.07f, "time", 2.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
	}

	/// <summary>
	/// Each subscription here is removed in OnDisable, so the static Gesture events drop this
	/// object's handlers once it is disabled.
	/// </summary>
	void OnEnable()
	{
		Gesture.onMouse1DownE += OnTouchDownEvent;		
		Gesture.onTouchDownE += OnTouchDownEvent;		
		Gesture.onMouse1UpE += OnTouchUpEvent;		
		Gesture.onTouchUpE += OnTouchUpEvent;		
		Gesture.onDraggingE += OnTouchDraggingEvent;
		bestScore = PlayerPrefs.GetInt("classicBestScore", 0);
		// The level data value replaces the PlayerPrefs value read just before, so the best shown
		// comes from level 1.
		bestScore = int.Parse(GameDataManager.instance.getlevelDataField(1, "bestScore"));
		txtBestScore.text = bestScore.ToString();
		
		GameController.instance.isGamePlay = true;
	}
	
	void OnDisable()
	{
		GameController.instance.BannerAdRemove ();

		Gesture.onMouse1DownE -= OnTouchDownEvent;		
		Gesture.onTouchDownE -= OnTouchDownEvent;		
		Gesture.onMouse1UpE -= OnTouchUpEvent;		
		Gesture.onTouchUpE -= OnTouchUpEvent;		
		Gesture.onDraggingE -= OnTouchDraggingEvent;
		GameController.instance.isGamePlay = false;
	}

	/// <summary>
	/// Only single-finger presses count; the press is raycast into the 2D scene to find which area
	/// was hit.
	/// </summary>
	void OnTouchDownEvent(Vector2 pos)
	{
		if(Input.touchCount == 1)
		{
			fingerId = Input.GetTouch(0).fingerId;
			Ray ray = Camera.main.ScreenPointToRay(pos);            
			RaycastHit2D hitInfo = Physics2D.Raycast(ray.origin, ray.direction, 10);

			if (hitInfo.collider != null) 
			{
				if (hitInfo.transform.name == "img-fingerputarea" && allowTouch && !GameController.instance.isGamePaused)
				{					
					// With multi-touch off, a second finger cannot add touches during the round.
					Input.multiTouchEnabled = false;
					thisUIElement = hitInfo.transform;
					StartGamePlay();						
				}
				else if(hitInfo.collider.name == "btn_pause" && allowTouch && !GameController.instance.isGamePaused)
				{
					// The pause press locks input: allowTouch returns after 0.7 s through
					// enableClick, and the dialog opens after 0.5 s unless blood is active.
					allowTouch = false;                                                
					GameController.instance.isTouchAvailable = true;
                    StartCoroutine("enableClick");
					GameController.instance.DisableTouchForDelay(1.5f, true);
					GameController.instance.AddButtonTouchEffect(hitInfo.transform);
					Invoke("showPauseDialog",0.5f);
				}
			}
		}
	}	
	
	/// <summary>
	/// A release counts only for the finger that pressed, and only once a press has set
	/// thisUIElement.
	/// </summary>
	void OnTouchUpEvent(Vector2 pos)
	{
		if(Input.touchCount == 1)
		{
			if(fingerId == Input.GetTouch(0).fingerId)
			{
				Ray ray = Camera.main.ScreenPointToRay(pos);            
				RaycastHit2D hitInfo = Physics2D.Raycast(ray.origin, ray.direction, 10);

				if (hitInfo.collider != null && thisUIElement != null) 
				{
					// The second area name is accepted only during the countdown, so lifting over
					// it before Go also ends the run.
					if (hitInfo.transform.name == "img-fingerputarea" ||(touchStarted && hitInfo.transform.name == "img-fingerputarea1"))
					{
						thisUIElement = hitInfo.transform;
						// Before Go any release is an early lift and ends the run; after Go it
						// only clears fingerDown, which lets the blade miss.
						if(touchStarted)
						{
							missingChanse = true;
							gameOver();
						}
						redCircle.SetActive(false);													
						fingerDown = false;
					}
				}  
				// Cleared on every matching release, so a later drag event does nothing.
				thisUIElement = null;
			}
		}
	}

	/// <summary>
	/// Sliding off the pressed collider acts like a release: before Go it ends the run, after Go it
	/// counts as lifting the finger.
	/// </summary>
	void OnTouchDraggingEvent(DragInfo dragInfo)
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);            
		RaycastHit2D hitInfo = Physics2D.Raycast(ray.origin, ray.direction, 10);

		if (thisUIElement != null) 
		{
		    if (hitInfo.collider == null || hitInfo.collider.name != thisUIElement.name)
			{
				thisUIElement = null;
				if(touchStarted)
				{
					missingChanse = true;
					gameOver();
				}
				redCircle.SetActive(false);
				fingerDown = false;
			}
		}
	}	
	
	/// <summary>
	/// Returns the run to its first state: scores, counters, blade height and timing bounds reset,
	/// the random intervals redrawn and the light loop restarted.
	/// </summary>
	public void retryGame()
	{		
		// Stopping the blade's tweens first keeps a running bounce or return from moving it after
		// it is placed back at 3.2.
		iTween.Stop(imgBlade);
		missingChanse = false;
		print("call retryGame");
		bladeStopCount = 0;
		successCount = 0;
		score = 0;
		fingerId = -1;
		counter = 0;
		originalBladePosition = 3.2f;
		bladeYPosition = 3.2f;
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);		
		txtBestScore.text = bestScore.ToString();
		txtScore.text = score.ToString();
		imgBlade.transform.localPosition = new Vector3(imgBlade.transform.localPosition.x, bladeYPosition, imgBlade.transform.localPosition.z);
		blood.SetActive(false);
		BSpeedMin = Constants.BSpeedMin;
		BSpeedMax = Constants.BSpeedMax;
		GoMin = Constants.GoMin;
		GoMax = Constants.GoMax;
		narrowEvery = UnityEngine.Random.Range(2,4);
		superSpeedEvery = UnityEngine.Random.Range(4,6);			
		StartCoroutine("onFaceCame");
		StartCoroutine("bladeLightAnim");
		BladeShine.SetActive(false);
		
		// HelpCount starts at 1, so the first two retries make it 2 and 3 and show help with touch
		// unlocked after 0.7 s; from the third retry the get-ready slide runs and unlocks touch
		// itself.
		HelpCount++;
		if(HelpCount < 4)
		{
			StartCoroutine("enableClick");
			Invoke("instructionShow",0.6f);
		}
		else
		{
			allowTouch = false;
			StartCoroutine("getReadyAnimation");
		}
		
		if (GameController.RemoveAds == 0)GameController.instance.BannerAdShow(0.01f);
	}
	
	IEnumerator onFaceCame()
	{
		yield return new WaitForSeconds(1.0f);
	}
	
	/// <summary>
	/// Ends the current attempt from any stage: it may open the game-over window, stops the
	/// countdown, go and bounce coroutines by name along with their tweens, and reopens touch.
	/// </summary>
	void gameOver()
	{
		StopCoroutine("bladeLightAnim");
		BladeShine.SetActive(false);
		// showBlood and the touch handlers can both reach here, so the window opens only if none
		// is already in the scene.
		if(GameObject.Find("gameOver_Ios")==null)
		{
			showgameOverScreen();
		}
		
		img321Go.GetComponent<Animator>().SetBool("StopAll", true);
		img321Go.GetComponent<Animator>().ResetTrigger("ScaleAnim");
		
		// After a blade hit blood is already active, so this sound plays only for early lifts and
		// app pauses.
		if(GameController.instance.isSoundEnabled && !blood.activeInHierarchy) GameController.instance.audio.PlayOneShot(audioPlayAgainSound);		
		
		redCircle.SetActive(false);
		// A failure sets the rest height for later returns back to its starting value.
		bladeYPosition = originalBladePosition;
		iTween.Stop(img321Go.gameObject);
		iTween.Stop(countDown);
		StopCoroutine("goAnimation");
		StopCoroutine("nextAnimation");
		StopCoroutine("bladeBounceAnimation");
		countDown.SetActive(false);		
		StopCoroutine("Start321goAnimation");
		StopCoroutine("Animate321");
		StopCoroutine("bladeBounceAnimation");
		
		GameController.instance.isTouchAvailable = true;
		// With touchStarted cleared, the later branches of startCountDown show nothing.
		touchStarted = false;
	}
	
	void instructionShow()
	{
		GameObject help = GameController.instance.SpawnUIWindowFromResources ("Prefabs/UI/Help_Guillition");
		GameController.instance.PushWindow(help);
	}

	void showgameOverScreen()
	{
		GameController.instance.BannerAdRemove ();
		GameObject gameOver = GameController.instance.SpawnUIWindowFromResources ("Prefabs/UI/gameOver_Ios");
		GameController.instance.PushWindow(gameOver);
	}
	
	/// <summary>
	/// Nothing opens once blood is active, that is, after a failed landing.
	/// </summary>
	void showPauseDialog()
	{
		if(!blood.activeInHierarchy)
		{
			GameObject pause = GameController.instance.SpawnUIWindowFromResources ("Prefabs/UI/Pause");			
			GameController.instance.PushWindow(pause);
		}
	}

	/// <summary>
	/// Entered from a valid press: it locks further presses, marks the countdown as running and the
	/// finger as down, then starts the 3-2-1 sequence.
	/// </summary>
	void StartGamePlay()
	{
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();

		GameController.instance.isTouchAvailable = false;
		redCircle.SetActive(true);
		allowTouch = false;
		touchStarted = true;
		fingerDown = true;
		StartCoroutine("Start321goAnimation");
	}
	
	IEnumerator Start321goAnimation()
	{
		yield return 0;
		iTween.Init(img321Go.gameObject);
		img321Go.gameObject.SetActive(true);
		counter = 0;
		startCountDown();
	}
	
	IEnumerator startTouch()
	{
		yield return new WaitForSeconds(0.75f);
		allowTouch = true;
	}
	
	/// <summary>
	/// Unlocks presses 0.7 s after Start, a pause press or one of the first two retries.
	/// </summary>
	IEnumerator enableClick()
	{
		yield return new WaitForSeconds(0.7f);
		allowTouch = true;
	}
	
	/// <summary>
	/// Shows one countdown step per call. Steps 0 to 2 play the 3, 2 and 1 with their sounds and
	/// end in endCountDown, which calls back here through nextAnimation; step 3 hides the object
	/// and starts goAnimation. Every step but 0 runs only while touchStarted holds.
	/// </summary>
	void startCountDown()
	{
        // Makes the sprite opaque and visible for the 3, 2 and 1 only; step 3 hides it instead.
        if (counter != 3 && touchStarted)
        {
            countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 1f);
            countDown.SetActive(true);
        }
		
		if(counter == 0)
		{
            countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.localScale = new Vector3(1f, 1f, countDown.transform.localScale.z);
			spriteRendererCountDown.sprite =  sprites321Go[counter];
            if (GameController.instance.isSoundEnabled) GameController.instance.audio.PlayOneShot(audioThree);
			// Shrinks to half size over 0.3 s, then grows to double while fading out over the next
			// 0.3 s; the second tween's completion moves on to the next step.
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f,"time",0.3f,"easeType",iTween.EaseType.linear));
			iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f,"time",0.3f,"delay",0.3f, "easeType",iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time",0.3f, "delay", 0.3f));			
		}
		else if(counter == 1 && touchStarted)
		{
            countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);
			// Steps 1 and 2 start transparent and fade in over 0.2 s before the same grow-and-fade
			// exit.
			countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 0f);			
			spriteRendererCountDown.sprite =   sprites321Go[counter];
			iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f,"time",0.2f,"easeType",iTween.EaseType.linear));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.2f));
			if(GameController.instance.isSoundEnabled) GameController.instance.audio.PlayOneShot(audioTwo);
			iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f,"time",0.3f,"delay",0.2f,"easeType",iTween.EaseType.linear));
			iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f,"time",0.3f,"delay",0.5f, "easeType",iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 0.5f));
		}
		else if(counter == 2 && touchStarted)
		{
            countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 0f);
			countDown.transform.localScale = new Vector3(0f, 0f, countDown.transform.localScale.z);
			spriteRendererCountDown.sprite =  sprites321Go[counter];
            if (GameController.instance.isSoundEnabled) GameController.instance.audio.PlayOneShot(audioOne);			
			iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f,"time",0.2f,"easeType",iTween.EaseType.linear));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.2f));
			iTween.ScaleTo(countDown, iTween.Hash("x", 2f, "y", 2f,"time",0.3f,"delay",0.3f, "easeType",iTween.EaseType.linear,"onComplete","endCountDown","oncompletetarget",gameObject));
			iTween.FadeTo(countDown, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 0.3f));
		}
		else if(counter == 3 && touchStarted)
		{			
            countDown.SetActive(false);
			spriteRendererCountDown.sprite = sprites321Go[counter];
			StartCoroutine("goAnimation");
		}
		
		// Runs after every branch, including one skipped because touchStarted is false.
		counter++;		
	}
	
	void endCountDown()
	{
		StartCoroutine("nextAnimation");
	}
	
	/// <summary>
	/// The gap after the 1 is 0.01 s instead of 0.2 s because counter is already 3 by then, so
	/// goAnimation starts almost at once.
	/// </summary>
	IEnumerator nextAnimation()
	{
		if(counter == 3)
			yield return new WaitForSeconds(0.01f);
		else
			yield return new WaitForSeconds(0.2f);
		startCountDown();
	}
	
	/// <summary>
	/// After a random pause of 0 to 3 s it clears touchStarted, so a release no longer ends the
	/// run, then flashes Go, fixes this fall's timing and schedules the fall delayspeed seconds
	/// later.
	/// </summary>
	IEnumerator goAnimation()
	{
		float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
		yield return new WaitForSeconds(randomDelay);
		touchStarted = false;
        countDown.SetActive(true);
        if (GameController.instance.isSoundEnabled) GameController.instance.audio.PlayOneShot(audioGo);	
        countDown.transform.localPosition = new Vector3(0f, 0.57f, countDown.transform.localPosition.z);
		countDown.transform.renderer.material.color = new Color(1f, 1f, 1f, 0f);
		countDown.transform.localScale = new Vector3(2f, 2f, countDown.transform.localScale.z);
		iTween.ScaleTo(countDown, iTween.Hash("x", 1f, "y", 1f,"time",0.1f,"easeType",iTween.EaseType.linear));
		iTween.FadeTo(countDown, iTween.Hash("alpha", 1f, "time", 0.1f));		
		// The timing must be chosen before the Invoke below reads delayspeed.
		getBladeSpeed();
		Debug.LogError("delayspeed : " + delayspeed + " : bladeFallSpeed : " + bladeFallSpeed );
		// The Go sprite shrinks away and bladeFallAnimation1 hides it; the blade itself starts
		// from the Invoke.
		iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f,"time",0.15f,"delay",0.1f,"easeType",iTween.EaseType.linear,"onComplete","bladeFallAnimation1","oncompletetarget",gameObject));
		Invoke("bladeFallAnimation", delayspeed);
	}
	
	void bladeFallAnimation1()
	{
		countDown.SetActive(false);
	}	
	
	/// <summary>
	/// Runs a countdown through img321Go's Animator: each of three steps shows a sprite and waits
	/// the clip's length, and after the third it waits a random delay, shows Go and starts the
	/// fall; it stops as soon as fingerDown is false.
	/// </summary>
	IEnumerator Animate321()
	{
		img321Go.GetComponent<Animator>().SetBool("StopAll", false);
		img321Go.GetComponent<Animator>().ResetTrigger("Stop");
		int count = 0;
		while(count<3)
		{
			if(fingerDown)
			{	
				img321Go.sprite = sprites321Go[count];
				img321Go.GetComponent<Animator>().SetTrigger("ScaleAnim");
				yield return new WaitForSeconds(img321Go.GetComponent<Animator>().GetCurrentAnimationClipState(0).Length);
				img321Go.GetComponent<Animator>().SetTrigger("Stop");
				if(count == 2 && fingerDown)
				{ 
					float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min,GoAnimRandomDelay_Max);					
					yield return new WaitForSeconds(randomDelay);
					img321Go.sprite = sprites321Go[count+1];
					img321Go.GetComponent<Animator>().SetTrigger("CallGoAnim");
					touchStarted = false;
					yield return new WaitForSeconds(0.2f);
                    StartCoroutine("bladeFallAnimation");					
				}
			}
			else
				break;
			count++;
		}
	}
	
	/// <summary>
	/// Counts each fall in PlayerPrefs across sessions, then drops the blade to y -2.45 over
	/// bladeFallSpeed seconds; easeInQuart starts slowly and speeds up, and the landing calls
	/// bladeBounceAnimation.
	/// </summary>
	void bladeFallAnimation()
	{
		int bladeFallTotal = PlayerPrefs.GetInt("GuillotineBladeFallCount", 0);bladeFallTotal++;
		PlayerPrefs.SetInt("GuillotineBladeFallCount", bladeFallTotal);
		if(GameController.instance.isSoundEnabled)
		{
			imgBlade.audio.Play();
		}
		iTween.MoveTo(imgBlade,iTween.Hash("y",-2.45f,"time",bladeFallSpeed,"oncomplete","bladeBounceAnimation","oncompletetarget",gameObject,"easetype",iTween.EaseType.easeInQuart));
	}
	
	/// <summary>
	/// Picks this round's fall duration and Go gap at random between the current minimums and
	/// maximums, then on some success counts narrows a maximum or forces the minimums.
	/// </summary>
	void getBladeSpeed()
	{		
		// In the first two rounds, with successCount at 0 or 1, the minimums are fixed at 0.18 and
		// 0.16 before drawing.
		if(successCount < 2)
		{			
			BSpeedMin = "0.18";
			GoMin = "0.16";

			bladeFallSpeed = UnityEngine.Random.Range(float.Parse(BSpeedMin, CultureInfo.InvariantCulture),float.Parse(BSpeedMax, CultureInfo.InvariantCulture));
			delayspeed = UnityEngine.Random.Range(float.Parse(GoMin, CultureInfo.InvariantCulture),float.Parse(GoMax, CultureInfo.InvariantCulture));
		}
		else
		{
			// At exactly two successes the minimums return to the Constants values, and after that
			// they stay put while the maximums may shrink.
			if(successCount == 2)
			{
				BSpeedMin = Constants.BSpeedMin;
				GoMin = Constants.GoMin;
			}
			bladeFallSpeed = UnityEngine.Random.Range(float.Parse(BSpeedMin, CultureInfo.InvariantCulture),float.Parse(BSpeedMax, CultureInfo.InvariantCulture));
			delayspeed = UnityEngine.Random.Range(float.Parse(GoMin, CultureInfo.InvariantCulture),float.Parse(GoMax, CultureInfo.InvariantCulture));
		}		
		
		// rangeToNarrow is 0, 1 or 2 because the integer Range excludes its maximum. It chooses which range
		// to narrow: 0 tries the blade first, 1 tries the go gap first, 2 narrows both.
		int rangeToNarrow = UnityEngine.Random.Range(0,3);
		Debug.LogError("getBladeSpeed successCount : "+successCount + " : rangeToNarrow : "+rangeToNarrow + " : narrowEvery : "+ narrowEvery + " : superSpeedEvery : "+ superSpeedEvery);
		bool narrowRangeFlag = true;
		bool superSpeedFlag = true;
		// When successCount is a multiple of both narrowEvery and superSpeedEvery, only one of the two effects
		// applies, chosen by coin flip. For example, with narrowEvery 2 and superSpeedEvery 4, this happens at
		// 4, 8, 12 and so on.
		if(successCount > 0 && successCount % narrowEvery == 0 && successCount % superSpeedEvery == 0)
		{
			int coinFlip = UnityEngine.Random.Range(0,2);
			if(coinFlip == 0)
				superSpeedFlag = false;
			else
				narrowRangeFlag = false;
		}
		
		// Every narrowEvery-th success shrinks a maximum by its Minus step. A maximum shrinks only while
		// it is still above its MaxToMin floor.
		if(successCount > 0 && successCount % narrowEvery == 0 && narrowRangeFlag == true)
		{
			// For example, with narrowEvery 3 the rounds at successCount 3, 6 and 9 each shrink
			// one or both maximums by one step.
			switch(rangeToNarrow)
			{
				case 0:
					if(float.Parse(BSpeedMax, CultureInfo.InvariantCulture) > float.Parse(Constants.BSpeedMaxToMin, CultureInfo.InvariantCulture))
					{
						BSpeedMax = (float.Parse(BSpeedMax, CultureInfo.InvariantCulture) - Constants.BSpeedMinus).ToString(CultureInfo.InvariantCulture);
					}else if(float.Parse(GoMax, CultureInfo.InvariantCulture) > float.Parse(Constants.GoMaxToMin, CultureInfo.InvariantCulture))
					{
						GoMax = (float.Parse(GoMax, CultureInfo.InvariantCulture) - Constants.GoMinus).ToString(CultureInfo.InvariantCulture);
					}
					break;
				case 1:
					if(float.Parse(GoMax, CultureInfo.InvariantCulture) > float.Parse(Constants.GoMaxToMin, CultureInfo.InvariantCulture))
					{
						GoMax = (float.Parse(GoMax, CultureInfo.InvariantCulture) - Constants.GoMinus).ToString(CultureInfo.InvariantCulture);
					}else if(float.Parse(BSpeedMax, CultureInfo.InvariantCulture) > float.Parse(Constants.BSpeedMaxToMin, CultureInfo.InvariantCulture))
					{
						BSpeedMax = (float.Parse(BSpeedMax, CultureInfo.InvariantCulture) - Constants.BSpeedMinus).ToString(CultureInfo.InvariantCulture);
					}
					break;
				case 2:
					if(float.Parse(BSpeedMax, CultureInfo.InvariantCulture) > float.Parse(Constants.BSpeedMaxToMin, CultureInfo.InvariantCulture))
					{
						BSpeedMax = (float.Parse(BSpeedMax, CultureInfo.InvariantCulture) - Constants.BSpeedMinus).ToString(CultureInfo.InvariantCulture);
					}
					if(float.Parse(GoMax, CultureInfo.InvariantCulture) > float.Parse(Constants.GoMaxToMin, CultureInfo.InvariantCulture))
					{
						GoMax = (float.Parse(GoMax, CultureInfo.InvariantCulture) - Constants.GoMinus).ToString(CultureInfo.InvariantCulture);
					}
					break;
			}
		}
		
		// Every superSpeedEvery-th success forces the fastest values, which are the current minimums.
		if(successCount > 0 && successCount % superSpeedEvery == 0 && superSpeedFlag == true)
		{
			// With superSpeedEvery 5, the rounds at 5, 10 and 15 replace the random draws above
			// with BSpeedMin and GoMin.
			bladeFallSpeed = float.Parse(BSpeedMin, CultureInfo.InvariantCulture);
			delayspeed = float.Parse(GoMin, CultureInfo.InvariantCulture);
		}
		
	}
		
	/// <summary>
	/// Runs when the fall tween ends and settles the round from fingerDown.
	/// </summary>
	IEnumerator bladeBounceAnimation()
	{		
		redCircle.SetActive(false);		
		if(fingerDown) //Player Fails
		{
			bladeYPosition = originalBladePosition;
			// The blade flies up out of view, and the dust reset runs when that move ends.
			iTween.MoveBy(imgBlade, iTween.Hash("y", 5f, "time", 1.0f, "easeType", iTween.EaseType.linear, "onComplete", "disableDust", "oncompletetarget", gameObject));
			StartCoroutine("showBlood");
			GamePlayController.instance.vibrate();
			if(GameController.instance.isSoundEnabled)
			{
				GameController.instance.audio.PlayOneShot(audioFingerCut_1);
				yield return new WaitForSeconds(0.1f);
				GameController.instance.audio.PlayOneShot(audioFingerCut_2);
				yield return new WaitForSeconds(0.1f);
			}
		}
		else //Player SUCCESSFULLY AVOIDS THE FALLING BLADE
		{
			if(GameController.instance.isSoundEnabled) GameController.instance.audio.PlayOneShot(audioBladeCollide);
			// successCount does not yet include this dodge, so these fire on the 2nd, 5th and 10th
			// dodge of a run.
			if(successCount == 9)
			{
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_1", true);
			}
			else if(successCount == 4)
			{
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_2", true);
			}
			else if(successCount == 1)
			{
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_3", true);
			}			
			StartCoroutine("scoreUpdate");
			// Ping-pong bounce of 0.2; bladeBounceComplete counts its completion callbacks to
			// decide when to return the blade.
			iTween.MoveBy(imgBlade,iTween.Hash("y",0.2f,"time",0.2f,"loopType",iTween.LoopType.pingPong,"onComplete","bladeBounceComplete","oncompletetarget",gameObject));						
			dust.SetActive(true);
			iTween.MoveBy(dust, iTween.Hash("y", 2.33f, "time", 1.0f, "easeType", iTween.EaseType.linear, "onComplete", "disableDust", "oncompletetarget", gameObject));
		}
	}
	
	void disableDust()
	{
		dust.SetActive(false);
		dust.transform.position = new Vector3(dust.transform.position.x, -2.33f, dust.transform.position.z);
	}
	
	IEnumerator showBlood()
	{
		blood.SetActive(true);
		yield return new WaitForSeconds(0.000001f);
		// The search for gameOver_Ios keeps a second game-over screen from opening.
		if(GameObject.Find("gameOver_Ios")==null)
		{
			gameOver();
		}		
	}
	
	/// <summary>
	/// Adds this dodge's points, saves a new best, counts the shown score up in growing steps and
	/// finally checks whether another mode unlocks.
	/// </summary>
	IEnumerator scoreUpdate()
	{		
		// Points for this dodge come from calculateScore, given the fall duration.
		int totalScore = score + GamePlayController.instance.calculateScore(bladeFallSpeed);
		
		// Integer division; the counting step grows by this amount on each 0.1 s tick.
		int incrementalValue = totalScore / 30;
		
		if(bestScore < totalScore)
		{
			// Ribbons drop only when an earlier best exists; a run that starts from a best of 0
			// clears the flag, so they never drop in it.
			if(highScoreRibbonFallFlag && bestScore != 0)
			{
				if(GameController.instance.isSoundEnabled) GameController.instance.audio.PlayOneShot(audioHighScore);
				highScoreRibbonFallFlag = false;
				highScoreRibbonFall.SetActive(true);
				highScoreRibbonFall2.SetActive(true);
				highScoreRibbonFall3.SetActive(true);
            }
            else if (bestScore == 0)
				highScoreRibbonFallFlag = false;
			
			bestScore = totalScore;

			PlayerPrefs.SetInt ("classicBestScore", bestScore);			
			// This level 1 field is the one OnEnable reads back as the best score.
			GameDataManager.instance.setlevelDataField("bestScore",1, bestScore);
		}
		
		
		int incrementor = 0;
		// With score 0 and totalScore 60 the step grows by 2, so the text shows 0, 2, 6, 12, 20,
		// 30, 42 and 56, and the loop ends once the next value would reach 60 or more; the exact
		// total is then written below.
		while(score < totalScore)
		{
			score += incrementor;
			
			txtScore.text = score.ToString();
			
			if(score + incrementor >= totalScore)
			{
				txtScore.text = (score + incrementor).ToString();
				break;
			}
			yield return new WaitForSeconds(0.1f);
			
			incrementor += incrementalValue;
		}
		
		score = totalScore;

		txtScore.text = score.ToString();
		txtBestScore.text = bestScore.ToString();

         // Unlocks happen only while the target level's status is 0 or less, and unlockMode sets
         // it to 1, so each banner appears once.
         if (score >= GamePlayController.unlockSawModeScore && int.Parse(GameDataManager.instance.getlevelDataField(2, "status")) <= 0)
        {
            unlockMode(0);
        }

         if (score >= GamePlayController.unlockWrecklessModeScore && int.Parse(GameDataManager.instance.getlevelDataField(3, "status")) <= 0)
        {
            unlockMode(1);
        }
	}

	/// <summary>
	/// Mode 0 unlocks level 2 and mode 1 unlocks level 3; both slide the shared banner down by 0.62
	/// scaled by the Y aspect factor, with the mode's localized name put in place of ### in the
	/// banner text.
	/// </summary>
	void unlockMode(int mode)
	{
		switch(mode)
		{
			case 0:
				GameDataManager.instance.setlevelDataField(2, 1);
				print("Unlocked Saw Mode.....");
				unlockBanner = GameController.instance.SpawnUIScreenFromResources("Prefabs/Popups/UnlockBanner", true);
				unlockBanner.transform.localPosition = new Vector3(unlockBanner.transform.localPosition.x, unlockBanner.transform.localPosition.y, -96);
				UnityEngine.UI.Text bannerLabel = unlockBanner.transform.FindChild("PopUpUnlockBanner").FindChild("Text_UnlockBanner").gameObject.GetComponent<UnityEngine.UI.Text>();
				string sawBannerText = LocaleManager.instance.GetLocaleString("Text_UnlockModeBanner");
				sawBannerText = sawBannerText.Replace("###", LocaleManager.instance.GetLocaleString("Text_btnSawMode"));
				bannerLabel.text = sawBannerText;
				iTween.MoveBy(unlockBanner, iTween.Hash("y", -0.62f * UIAspectManager.instance.AspectMultiplier_Y, "time", 1.0f, "easeType", iTween.EaseType.linear, "onComplete", "completeUnlockAnimation", "onCompleteTarget", gameObject));
				break;
			case 1:
				GameDataManager.instance.setlevelDataField(3, 1);
				print("Unlocked Fun Mode.....");
				unlockBanner = GameController.instance.SpawnUIScreenFromResources("Prefabs/Popups/UnlockBanner", true);
				unlockBanner.transform.localPosition = new Vector3(unlockBanner.transform.localPosition.x, unlockBanner.transform.localPosition.y, -96);
				bannerLabel = unlockBanner.transform.FindChild("PopUpUnlockBanner").FindChild("Text_UnlockBanner").gameObject.GetComponent<UnityEngine.UI.Text>();
				string funBannerText = LocaleManager.instance.GetLocaleString("Text_UnlockModeBanner");
				funBannerText = funBannerText.Replace("###", LocaleManager.instance.GetLocaleString("Text_FunMode"));
				bannerLabel.text = funBannerText;
				iTween.MoveBy(unlockBanner, iTween.Hash("y", -0.62f * UIAspectManager.instance.AspectMultiplier_Y, "time", 1.0f, "easeType", iTween.EaseType.linear, "onComplete", "completeUnlockAnimation", "onCompleteTarget", gameObject));
				break;
		}

	}

	/// <summary>
	/// Slides the banner back up by the same distance after 0.5 s, then destroyBanner removes it
	/// and clears the field.
	/// </summary>
	void completeUnlockAnimation()
	{
		iTween.MoveBy(unlockBanner, iTween.Hash("y", 0.62f * UIAspectManager.instance.AspectMultiplier_Y, "time", 0.5f, "delay",0.5f,"easeType", iTween.EaseType.linear, "onComplete", "destroyBanner", "onCompleteTarget", gameObject));
	}

	void destroyBanner()
	{
		Destroy(unlockBanner);
		unlockBanner = null;
	}


	
	/// <summary>
	/// On the first callback the count is 0 and only rises; on the fourth it is 3, so it resets and
	/// the blade starts back up.
	/// </summary>
	void bladeBounceComplete()
	{
		if(bladeStopCount % 3 == 0 && bladeStopCount != 0)
		{
			bladeStopCount = 0;
			bladeReverseAnimation();
		}
		else bladeStopCount++;
	}		
	
	/// <summary>
	/// Returns the blade over 0.5 s to bladeYPosition, which may be lower than where the run began.
	/// </summary>
	void bladeReverseAnimation()
	{
		iTween.MoveTo(imgBlade,iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType",iTween.EaseType.linear,"onComplete","bladeStop","oncompletetarget",gameObject));
	}
	
	/// <summary>
	/// Ends a successful round: stops the bounce, starts the get-ready slide and counts the dodge
	/// for the run and in PlayerPrefs.
	/// </summary>
	void bladeStop()
	{
		iTween.Stop(imgBlade);
		StartCoroutine("getReadyAnimation");		
		successCount++;
		int successTotal = PlayerPrefs.GetInt("GuillotineSuccessCount", 0);successTotal++;
		PlayerPrefs.SetInt("GuillotineSuccessCount", successTotal);
		// Every second dodge lowers the rest height by 0.2 while it is at least 0.8: from 3.2 it
		// becomes 3.0 after 2 dodges, 2.8 after 4, and so on, so later returns stop lower and
		// later falls start closer to the ground.
		if(successCount%2 == 0 && successCount != 0 && bladeYPosition >= 0.8f)
		{
			bladeYPosition -= 0.2f;
		}
	}
	
	/// <summary>
	/// Slides the get-ready sprite in from x 7 in 0.25 s and sends it on out by another 7 after 0.5
	/// s; presses reopen only after 1 s, so the player cannot start while it is showing.
	/// </summary>
	IEnumerator getReadyAnimation()
	{
		if(GameController.instance.isSoundEnabled) GameController.instance.audio.PlayOneShot(audioGetReady);
		spriteRendererCountDown.sprite =  SpriteCountGetReady;
		countDown.SetActive(true);
		countDown.transform.localPosition = new Vector3(7f, countDown.transform.localPosition.y, countDown.transform.localPosition.z);
		countDown.transform.localScale = new Vector3(1f, 1f, countDown.transform.localScale.z);
        countDown.transform.renderer.material.color = new Color(countDown.transform.renderer.material.color.r, countDown.transform.renderer.material.color.g, countDown.transform.renderer.material.color.b, 1);
		iTween.MoveBy(countDown, iTween.Hash("x",-7f,"time",0.25f,"easeType",iTween.EaseType.linear,"onComplete","getReadyEndAnimation","oncompletetarget",gameObject,"ignoreTimeScale",true));
		iTween.MoveBy(countDown, iTween.Hash("x",-7f,"time",0.25f,"easeType",iTween.EaseType.linear,"delay",0.5f));		
		yield return new WaitForSeconds(1f);
		allowTouch = true;
		GameController.instance.isTouchAvailable = true;
	}
	
	void OnOpacityUpdate(float opacity)
	{
		img321Go.color = new Color (1f, 1f, 1f, opacity);
	}
	
	/// <summary>
	/// Leaving the app mid-countdown ends the round after 0.1 s; leaving it while idle opens the
	/// pause dialog, unless a pause or game-over window is already in the scene.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		//Called when user minimize the application while still playing
		if(pause && touchStarted){	
			Invoke("gameOver", 0.1f);
			return;
		}
		
		if(pause && allowTouch && !GameController.instance.isGamePaused && GameObject.Find("Pause")==null && GameObject.Find("gameOver_Ios")==null)
		{				
			allowTouch = false;                                             
			GameController.instance.isTouchAvailable = true;
            StartCoroutine("enableClick");
			GameController.instance.DisableTouchForDelay(1.5f, true);	
			Invoke("showPauseDialog",0.5f);
		}
	}
}
