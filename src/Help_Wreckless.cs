/*
 * Same overlay behaviour as the saw help: it pauses while enabled, and after 0.5 s it starts a
 * ping-pong rotation of finger to z 30 and, only if Arrow is assigned, a ping-pong move of Arrow
 * by (-0.25, 0.25). The button pops the top window and destroys it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Help_Wreckless : MonoBehaviour
{
	public Image finger;
	public Image Arrow;
	void OnEnable()
	{
		GameController.instance.isGamePaused = true;
		StartCoroutine(fingerAnim());
	}
	IEnumerator fingerAnim()
	{
		yield return new WaitForSeconds(0.5f);
        if(Arrow)
        {
            iTween.MoveBy(Arrow.gameObject, iTween.Hash("x", -0.25f, "y", 0.25f, "time", 0.5f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
        }
		iTween.RotateTo(finger.gameObject, iTween.Hash("z",30, "time", 1f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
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
