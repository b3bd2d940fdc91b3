/*
 * Review closes the prompt, calls OpenApplicationReviewPage and closes a screen again 0.5 s later;
 * Close only dismisses the prompt.
 */
using UnityEngine;
using System.Collections;

public class ReviewGame : MonoBehaviour {


	public void OnReviewButtonPressed()
	{
		GameController.instance.OnCloseButtonPressed(true);
		GameController.instance.DisableTouchForDelay(0.5f,true);
		GameController.instance.OpenApplicationReviewPage ();
		StartCoroutine("OnYesClick");
	}

	/// <summary>
	/// Runs 0.5 s after the review page call, closing one more screen and blocking touch for
	/// another 0.5 s.
	/// </summary>
	IEnumerator OnYesClick()
	{
		yield return new WaitForSeconds (0.5f);
		GameController.instance.OnCloseButtonPressed (true);
		GameController.instance.DisableTouchForDelay(0.5f,true);
	}
	public void OnCloseBtnPressed()
	{
		if (GameController.instance.isTouchAvailable) {
			GameController.instance.OnCloseButtonPressed (true);
			GameController.instance.DisableTouchForDelay (0.5f, true);
		}
	}	
}
