/*
 * Pauses the game through GameController.isGamePaused while this object is enabled and unpauses on
 * disable. Its button closes the window via the shared close action.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpInstructions : MonoBehaviour
{
	void OnEnable()
	{
		GameController.instance.isGamePaused = true;
	}

	void OnDisable()
	{
		GameController.instance.isGamePaused = false;
	}
	#region Button Triggers

	public void OnHelpInstructionsPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.OnCloseButtonPressed();
		}
	}
	#endregion Button Triggers
}
