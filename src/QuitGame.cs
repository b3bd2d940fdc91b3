/*
 * Quits the application half a second after Yes, with touch disabled for that delay; No closes the
 * dialog only while touch is available.
 */
using UnityEngine;
using System.Collections;

public class QuitGame : MonoBehaviour {



	public void OnYesButtonPressed () {	

		GameController.instance.DisableTouchForDelay(0.5f,true);
		StartCoroutine ("onYes");

	}

	IEnumerator onYes()
	{
		yield return new WaitForSeconds(0.5f);
		Application.Quit();
	}

	public void OnNoBtnPressed()
	{
		if (GameController.instance.isTouchAvailable) {
			GameController.instance.OnCloseButtonPressed(true);
		}
	}
}
