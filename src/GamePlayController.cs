/*
 * Runs a single gameplay controller. It keeps the current game mode, score multiplier and unlock
 * thresholds in static fields, and it reads the saved vibration setting at startup. While it is
 * enabled it listens for touch and mouse-button events. A press is raycast through the UI camera,
 * and a hit on the template button is handled after a half-second delay. It also turns blade speed
 * into a score, where a slower blade earns more, and it resizes RectTransforms about their pivot.
 */
using P31RestKit;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Game play controller class - handle all the gameplay input events/custom data updates and etc.
/// </summary>
public class GamePlayController : MonoBehaviour
{

    public const int ENERGYSTART_LEVEL = 1; // initial level of app when project loads first time

    #region - Game modes
    public enum GameMode
    {
        GUILLITION_MODE = 1,
        SAW_MODE = 2,
        SURVIVAL_MODE = 3,
        RAPIDFORECE_MODE = 4,
        TRANSFORMER_MODE = 5,
        BE_A_KILLER_MODE = 6,
        WRECKLESS_MODE = 7
    }


    #endregion

    #region - Static Variables

    /// <summary>
    /// Static, so the chosen mode is shared across scenes and instances.
    /// </summary>
    public static GameMode CurrentGameMode = GameMode.GUILLITION_MODE;

    /// <summary>
    /// Used as a factor by both score methods.
    /// </summary>
    public static int SCORE_MULTIPLIER = 1;

    public static int unlockSawModeScore = 1500;
    public static int unlockWrecklessModeScore = 2000;
    public static int unlockFingooMode = 2500;
    #endregion

    #region - Static Variables - Power Score
    public static int rapidForce_Value = 200000;
    public static int transformer_value = 500000;
    public static int be_a_killer_value = 1500000;
    #endregion

    #region - Instance Variables

    public int current_helmet_weapon = 0;
    public int helmetHealth = 0;
    public int current_health_power = 0;
    #endregion

    #region - Public Variables

    public static GamePlayController instance;
    public bool VIBRATE_STATUS = true;
    public float survival_dealy = 0.5f;

    public int currentcharacter = 1;
    public int currenrCharacterHealth = 2;

    #endregion


    private void Awake()
    {

        // The first instance becomes the shared one, and any later copy destroys its GameObject.
        // The copy still reads the vibration setting below before it is gone.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        // checking device vibration status

        if (PlayerPrefs.GetInt("vibrate_Status", 1) == 1)
        {
            // The preference defaults to 1 when it has never been saved, so vibration starts on.
            VIBRATE_STATUS = true;
        }
        else
        {
            VIBRATE_STATUS = false;
        }


    }

    /// <summary>
    /// Each handler added here is removed in OnDisable, so a disabled or destroyed controller gets
    /// no gesture callbacks.
    /// </summary>
    void OnEnable()
    {
        Gesture.onTouchDownE += OnTouchDownEvent;

        Gesture.onMouse1DownE += OnTouchDownEvent;

        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;


    }
    void OnDisable()
    {
        Gesture.onTouchDownE -= OnTouchDownEvent;
        Gesture.onMouse1DownE -= OnTouchDownEvent;

        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;


    }
    private void OnTouchDownEvent(Vector2 pos)
    {
        #region - UI Template Scene

        Ray touchRay = GameController.instance.UICamera.ScreenPointToRay(pos);
        // Casts only 10 units along the ray from the screen point into 2D colliders.
        RaycastHit2D hit2D = Physics2D.Raycast(touchRay.origin, touchRay.direction, 10f);
        if (hit2D.collider != null)
        {
            //// add game play UI buttons here


            if (hit2D.collider.name == "btn-Template")
            {
                if (GameController.instance.isTouchAvailable)
                {

                    // Locks touch for the same 0.5 s as the Invoke delay below, so the button
                    // cannot fire twice in that time.
                    GameController.instance.DisableTouchForDelay(0.5f, true);

                    GameController.instance.AddButtonTouchEffect(hit2D.transform);

                    // Invoke looks up the method by its name string, so renaming
                    // OnTemplateButtonPressed breaks this call without a compile error.
                    Invoke("OnTemplateButtonPressed", 0.5f);
                }

            }
        }
        #endregion
    }
    private void OnTouchUpEvent(Vector2 pos)
    {

    }


    private void OnTemplateButtonPressed()
    {
    }

    public void vibrate()
    {
        if (VIBRATE_STATUS)
        {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// calculateScore the in saw mode and normal mode
    /// </summary>
    public int calculateScore(float bladeSpeed)
    {
        // The quotient is truncated before it is multiplied. Blade speed 0.3 gives 35/0.3 =
        // 116.67, which becomes 116, and with multiplier 2 the score is 232.
        return (int)(35f / bladeSpeed) * SCORE_MULTIPLIER;

    }

    // only for reckless game mode
    public int calculateWrecklessScore(float bladeSpeed)
    {
        // For example, speed 0.4 gives 100/0.4 = 250, times the multiplier.
        return (int)(100f / bladeSpeed) * SCORE_MULTIPLIER;

    }


    public void SetSize(RectTransform trans, Vector2 newSize)
    {
        Vector2 oldSize = trans.rect.size;
        Vector2 deltaSize = newSize - oldSize;
        // The size change is split across both edges by the pivot. Growing the width from 100 to
        // 150 with pivot x 0.5 moves offsetMin.x down 25 and offsetMax.x up 25, so the pivot point
        // stays in place.
        trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
        trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
    }

    public void SetWidth(RectTransform trans, float newSize)
    {
        // Keeps the current height and changes only the width.
        SetSize(trans, new Vector2(newSize, trans.rect.size.y));
    }

    public void SetHeight(RectTransform trans, float newSize)
    {
        SetSize(trans, new Vector2(trans.rect.size.x, newSize));
    }

}
