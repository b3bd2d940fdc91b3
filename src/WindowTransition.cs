/*
 * Animates a popup window in and out with iTween. When enabled it slides the popup in from a
 * horizontal offset and fades a black backdrop up to 80% opacity. RemoveThisWindow reverses both
 * and then destroys the window. The destroy comes from the slide-out tween's completion callback,
 * or from a timed Destroy when there is no popup to slide.
 */
using UnityEngine;
using System.Collections;

public class WindowTransition : MonoBehaviour
{
    /// <summary>
    /// Seconds to wait before the show tweens start; transitionEndDelay does the same for the hide
    /// tweens or the timed destroy.
    /// </summary>
    public float transitionStartDelay;
    public float transitionEndDelay;

    public GameObject PopupBox;
    public UnityEngine.UI.Image WindowBackLay;
    public bool doRequireBackLay = true;
    public bool doAddInitTransition = true;
    public bool doAddRemoveTransition = true;
    public bool doRemoveBackLayOnDestroy = true;

	void OnEnable ()
    {
        // PopupBox uses Unity object truthiness, so an unassigned or destroyed popup skips the
        // slide while the backdrop can still fade.
        if (doAddInitTransition && PopupBox)
        {
            AddWindowInitTransition(transitionStartDelay);
        }
        
        if (doRequireBackLay)
        {
            ActivateWindowBackLay(transitionStartDelay);
        }
	}

	void OnDisable ()
    {
	}

    public void RemoveThisWindow()
    {
        if (doAddRemoveTransition)
        {
            if (WindowBackLay != null)
            {
                DeactivateWindowBackLay(transitionEndDelay);
            }
            // With a popup, destruction waits for OnTransitionComplete, roughly transitionEndDelay
            // + 0.4 s later, instead of a fixed timer.
            if (PopupBox != null)
            {
                AddWindowRemoveTransition(transitionEndDelay);
            }
            else
            {
                Destroy(gameObject, transitionEndDelay);
            }
        }
        else
        {
            Destroy(gameObject, transitionEndDelay);
        }
    }

    void ActivateWindowBackLay(float delay)
    {
        if (WindowBackLay)
        {
            WindowBackLay.gameObject.SetActive(true);
            // Starting fully transparent stops the backdrop from showing at full opacity before
            // the first tween update.
            WindowBackLay.color = new Color(0, 0, 0, 0);

            bool ignore = Time.timeScale <= 0 ? true : false;
			ignore = true;
            // While paused (time scale zero or below) the delay is dropped, so the fade begins at
            // once; the tween itself runs on unscaled time.
            delay = Time.timeScale <= 0 ? 0 : delay;

            // ValueTo animates a number rather than the object: each frame it calls
            // OnWindowBackOpacityUpdate on this object with the current alpha, rising from 0 to
            // 0.8 over 0.4 s.
            iTween.ValueTo(WindowBackLay.gameObject, iTween.Hash("from", 0f, "to", .8f, "delay", delay, "time", .4f,
                                                   "easetype", "linear", "onupdate", "OnWindowBackOpacityUpdate", "onupdatetarget", gameObject, "ignoretimescale", ignore));
        }
    }

    void DeactivateWindowBackLay(float delay)
    {
        if (WindowBackLay)
        {
            WindowBackLay.color = new Color(0, 0, 0, .8f);

            bool ignore = Time.timeScale <= 0 ? true : false;
            delay = Time.timeScale <= 0 ? 0 : delay;

            iTween.ValueTo(WindowBackLay.gameObject, iTween.Hash("from", .8f, "to", 0f, "delay", delay, "time", .4f, "easetype", "linear",
                                                 "onupdate", "OnWindowBackOpacityUpdate", "onupdatetarget", gameObject,
                                                   "oncompletetarget", gameObject, "ignoretimescale", ignore));
        }
    }

    /// <summary>
    /// Tween update callback found by name; it keeps the backdrop black and changes only its alpha.
    /// </summary>
    void OnWindowBackOpacityUpdate(float opacity)
    {
        WindowBackLay.color = new Color(0, 0, 0, opacity);
    }

    public void AddWindowInitTransition(float delay)
    {
        bool ignore = Time.timeScale <= 0 ? true : false;
        delay = Time.timeScale <= 0 ? 0 : delay;
		ignore = true;
        // MoveFrom puts the popup at x = 7, y = 0 and eases it back to its placed position,
        // overshooting slightly with easeOutBack.
        iTween.MoveFrom(PopupBox, iTween.Hash("x", 7, "y", 0, "time", .4f, "delay", delay, "easeType", iTween.EaseType.easeOutBack, "ignoretimescale", ignore));
    }

    /// <summary>
    /// The caller supplies the whole iTween argument table, so no completion callback is added
    /// unless the table names one.
    /// </summary>
    public void AddWindowInitTransition(Hashtable hs)
    {
     iTween.MoveTo(PopupBox,hs);
    }

    public void AddWindowRemoveTransition(float delay)
    {
        bool ignore = Time.timeScale <= 0 ? true : false;
        delay = Time.timeScale <= 0 ? 0 : delay;
		ignore = true;

        // Slides the popup to x = -7 with easeInBack; on completion iTween calls
        // OnTransitionComplete with this window's game object, which destroys the window.
        iTween.MoveTo(PopupBox, iTween.Hash("x", -7, "y", 0, "time", .4f, "delay", delay, "easeType", iTween.EaseType.easeInBack, 
            "oncomplete", "OnTransitionComplete", "oncompletetarget", gameObject, "oncompleteparams", gameObject, "ignoretimescale", ignore));
    }
    public void AddWindowRemoveTransition(Hashtable hs)
    {
        iTween.MoveTo(PopupBox,hs);
    }

    void OnTransitionComplete(GameObject thisObject)
    {
        Destroy(thisObject);
    }

    
}
