/*
 * Animates a popup window in and out with iTween. On enable, PopupBox slides in from x 7 and the
 * backlay fades in over 0.4 s. RemoveThisWindow fades the backlay out and slides the box to x -7,
 * and OnTransitionComplete destroys the window when the slide ends. Without a PopupBox, or with
 * the remove transition turned off, the window is simply destroyed after transitionEndDelay. When
 * Time.timeScale is zero or below, both directions drop their delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WindowTransition1 : MonoBehaviour {

	// Window transition's properties
	public float transitionStartDelay;
	public float transitionEndDelay;
	/// <summary>
	/// The window object that slides; without it, no slide runs on open and removal falls back to a
	/// delayed Destroy.
	/// </summary>
	public GameObject PopupBox;
	public Image WindowBackLay;
	public bool doRequireBackLay = true;
	public bool doAddInitTransition = true;
	public bool doAddRemoveTransition = true;
    public bool doRemoveBackLayOnDestroy = true;

	void OnEnable () {
		if (doAddInitTransition && PopupBox) {
			AddWindowInitTransition (transitionStartDelay);
		}
	
		if (doRequireBackLay) 
        {
			ActivateWindowBackLay (transitionStartDelay);
		}
	}
	
	void OnDisable () {

	}

	public void RemoveThisWindow () {
		if (doAddRemoveTransition) {
			if (WindowBackLay != null) {
				DeactivateWindowBackLay (transitionEndDelay);	
			}

			if (PopupBox != null) {
				AddWindowRemoveTransition (transitionEndDelay);
			} else {
				Destroy (gameObject, transitionEndDelay);
			}
		} else {
			Destroy (gameObject, transitionEndDelay);
		}
	}

	private void ActivateWindowBackLay (float delay) {
		if (WindowBackLay) {
			WindowBackLay.gameObject.SetActive (true);
			
			// Backlay gradual transition using animation
			WindowBackLay.color = new Color (0, 0, 0, 0);
			// With the game paused (timeScale 0 or below), the delay becomes 0 so the fade starts
			// at once.
			bool ignoreTimeScale = (Time.timeScale <= 0 ? true : false);
			ignoreTimeScale = true;
			delay = (Time.timeScale <= 0 ? 0 : delay);
			// Updating and tweening background alpha and to be used during back Lay gradual transitions and removal window transition also
			iTween.ValueTo (WindowBackLay.gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f, "delay", delay, "time", 0.4f, 
			                                        "easetype", "linear", "onupdate", "OnWindowBackOpacityUpdate", "onupdatetarget", gameObject,
			                                        "ignoretimescale", ignoreTimeScale));
		}
	}

	private void DeactivateWindowBackLay (float delay) {
		if (WindowBackLay) {
			// The reverse fade starts at 0.8 alpha, the value the forward fade reaches at opacity
			// 1 (1 − 0.2).
			WindowBackLay.color = new Color (0, 0, 0, 0.8f);
			bool ignoreTimeScale = (Time.timeScale <= 0 ? true : false);
			delay = (Time.timeScale <= 0 ? 0 : delay);

			// Backlay gradual transition in reverse order using animation
			iTween.ValueTo (WindowBackLay.gameObject, iTween.Hash ("from", 1.0f, "to", 0.0f, "delay", delay, "time", 0.4f, 
			                                        "easetype", "linear", "onupdate", "OnWindowBackOpacityUpdate", "onupdatetarget", gameObject,
			                                        "oncompletetarget", gameObject, "ignoretimescale", ignoreTimeScale));

		}
	}

	/// <summary>
	/// Called each tween step with a value between 0 and 1. It needs a CanvasGroup on this object
	/// and sets the window's alpha to the value. The backlay stays 0.2 lower, so at 1 the window is
	/// fully opaque while the backlay is 0.8.
	/// </summary>
	void OnWindowBackOpacityUpdate (float opacity) {
		transform.GetComponent<CanvasGroup> ().alpha = opacity;
		WindowBackLay.color = new Color (0, 0, 0, opacity - 0.2f);
	}

	public void AddWindowInitTransition (float delay) {
		bool ignoreTimeScale = (Time.timeScale <= 0 ? true : false);
		delay = (Time.timeScale <= 0 ? 0 : delay);
		ignoreTimeScale = true;
		
		// Adding animation to popup box
		iTween.MoveFrom (PopupBox, iTween.Hash ("x", 7, "y", 0, "time", 0.4f, "delay", delay, 
												"easeType", iTween.EaseType.easeOutBack, "ignoretimescale", ignoreTimeScale));
	}

	/// <summary>
	/// This overload lets the caller pass its own iTween parameters instead of the fixed slide.
	/// </summary>
	public void AddWindowInitTransition (Hashtable hs) {
		iTween.MoveTo (PopupBox, hs);
	}
	
	public void AddWindowRemoveTransition (float delay) {
		bool ignoreTimeScale = (Time.timeScale <= 0 ? true : false);
		delay = (Time.timeScale <= 0 ? 0 : delay);
		ignoreTimeScale = true;

		// Adding animation to popup box
		iTween.MoveTo (PopupBox, iTween.Hash ("x", -7, "y", 0, "time", 0.4f, "delay", delay, 
                                              "easeType", iTween.EaseType.easeInBack, 
                                              "oncomplete", "OnTransitionComplete", "oncompletetarget", gameObject, 
                                              "oncompleteparams", gameObject, "ignoretimescale", ignoreTimeScale));
	}

	public void AddWindowRemoveTransition (Hashtable hs) {
		iTween.MoveTo (PopupBox, hs);
	}
	
	/// <summary>
	/// Receives this window's GameObject through oncompleteparams and destroys the whole window
	/// once the slide-out ends.
	/// </summary>
	void OnTransitionComplete (GameObject thisObject) {
		Destroy (thisObject);
	}
}
