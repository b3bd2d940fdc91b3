/*
 * Runs a hold-and-release reflex round: the player presses and holds a finger area, a 3-2-1
 * countdown plays, and after a random pause Go appears and a blade drops. Lifting before Go loses,
 * keeping the finger down when the blade lands is a cut, and lifting in between scores. Gesture
 * events feed the touch handlers, which flip the shared flags allowTouch, touchStarted and
 * fingerDown and call StartGamePlay or gameOver. The round then advances through tween and Invoke
 * callbacks: startCountDown and nextAnimation step the countdown, goAnimation picks speeds with
 * getBladeSpeed and schedules bladeFallAnimation, and bladeBounceAnimation reads fingerDown to
 * choose between showBlood and scoring. A successful round ends through bladeBounceComplete,
 * bladeReverseAnimation and bladeStop, whose getReadyAnimation re-enables presses; successCount
 * raises the difficulty across rounds and retryGame resets it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// Keeps one live instance in the static instance field; Awake destroys any later copy before it
/// can replace the first.
/// </summary>
public class GamePlay_Saw : MonoBehaviour
{	
	public static GamePlay_Saw instance;	
	
	/// <summary>
	/// Indexed by countdown step 0 to 3, paired with the three, two, one and go sounds, so it needs
	/// four entries; Bloodsprites321Go holds the same sequence and is used once RetryBloodFlag is
	/// set.
	/// </summary>
	public  Sprite[] 				sprites321Go;
	public  Sprite[] 				Bloodsprites321Go;
	public Sprite 				SpriteCountGetReady;
	
	public  Sprite 				BloodSpriteCountGetReady;
	
	
	/// <summary>
	/// Set when the blade lands on a held finger and cleared only in Start; it switches every
	/// countdown and get-ready sprite to the blood variants and makes retryGame show the blood
	/// backgrounds.
	/// </summary>
	private bool					RetryBloodFlag = false;
	
	public  SpriteRenderer 			img321Go;
	public  GameObject				countDown;
	public  GameObject				imgBlade;
	public  GameObject				redCircle;
	public 	GameObject				blood;	
	public 	GameObject				saw;
	public 	GameObject				wielding;
	public GameObject				highScoreRibbonFall;
	public GameObject				highScoreRibbonFall2;
	public GameObject				highScoreRibbonFall3;
	public 	GameObject				img_BGBlood;
	public 	GameObject				img_SawBlood;
	public  EasyFontTextMesh		txtScore;
	public  EasyFontTextMesh		txtBestScore;
	public 	bool 					isSuperStarMode = false;
	/// <summary>
	/// In this class Score and BestScore are set only in Start; the lowercase score and bestScore
	/// fields below are the ones shown on screen and saved.
	/// </summary>
	public 	int						Score;
	public 	int						BestScore;
		
	public AudioClip			audioHighScore;
	
	public  AudioClip 			audioThree;
	public  AudioClip 			audioTwo;
	public  AudioClip 			audioOne;
	public  AudioClip 			audioGo;
	public  AudioClip 			audioSparkSound;
	public AudioClip 			audioGetReady;
	public AudioClip			audioSawStart;
	public AudioClip			audioSawEnd;
		
	public  AudioClip 			audioFingerCut_1;
	public  AudioClip 			audioFingerCut_2;
	public  AudioClip			audioPlayAgain;	
		
	[HideInInspector]
	public 	int						score;
	[HideInInspector]
	public 	int						bestScore;
	[HideInInspector]
	public 	int						successCount;
	
	/// <summary>
	/// Set when the finger is lifted before Go; reset only in retryGame.
	/// </summary>
	public 	bool					missingChanse = false;
	
	/// <summary>
	/// Counts calls to bladeBounceComplete and is reset when the blade is sent back up.
	/// </summary>
	private int						bladeStopCount=0;
	/// <summary>
	/// Finger that pressed the put area; release events from any other finger are ignored.
	/// </summary>
	public  int					fingerId = -1;

	public  float					Speed321GoAnimation = 1;
	/// <summary>
	/// Bounds in seconds for the random wait between the end of the countdown and Go; float
	/// Random.Range can return any value from 0 to 3.
	/// </summary>
	private float 					GoAnimRandomDelay_Min = 0;
	private float 					GoAnimRandomDelay_Max = 3;
	/// <summary>
	/// Duration in seconds of the blade's drop, so a smaller value means a faster blade; set each
	/// round by getBladeSpeed.
	/// </summary>
	private float 					bladeFallSpeed = 1;
	/// <summary>
	/// Seconds between Go and the start of the drop, also set by getBladeSpeed; together with
	/// bladeFallSpeed it is the time the player has to lift.
	/// </summary>
	private float					delayspeed = 0.15f;
	
	/// <summary>
	/// allowTouch gates presses on the put area and the pause button; touchStarted is true from the
	/// press until Go, and lifting while it is true loses; fingerDown records whether the finger is
	/// still held and decides cut or success when the blade lands.
	/// </summary>
	private bool					allowTouch=false;
	private bool					touchStarted = false;	
	private bool 					fingerDown = true;

	/// <summary>
	/// Countdown step, read and advanced by startCountDown and checked by nextAnimation.
	/// </summary>
	private int 					counter;
	private float 					countDownTime = 0.4f;
	
	SpriteRenderer spriteRendererCountDown;
	public tk2dSprite top_Button_1;
	public tk2dSprite top_Button_2;
	public tk2dSprite top_Button_3;
	public tk2dSprite top_Button_4;
	public tk2dSprite top_Button_5;
	Transform thisUIElement;
	/// <summary>
	/// How many successes apart the speed ranges tighten and a fastest round is forced; rerolled in
	/// Start and retryGame as 2 or 3 and 4 or 5, since integer Random.Range excludes its maximum.
	/// </summary>
	private int narrowEvery = 2;
	private int superSpeedEvery = 4;
	private bool highScoreRibbonFallFlag = true;
	private float bladeFallSuperSpeed = 1;
	/// <summary>
	/// originalBladePosition is the starting rest height; bladeYPosition is where the blade returns
	/// after each success and is lowered by bladeStop.
	/// </summary>
	private float originalBladePosition = 2.7f;
	private float bladeYPosition = 2.7f;
	/// <summary>
	/// Speed bounds are kept as strings and parsed with the invariant culture on each use, so a
	/// decimal point reads the same on every device locale; narrowing writes them back in the same
	/// format.
	/// </summary>
	private string BSpeedMin = Constants.BSpeedMin;
	private string SawBSpeedMax = Constants.SawBSpeedMax;
	private string GoMin = Constants.GoMin;
	private string SawGoMax = Constants.SawGoMax;
	private GameObject unlockBanner;
	
	
	/// <summary>
	/// The surviving instance also sets the game mode, which Start then uses as the key for the
	/// saved best score.
	/// </summary>
	void Awake()
	{
		 
		if (instance != null)
		{
				Destroy(gameObject);

				return;
		}
		instance = this;
		GamePlayController.CurrentGameMode = GamePlayController.GameMode.SAW_MODE;	
	}
			
	// Use this for initialization
	void Start () {	
		 img_BGBlood.SetActive (false);
		 img_SawBlood.SetActive (false);
        RetryBloodFlag = false;
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);
		
		BSpeedMin = Constants.BSpeedMin;
		SawBSpeedMax = Constants.SawBSpeedMax;
		GoMin = Constants.GoMin;
		SawGoMax = Constants.SawGoMax;
		
		narrowEvery = UnityEngine.Random.Range(2,4);
		superSpeedEvery = UnityEngine.Random.Range(4,6);
		
        Score = 0;
		
		// Reads the saved value under the mode enum's name; the best score on screen comes instead
		// from the level data read in OnEnable.
		BestScore = PlayerPrefs.GetInt(GamePlayController.CurrentGameMode.ToString());
		
		if(GameController.RemoveAds == 0)
		{
			GameController.instance.BannerAdShow(0.01f);
		}
			
        // The help window opens half a second in, the same delay after which enableClick allows
        // presses.
        Invoke("instructionShow", 0.5f);	
		
		if(GameController.instance.isMusicEnabled)
   		{
			audio.Play ();
		}
		
		StartCoroutine("enableClick");
	}
	
	/// <summary>
	/// Subscribes to the gesture events here and removes them in OnDisable, so the handlers only
	/// run while this component is enabled; int.Parse throws if the stored best score field is not
	/// a whole number.
	/// </summary>
	void OnEnable()
	{
		Gesture.onMouse1DownE += OnTouchDownEvent;
		Gesture.onTouchDownE += OnTouchDownEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onDraggingE += OnTouchDraggingEvent;		
		GameController.instance.isGamePlay = true;
		
		bestScore = int.Parse(GameDataManager.instance.getlevelDataField(2, "bestScore"));		
		txtBestScore.text = bestScore.ToString();	
	}
	
	void OnDisable()
	{
		GameController.instance.BannerAdRemove();
		Gesture.onMouse1DownE -= OnTouchDownEvent;
		Gesture.onTouchDownE -= OnTouchDownEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onDraggingE -= OnTouchDraggingEvent;		
		GameController.instance.isGamePlay = false;
	}
	
	void OnTouchDownEvent(Vector2 pos)
	{	
		
		// Mouse events reach this handler too, but it only acts when exactly one touch is on
		// screen.
		if(Input.touchCount == 1)
		{
			fingerId =  Input.GetTouch(0).fingerId;

			Ray ray = Camera.main.ScreenPointToRay(pos);
			// Casts a 2D ray up to 10 units along the camera ray through the press point; only
			// hits on the two named colliders are acted on.
			RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction,10);
			
			
			if(hit.collider != null) 
			{ 
				if(hit.transform.name == "img-fingerputarea" && allowTouch && !GameController.instance.isGamePaused)
				{
					// With multi-touch off, a second finger does not produce its own events while
					// the hold lasts.
					Input.multiTouchEnabled = false;		
					
					// Remembered so the drag handler can end the hold when the finger slides off
					// this element and the release handler knows a hold is in progress.
					thisUIElement = hit.transform;
					 this.StartGamePlay ();
				}
				else
				if(hit.collider.name == "btn_pause" && allowTouch && !GameController.instance.isGamePaused)
				{
					
					// Presses are blocked and re-enabled by enableClick after 0.5 s, while the
					// dialog itself opens after another 0.5 s.
					allowTouch = false;
					GameController.instance.isTouchAvailable=true;
					StartCoroutine("enableClick");
					
					GameController.instance.DisableTouchForDelay (1.5f, true);		
					GameController.instance.AddButtonTouchEffect(hit.transform);
					Invoke("showPauseDialog",0.5f);
				}
				
			}
		}
	}
	void OnTouchUpEvent(Vector2 pos)
	{	

		if(Input.touchCount == 1)
		{
			// Only the finger that started the hold can end it.
			if(fingerId == Input.GetTouch(0).fingerId)
			{

				Ray ray = Camera.main.ScreenPointToRay(pos);
				RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction,10);				
				
				if(hit.collider != null && thisUIElement!= null) 
				{
					// The second collider name only counts while the countdown is running.
					if(hit.transform.name == "img-fingerputarea" || (touchStarted && hit.transform.name == "img-fingerputarea1"))
					{
						thisUIElement = hit.transform;
						
						// Lifting before Go loses; lifting after Go only clears fingerDown, so
						// bladeBounceAnimation takes the success path when the blade lands.
						if(touchStarted)
						{
							missingChanse = true;
							this.gameOver();	
						}
						redCircle.SetActive(false);
						fingerDown = false;				
									
					}				
				}
				
				// Cleared on every release by the tracked finger, so a later drag does not act on
				// a finished hold.
				thisUIElement = null;
			}
						
		}
	}
	void OnTouchDraggingEvent(DragInfo dragInfo)
	{				
		// Reads the pointer position from Input rather than from dragInfo.
		Ray	ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction,10);
		
		if(thisUIElement != null)
		{
			// Sliding off the pressed element counts as lifting: game over during the countdown, a
			// clean lift after Go.
			if(hit.collider == null || hit.collider.name != thisUIElement.name)
			{
				thisUIElement =  null;	
				
				if(touchStarted)
				{
					this.gameOver();	
				}
				redCircle.SetActive(false);
				fingerDown = false;						
			}
		}
	}
	/// <summary>
	/// Resets round state, difficulty ranges and blade height to the values Start uses, then runs
	/// getReadyAnimation, which re-enables presses after one second.
	/// </summary>
	public void retryGame()
	{

		iTween.Stop(imgBlade);
        // After a cut earlier in this run, the blood backgrounds are shown on retry.
        if (RetryBloodFlag )
        {
            img_BGBlood.SetActive(true);
            img_SawBlood.SetActive(true);  
        }		
		missingChanse = false;
		highScoreRibbonFallFlag = true;
		highScoreRibbonFall.SetActive(false);
		highScoreRibbonFall2.SetActive(false);
		highScoreRibbonFall3.SetActive(false);
		
		BSpeedMin = Constants.BSpeedMin;
		SawBSpeedMax = Constants.SawBSpeedMax;
		GoMin = Constants.GoMin;
		SawGoMax = Constants.SawGoMax;
		
		narrowEvery = UnityEngine.Random.Range(2,4);
		superSpeedEvery = UnityEngine.Random.Range(4,6);
		
		bladeStopCount = 0;
		successCount = 0;
		score = 0;
		fingerId = 0;
		originalBladePosition = 2.7f;
		bladeYPosition = 2.7f;
		
		txtBestScore.text = bestScore.ToString();
		txtScore.text = score.ToString();
		
		imgBlade.transform.localPosition = new Vector3(imgBlade.transform.localPosition.x, bladeYPosition, imgBlade.transform.localPosition.z);
		blood.SetActive(false);
		
		allowTouch = false;
		
		StartCoroutine("getReadyAnimation");
		if(GameController.RemoveAds==0)
		{
			GameController.instance.BannerAdShow(0.01f);
		}
	}
	
	/// <summary>
	/// Reached from showBlood, the touch handlers and OnApplicationPause; the window check keeps a
	/// second game over screen from spawning. It halts the saw, animators, tweens and the round's
	/// named coroutines, and clears touchStarted so any countdown step still pending does nothing.
	/// </summary>
	private void gameOver()
	{
		
		if(GameObject.Find("gameOver_Ios") == null)
		{
			showgameOverScreen();
		}
		
		iTween.Stop(saw);
		img321Go.GetComponent<Animator>().SetBool("StopAll", true);
				
		img321Go.GetComponent<Animator>().ResetTrigger("ScaleAnim");

		// The play-again sound is skipped while the blood is showing, that is after a cut.
		if(GameController.instance.isSoundEnabled && !blood.activeInHierarchy)
		{
			GameController.instance.audio.PlayOneShot(audioPlayAgain);
		}
		redCircle.SetActive(false);
		bladeYPosition = originalBladePosition;		
		iTween.Stop(img321Go.gameObject);
		iTween.Stop(countDown);
		// StopCoroutine with a string only stops coroutines started with the same string, which is
		// how this class starts all of them.
		StopCoroutine("goAnimation");
		StopCoroutine("nextAnimation");
		StopCoroutine("bladeBounceAnimation");	
		countDown.SetActive(false);		

		if(GameController.instance.isSoundEnabled)
		{
			saw.transform.audio.Stop();	
		}
		
		StopCoroutine("Start321goAnimation");
		StopCoroutine("Animate321");
		StopCoroutine("bladeBounceAnimation");		
		GameController.instance.isTouchAvailable = true;	
		touchStarted = false;
	}
	void instructionShow()
	{
		
	    GameObject help = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Help_Saw");
		GameController.instance.PushWindow(help);
	}
	void showgameOverScreen()
	{
		GameController.instance.BannerAdRemove();


        GameObject gameOver = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/gameOver_Ios");
		GameController.instance.PushWindow(gameOver);
		
	}
	void showPauseDialog()
	{
		// No pause window while blood is showing, since showBlood is about to end the round.
		if(!blood.activeInHierarchy)
        {
            GameObject pause = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/Pause");
		    
            GameController.instance.PushWindow(pause);

        }
	}
	/// <summary>
	/// Begins a round: marks the hold as started, spins the saw with a looping 360 degree turn
	/// every 0.2 s, and starts the countdown through Start321goAnimation. Presses stay blocked
	/// until getReadyAnimation re-enables them.
	/// </summary>
	void StartGamePlay()
	{		
		// Cached here; startCountDown and getReadyAnimation both set sprites through it.
		spriteRendererCountDown = countDown.GetComponent<SpriteRenderer>();
		redCircle.SetActive(true);
		allowTouch = false;
		
		GameController.instance.isTouchAvailable=false;
		touchStarted = true;
		fingerDown = true;
		
		if(GameController.instance.isSoundEnabled)
		{
			saw.transform.audio.Play();
		}        
		
		iTween.RotateAdd(saw, iTween.Hash("z",360,"EaseType","linear","loopType","loop" ,"time" ,0.2f));		

		StartCoroutine ("Start321goAnimation");
	}
	IEnumerator Start321goAnimation()
	{
		// Waits one frame, then starts the countdown at step 0.
		yield return null;
		iTween.Init(img321Go.gameObject);				
		img321Go.gameObject.SetActive(true);
		
		counter = 0;
		wielding.SetActive(false);
		
		startCountDown();
	}
	IEnumerator startTouch()
	{
		yield return new WaitForSeconds(0.75f);		
    	allowTouch = true;
	}
	
	IEnumerator enableClick()
	{
		yield return new WaitForSeconds(0.5f);
		allowTouch = true;   	
	}
	

	
	/// <summary>
	/// Runs one countdown step per call, then advances counter. Steps 0 to 2 show the 3, 2 and 1
	/// sprites with their sounds and end with a tween whose onComplete calls endCountDown, which
	/// waits in nextAnimation and calls back here; step 3 hides the sprite and starts goAnimation.
	/// Steps 1 to 3 do nothing once touchStarted is false, which ends the chain after gameOver.
	/// </summary>
	void startCountDown()
	{
			
		
		
		// Makes the sprite opaque and visible for steps 0 to 2; step 3 hides it instead.
		if(counter!=3 && touchStarted)
		{
			countDown.transform.renderer.material.color = new Color (1,1,1,1);
			countDown.SetActive(true);
		}
		
		
		if(counter == 0)
		{
			countDown.transform.localPosition = new Vector3 (0, 0.57f, countDown.transform.localPosition.z);			
			countDown.transform.localScale = new Vector3 (1, 1, countDown.transform.localScale.z);
			if(RetryBloodFlag)
            {
                spriteRendererCountDown.sprite = Bloodsprites321Go[counter];
            }
            else
            {
                spriteRendererCountDown.sprite = sprites321Go[counter];
            }           
			
            if(GameController.instance.isSoundEnabled)
            {
			GameController.instance.audio.PlayOneShot(audioThree);
			}
			
			
	
			// Step 0 timing: shrink to half size over 0.3 s, then grow to double size and fade out
			// over the next 0.3 s, so endCountDown fires at about 0.6 s.
			iTween.ScaleTo(countDown, iTween.Hash("x",0.5f,"y",0.5f, "time",0.3f,"easeType", iTween.EaseType.linear));								
			iTween.ScaleTo(countDown, iTween.Hash("x",2,"y",2, "time",0.3f,"delay",0.3f ,"easeType", iTween.EaseType.linear, "onComplete","endCountDown", "oncompletetarget", gameObject));	
			iTween.FadeTo(countDown, iTween.Hash("alpha",0,"time",0.3f,"delay",0.3f));			
		}
		else
		if(counter == 1 && touchStarted)
		{
			countDown.transform.localPosition = new Vector3 (0, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.renderer.material.color = new Color (1,1,1,0);
            if (RetryBloodFlag)
            {
                spriteRendererCountDown.sprite = Bloodsprites321Go[counter];
            }
            else
            {
                spriteRendererCountDown.sprite = sprites321Go[counter];
            }
			
			// Steps 1 and 2 first fade the sprite in at full size, since the previous step left it
			// faded out at double size.
			iTween.ScaleTo(countDown, iTween.Hash("x",1,"y",1 ,"time",0.2f,"easeType", iTween.EaseType.linear));	
			iTween.FadeTo(countDown, iTween.Hash("alpha",1 ,"time", 0.2f));
			
            if(GameController.instance.isSoundEnabled)
            {
			GameController.instance.audio.PlayOneShot(audioTwo);	
			}
			
			iTween.ScaleTo(countDown, iTween.Hash("x",0.5f,"y",0.5f, "time",0.3f,"delay",0.2f, "easeType", iTween.EaseType.linear));								
			iTween.ScaleTo(countDown, iTween.Hash("x",2,"y",2, "time",0.3f,"delay",0.5f ,"easeType", iTween.EaseType.linear, "onComplete","endCountDown", "oncompletetarget", gameObject));	
			iTween.FadeTo(countDown, iTween.Hash("alpha",0,"time",0.3f,"delay",0.5f));
		}
		else
		if(counter == 2 && touchStarted)
		{
			countDown.transform.localPosition = new Vector3 (0, 0.57f, countDown.transform.localPosition.z);
			countDown.transform.renderer.material.color = new Color (1,1,1,0);
			countDown.transform.localScale = new Vector3 (0, 0, countDown.transform.localScale.z);
			if(RetryBloodFlag)
            {
                spriteRendererCountDown.sprite = Bloodsprites321Go[counter];
            }
            else
            {
                spriteRendererCountDown.sprite = sprites321Go[counter];
            }
			
            if(GameController.instance.isSoundEnabled)
            {
			GameController.instance.audio.PlayOneShot(audioOne);	
			}           
			
			iTween.ScaleTo(countDown, iTween.Hash("x",1,"y",1 ,"time",0.2f,"easeType", iTween.EaseType.linear));	
			iTween.FadeTo(countDown, iTween.Hash("alpha",1 ,"time", 0.2f));
			
			iTween.ScaleTo(countDown, iTween.Hash("x",2,"y",2, "time",0.3f, "delay",0.3f, "easeType", iTween.EaseType.linear, "onComplete","endCountDown", "oncompletetarget", gameObject));	
			iTween.FadeTo(countDown, iTween.Hash("alpha",0 ,"time", 0.3f, "delay",0.3f));
		}
		else
		if(counter == 3 && touchStarted)
		{
			countDown.SetActive(false);
            if (RetryBloodFlag)
            {
                spriteRendererCountDown.sprite = Bloodsprites321Go[counter];
            }
            else
            {
                spriteRendererCountDown.sprite = sprites321Go[counter];
            }
			
			StartCoroutine("goAnimation");
		}
		counter++;
	}	
	void endCountDown()
	{
		StartCoroutine("nextAnimation");
	}			
	
	/// <summary>
	/// counter was already advanced by startCountDown, so 3 here means step 2 just ended: the Go
	/// step follows after 0.01 s, other steps after 0.2 s.
	/// </summary>
	IEnumerator nextAnimation()
	{	
		if(counter == 3)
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
	/// Waits a random 0 to 3 s, then shows Go; clearing touchStarted marks the point from which
	/// lifting the finger is safe. The drop starts delayspeed seconds later through Invoke and
	/// lasts bladeFallSpeed seconds, both chosen by getBladeSpeed just before.
	/// </summary>
	IEnumerator goAnimation()
	{		
		float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
		
		yield return new WaitForSeconds(randomDelay);
		touchStarted = false;				
					
		countDown.SetActive(true);

        if(GameController.instance.isSoundEnabled)
        {
		GameController.instance.audio.PlayOneShot(audioGo);
		}			
		
		countDown.transform.localPosition = new Vector3 (0, 0.57f, countDown.transform.localPosition.z);
		countDown.transform.renderer.material.color = new Color (1,1,1,0);
		countDown.transform.localScale = new Vector3 (2, 2, countDown.transform.localScale.z);
		iTween.ScaleTo(countDown, iTween.Hash("x",1,"y",1 ,"time",0.1f,"easeType", iTween.EaseType.linear));	
		iTween.FadeTo(countDown, iTween.Hash("alpha",1 ,"time", 0.1f));
		// Must run before the Invoke below, which reads the new delayspeed.
		getBladeSpeed();			
		
		
		// This tween's onComplete only hides the Go sprite; the drop itself is scheduled by the
		// Invoke.
		iTween.ScaleTo(countDown, iTween.Hash("x", 0.5f, "y", 0.5f ,"time",0.15f, "delay",0.1f,"easeType", iTween.EaseType.linear, "onComplete","bladeFallAnimation1", "oncompletetarget", gameObject));			
		Invoke("bladeFallAnimation",delayspeed);
	}
	
	void bladeFallAnimation1()
	{
		countDown.SetActive(false);
	}
	
	/// <summary>
	/// Animator-driven countdown: shows up to three sprites while fingerDown holds, then after a
	/// random delay the Go sprite, clears touchStarted and starts the drop; the loop breaks as soon
	/// as the finger is lifted.
	/// </summary>
	IEnumerator Animate321()
	{
		img321Go.GetComponent<Animator>().SetBool("StopAll", false);
        img321Go.GetComponent<Animator>().ResetTrigger("Stop");
		print ("bladeFallSpeed : " + bladeFallSpeed);
		int count = 0;		
		
		while(count < 3)
		{
			if(fingerDown)
			{
                if (RetryBloodFlag)
                {
                    img321Go.sprite = Bloodsprites321Go[counter];
                }
                else
                {
                    img321Go.sprite = sprites321Go[counter];
                }
				
				img321Go.GetComponent<Animator>().SetTrigger("ScaleAnim");

				yield return new WaitForSeconds(img321Go.GetComponent<Animator>().GetCurrentAnimationClipState(0).Length);
				img321Go.GetComponent<Animator>().SetTrigger("Stop");
				
				if(count == 2 && fingerDown)
				{
					float randomDelay = UnityEngine.Random.Range(GoAnimRandomDelay_Min, GoAnimRandomDelay_Max);
		
					yield return new WaitForSeconds(randomDelay);
					
					img321Go.sprite = sprites321Go[count + 1];
					
					img321Go.GetComponent<Animator>().SetTrigger("CallGoAnim");
					touchStarted = false;
					yield return new WaitForSeconds(0.2f);
					StartCoroutine("bladeFallAnimation");
				}
			}
			else
			{
				break;
			}
			count++;
		}		
	}
	
	/// <summary>
	/// Drops the blade to y -4 with a quartic ease-in over bladeFallSpeed seconds; its onComplete
	/// calls bladeBounceAnimation, which decides the outcome.
	/// </summary>
	void bladeFallAnimation()
	{
		if(GameController.instance.isSoundEnabled)
		{
			imgBlade.audio.Play();
		}
		iTween.MoveTo(imgBlade, iTween.Hash("y",-4,"time",bladeFallSpeed,"oncomplete","bladeBounceAnimation","oncompletetarget",gameObject,"easetype", iTween.EaseType.easeInQuart));
	}
    /// <summary>
    /// Chooses this round's fall time and Go-to-drop delay from successCount. Rounds with
    /// successCount 0 and 1 use fixed minimums of 0.18 and 0.16 with the current maxima; at 2 the
    /// Constants minimums come back. For example, at successCount 0 the fall time is a random value
    /// between 0.18 and the parsed SawBSpeedMax.
    /// </summary>
    void getBladeSpeed()
    {
		if(successCount <2)
		{
			
			BSpeedMin = "0.18";
			GoMin = "0.16";
			bladeFallSpeed =  UnityEngine.Random.Range(float.Parse(BSpeedMin, CultureInfo.InvariantCulture),float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture));
        	delayspeed = UnityEngine.Random.Range(float.Parse(GoMin, CultureInfo.InvariantCulture), float.Parse(SawGoMax, CultureInfo.InvariantCulture));
		}
		else
		{
			if(successCount == 2)
			{
				BSpeedMin = Constants.BSpeedMin;
				GoMin = Constants.GoMin;
			}
        	bladeFallSpeed = UnityEngine.Random.Range(float.Parse(BSpeedMin, CultureInfo.InvariantCulture), float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture));
        	delayspeed = UnityEngine.Random.Range(float.Parse(GoMin, CultureInfo.InvariantCulture), float.Parse(SawGoMax, CultureInfo.InvariantCulture));
			
		}
		
		// Integer Random.Range excludes its maximum, so this picks case 0, 1 or 2 of the switch
		// below.
		int rangeToNarrow = UnityEngine.Random.Range(0,3);
		bool narrowRangeFlag = true;
		bool superSpeedFlag = true;
		// When successCount is a multiple of both narrowEvery and superSpeedEvery, a coin flip lets only one of
		// the two adjustments below run. For example, with narrowEvery 2 and superSpeedEvery 4, round 4 either
		// tightens the ranges or resets to the minimums, never both.
		if(successCount > 0 && successCount%narrowEvery == 0 && successCount%superSpeedEvery == 0)
		{
			int coinFlip = UnityEngine.Random.Range(0,2);
			if(coinFlip == 0)
			{
				superSpeedFlag = false;
			}
			else
			{
				narrowRangeFlag = false;
			}
		}
		// Every narrowEvery successes one or both upper bounds shrink by a fixed step, and each stops
		// once it reaches its floor constant. Case 0 prefers the fall time and case 1 prefers the
		// delay; each falls back to the other bound once its own has reached the floor.
		if(successCount > 0 && successCount%narrowEvery == 0 &&  narrowRangeFlag)
		{
			switch(rangeToNarrow)
			{
				case 0:
				{
					if(float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture) > float.Parse(Constants.SawBSpeedMaxToMin, CultureInfo.InvariantCulture))
					{
						SawBSpeedMax = (float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture)-Constants.BSpeedMinus).ToString(CultureInfo.InvariantCulture);
					}
					else
					if(float.Parse(SawGoMax, CultureInfo.InvariantCulture)>float.Parse(Constants.SawGoMaxToMin, CultureInfo.InvariantCulture))
					{
						SawGoMax = (float.Parse(SawGoMax, CultureInfo.InvariantCulture)-Constants.GoMinus).ToString(CultureInfo.InvariantCulture);
					}
					break;
				}
				case 1:
				{
					if(float.Parse(SawGoMax, CultureInfo.InvariantCulture) > float.Parse(Constants.SawGoMaxToMin, CultureInfo.InvariantCulture))
					{
						SawGoMax = (float.Parse(SawGoMax, CultureInfo.InvariantCulture)-Constants.GoMinus).ToString(CultureInfo.InvariantCulture);
					}
					else
					if(float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture) > float.Parse(Constants.SawBSpeedMaxToMin, CultureInfo.InvariantCulture))
					{
						SawBSpeedMax = (float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture)-Constants.BSpeedMinus).ToString(CultureInfo.InvariantCulture);
					}
					break;
				}
				// Case 2 shrinks both bounds in the same round, each only while it is above its
				// floor.
				case 2:
				{
					if(float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture) > float.Parse(Constants.SawBSpeedMaxToMin, CultureInfo.InvariantCulture))
					{
						SawBSpeedMax = (float.Parse(SawBSpeedMax, CultureInfo.InvariantCulture)-Constants.BSpeedMinus).ToString(CultureInfo.InvariantCulture);
					}
					if(float.Parse(SawGoMax, CultureInfo.InvariantCulture) > float.Parse(Constants.SawGoMaxToMin, CultureInfo.InvariantCulture))
					{
						SawGoMax = (float.Parse(SawGoMax, CultureInfo.InvariantCulture)-Constants.GoMinus).ToString(CultureInfo.InvariantCulture);
					}
					break;
				}
			}
		}
		// Every superSpeedEvery successes the round uses the minimum fall time and delay instead of
		// random values within the range.
		if(successCount > 0 && successCount%superSpeedEvery == 0 && superSpeedFlag)
		{
			bladeFallSpeed = float.Parse(BSpeedMin, CultureInfo.InvariantCulture);
			delayspeed = float.Parse(GoMin, CultureInfo.InvariantCulture);
		}
    }
	/// <summary>
	/// Runs when the blade reaches the bottom. A held finger is a cut: the blade lifts 5 units,
	/// blood shows, showBlood ends the round a second later, and the device vibrates with two cut
	/// sounds 0.1 s apart. A lifted finger is a success: spark sound, sparks shown, score counted
	/// up, and a zero-distance ping-pong tween whose only effect is calling bladeBounceComplete.
	/// </summary>
	IEnumerator bladeBounceAnimation()
	{
		redCircle.SetActive(false);
		
		if(fingerDown)
		{
			RetryBloodFlag = true;
			bladeYPosition = originalBladePosition;
			
			StartCoroutine("showBlood");
			iTween.MoveBy(imgBlade, iTween.Hash("y",5,"time",0.5f, "easeType", iTween.EaseType.linear, "onComplete","disableDust", "oncompletetarget", gameObject));	
			
		
			GamePlayController.instance.vibrate();
			if(GameController.instance.isSoundEnabled)
            {
			GameController.instance.audio.PlayOneShot(audioFingerCut_1);
			yield return new WaitForSeconds(0.1f);			
			GameController.instance.audio.PlayOneShot(audioFingerCut_2);			
			yield return new WaitForSeconds(0.1f);		
			}
		}
		else
		{
            if(GameController.instance.isSoundEnabled)
            {
			GameController.instance.audio.PlayOneShot(audioSparkSound);	
			}
			// successCount counts earlier cleared drops and rises only in bladeStop, so 4 here
			// means the fifth clear in the run.
			if(successCount == 4)
			{		  
				PlayGameServices.unlockAchievement("YOUR_SAW_ACHIEVEMENT_ID",true);
				
			}			
			wielding.SetActive(true);			
			
			StartCoroutine("scoreUpdate");
			
			
			iTween.MoveBy(imgBlade, iTween.Hash("y",0,"time",0.2f, "loopType", iTween.LoopType.pingPong, "onComplete","bladeBounceComplete", "oncompletetarget", gameObject));		
		}
	}
	/// <summary>
	/// Leaves the blood visible for one second before the game over, unless a game over window
	/// already exists.
	/// </summary>
	IEnumerator showBlood()
	{
		blood.SetActive(true);							
		yield return new WaitForSeconds(1f);
		
		if(GameObject.Find("gameOver_Ios") == null)
		{
			this.gameOver();
		}
	}
	
	/// <summary>
	/// Adds this drop's points, which calculateScore derives from the fall time, updates and saves
	/// the best score, then counts the shown score up in growing steps every 0.1 s.
	/// </summary>
	IEnumerator scoreUpdate()
	{		
		int totalScore = score + GamePlayController.instance.calculateScore(bladeFallSpeed);		
		// Integer division: each tick the count-up step grows by a thirtieth of the total.
		int incrementalValue = totalScore /30;
		
		if(bestScore < totalScore)
		{	
            // The ribbons and sound appear at most once per run, and never in a run that began
            // with a best score of 0, because that branch also clears the flag.
            if (highScoreRibbonFallFlag && bestScore != 0)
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
			else
			if(bestScore == 0)
			{
				highScoreRibbonFallFlag = false;
			}
			bestScore = totalScore;	
			
			PlayerPrefs.SetInt("SawBestScore", bestScore);
			GameDataManager.instance.setlevelDataField("bestScore", 2, bestScore);
		}
		
		
		
		// Example with a total of 300 and an increment of 10: shown values are 0, 10, 30, 60, 100,
		// 150, 210, 280; then 280 plus step 70 reaches the total, the loop breaks, and the lines
		// after it replace the overshoot text with 300 in the same frame.
		int step = 0;

		
		while(score < totalScore)
		{


			score += step;
			txtScore.text = score.ToString();
			
			if(score+step >= totalScore){
				
				txtScore.text = (score+step).ToString(); 
				break;
			}
			
			yield return new WaitForSeconds(0.1f);
			step+=incrementalValue;

		}
		
		score = totalScore;
		txtScore.text = score.ToString();
		txtBestScore.text = bestScore.ToString();
		

		// Unlocks the mode stored at level index 3 once the run's score reaches the threshold,
		// only while its status is still 0 or lower.
		if(score >= GamePlayController.unlockWrecklessModeScore &&  int.Parse(GameDataManager.instance.getlevelDataField(3, "status")) <= 0)
		{
			unlockMode();			
		}
		
	}
	
	/// <summary>
	/// Marks the mode unlocked, builds the banner text by replacing ### in the localized template
	/// with the mode name, and slides the banner down; completeUnlockAnimation slides it back up
	/// after 0.5 s and destroyBanner removes it.
	/// </summary>
	void unlockMode()
	{		
		GameDataManager.instance.setlevelDataField(3, 1);		
		print("Unlocked Fun Mode.....");
		unlockBanner = GameController.instance.SpawnUIScreenFromResources("Prefabs/Popups/UnlockBanner", true);
		unlockBanner.transform.localPosition = new Vector3(unlockBanner.transform.localPosition.x ,unlockBanner.transform.localPosition.y ,-96);
		GameObject popUp_UnlockBanner = unlockBanner.transform.FindChild("PopUpUnlockBanner").FindChild("Text_UnlockBanner").gameObject;
		UnityEngine.UI.Text text = popUp_UnlockBanner.GetComponent<UnityEngine.UI.Text>();
		string bannerText = LocaleManager.instance.GetLocaleString("Text_UnlockModeBanner");
		bannerText = bannerText.Replace("###", LocaleManager.instance.GetLocaleString("Text_FunMode"));
		text.text = bannerText;
		// The slide is scaled by UIAspectManager's Y multiplier, and the return slide uses the
		// same amount so the banner ends where it started.
		iTween.MoveBy(unlockBanner,
			          iTween.Hash("y", -0.62f * UIAspectManager.instance.AspectMultiplier_Y,
			                      "time", 1f,
			                      "easeType", iTween.EaseType.linear,
			                      "onComplete", "completeUnlockAnimation",
			                      "onCompleteTarget", this.gameObject));
	}
	
	void completeUnlockAnimation()
	{
		iTween.MoveBy(unlockBanner,
			          iTween.Hash("y", 0.62f * UIAspectManager.instance.AspectMultiplier_Y,
			                      "time", 0.5f, "delay", 0.5f,
			                      "easeType", iTween.EaseType.linear,
			                      "onComplete", "destroyBanner",
			                      "onCompleteTarget", this.gameObject));
	}
	
	void destroyBanner()
	{
		Destroy(unlockBanner);
		unlockBanner = null;
	}
	
	/// <summary>
	/// Counts bounce callbacks: calls that see 0, 1 and 2 just increment, and the fourth call,
	/// seeing 3, resets the count and sends the blade back up.
	/// </summary>
	void bladeBounceComplete()
	{
		if(bladeStopCount%3 == 0 && bladeStopCount !=0) 
		{
			bladeStopCount= 0;
			bladeReverseAnimation();
		}
		else
		{
			bladeStopCount++;
		}
		
		
	}
	/// <summary>
	/// Moves the blade to bladeYPosition over 0.5 s and then calls bladeStop; the saw's looping
	/// spin is replaced by a single 30 degree turn over one second.
	/// </summary>
	void bladeReverseAnimation()
	{
		if(GameController.instance.isSoundEnabled)
		{
			GameController.instance.audio.PlayOneShot(audioSawEnd);
			saw.transform.audio.Stop();
		}
		iTween.MoveTo(imgBlade, iTween.Hash("y",bladeYPosition,"time",0.5f,"easeType", iTween.EaseType.linear,"onComplete","bladeStop","oncompletetarget",gameObject));
		iTween.Stop(saw);
		iTween.RotateBy(saw, iTween.Hash("z", 30,"EaseType","linear","time",1f));
	}
	
	/// <summary>
	/// Ends a successful round: starts the get-ready sequence for the next press and increments
	/// successCount.
	/// </summary>
	void bladeStop()
	{
		iTween.Stop(imgBlade);
		
		StartCoroutine("getReadyAnimation");
		
		successCount++;
		
		// Every second success lowers the rest height by 0.2 while it is at least 0.23: 2.7
		// becomes 2.5 at success 2 and 2.3 at success 4, down to about 0.1 at success 26, where it
		// stops.
		if(successCount%2 == 0 && successCount !=0 && bladeYPosition >= 0.23f)
        {
            bladeYPosition -= 0.2f;
			Debug.LogError("successCount : " + successCount + " : bladeYPosition : " + bladeYPosition);
        }
		
		
	}
	
	/// <summary>
	/// Slides the get ready sprite in from x 7 to the center over 0.25 s and, after 0.5 s, off to
	/// the left; one second after it starts, presses are allowed again so the next hold can begin.
	/// It runs after each success and on retry.
	/// </summary>
	IEnumerator getReadyAnimation()
	{
        if(GameController.instance.isSoundEnabled)
        {
		GameController.instance.audio.PlayOneShot(audioGetReady);
		}
        if (RetryBloodFlag)
        {
            spriteRendererCountDown.sprite = BloodSpriteCountGetReady;
        }
        else
        {
            spriteRendererCountDown.sprite = SpriteCountGetReady;
        }
		countDown.SetActive(true);
		countDown.transform.localPosition = new Vector3 (7, countDown.transform.localPosition.y, countDown.transform.localPosition.z);;
		countDown.transform.localScale = new Vector3 (1, 1, countDown.transform.localScale.z);
		// Restores full alpha, since the countdown and Go tweens leave the sprite faded out.
		countDown.transform.renderer.material.color = new Color (countDown.transform.renderer.material.color.r, countDown.transform.renderer.material.color.g,countDown.transform.renderer.material.color.b,1f);
		
		iTween.MoveBy(countDown, iTween.Hash ("x", -7, "time", 0.25f, "easeType", iTween.EaseType.linear, "onComplete","getReadyEndAnimation","oncompletetarget",gameObject, "ignoreTimeScale", true));					
		iTween.MoveBy(countDown, iTween.Hash ("x", -7, "time", 0.25f, "easeType", iTween.EaseType.linear,"delay",0.5f));	
		
		
		yield return new WaitForSeconds(1.0f);
		allowTouch = true;	
		GameController.instance.isTouchAvailable=true;
		
		iTween.Stop(saw);
		
		iTween.RotateBy(saw, iTween.Hash("z", 30,"EaseType","linear","time",1f));
		iTween.Stop(saw);
	}
	
	/// <summary>
	/// Sets only the alpha of the 3-2-1 sprite and keeps its color white.
	/// </summary>
	void OnOpacityUpdate(float opacity)
	{
		
		img321Go.color = new Color(1,1,1,opacity);		
		
	}
	
	IEnumerator lightsOnAnimation()
	{
		yield return new WaitForSeconds(1.4f);
		
		
	}
	
	/// <summary>
	/// Leaving the app during a countdown ends the round after 0.1 s; leaving while idle, with no
	/// pause or game over window open, opens the pause dialog the same way the pause button does.
	/// During the drop touchStarted and allowTouch are both false, so neither branch runs.
	/// </summary>
	private void OnApplicationPause(bool pause)       
    {
		if(pause && touchStarted)
		{
			Invoke("gameOver", 0.1f);
		}
        else if (pause && allowTouch && !GameController.instance.isGamePaused && (GameObject.Find("Pause") == null) && (GameObject.Find("gameOver_Ios") ==null) && allowTouch)
        {           
            allowTouch = false;
            GameController.instance.isTouchAvailable = true;
            StartCoroutine("enableClick");
            GameController.instance.DisableTouchForDelay(1.5f, true);
            Invoke("showPauseDialog", 0.5f);
           
        }        
        
    }
}
