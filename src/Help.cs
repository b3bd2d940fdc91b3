/*
 * Closes a help screen through GameController, but only while touch is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class Help : MonoBehaviour
{
	#region Button Triggers
	
	public void OnCloseBtnPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.OnCloseButtonPressed();
		}
	}
	#endregion Button Triggers
}
