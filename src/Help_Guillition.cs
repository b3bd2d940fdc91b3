/*
 * Shows a help overlay for the Guillition game. On enable, it picks localized text from
 * GamePlay_Guillition.instance.HelpCount, pauses the game and starts a finger animation. Disable
 * unpauses, and the button pops the top window from GameController and destroys it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Help_Guillition : MonoBehaviour
{
	public Text HelpText;
	public Image finger;
	public Sprite fingerimg;
	public Sprite fingerclick;

	void OnEnable()
	{
		// Only counts 2 and 3 change the text; any other count keeps the text already in HelpText.
		if(GamePlay_Guillition.instance.HelpCount == 2)
		{
			HelpText.text = LocaleManager.instance.GetLocaleString("Help_Guillition2");
		}
		else if(GamePlay_Guillition.instance.HelpCount == 3)
		{
			HelpText.text = LocaleManager.instance.GetLocaleString("Help_Guillition3");
		}
		GameController.instance.isGamePaused = true;	
		StartCoroutine(fingerAnim());
	}

	/// <summary>
	/// Each pass shows the click sprite for 0.5 s, then the normal sprite, then starts a new copy
	/// of itself, so one cycle lasts 1 s.
	/// </summary>
	IEnumerator fingerAnim()
	{
		yield return new WaitForSeconds(0.5f);
		finger.sprite = fingerclick;
		yield return new WaitForSeconds(0.5f);
		finger.sprite = fingerimg;
		StartCoroutine(fingerAnim());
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
			GameObject current = GameController.instance.PopWindow();		
			Destroy(current);
		}
	}
	#endregion Button Triggers
}
