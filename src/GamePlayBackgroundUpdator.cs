using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class GamePlayBackgroundUpdator : MonoBehaviour 
{
	/// <summary>
	/// Picks one of five backgrounds from the level number, one per block of ten levels: level 7
	/// gives 1, level 23 gives 3, level 45 and above give 5.
	/// </summary>
	void Awake ()
	{
		int levelID = 1;
		int backgroundIndex = 0;
		bool success = int.TryParse(Constants.LevelNo, out levelID);

		// If LevelNo does not parse, the index stays 0 and the clamp below raises it to 1.
		if (success) 
			backgroundIndex = levelID / 10 + 1;

		backgroundIndex = Mathf.Clamp (backgroundIndex, 1, 5);

		// Loading the background sprite from resources folder
		// Resources Load can work if the image sprite is present inside the resources folder only
		// Sprite images will be stored in GamePlayBackgrounds folder under Resources folder
		// The name of the file will be "background-" + backgroundIndex
		// e.g. GamePlayBackgrounds/background-1
		// backgroundindex = 1 ..5

		if (backgroundIndex > 1) 
		{
			Sprite background = Resources.Load<Sprite>("GamePlayBackgrounds/background-" + backgroundIndex);

			// If the resource is missing, Load returns null and the renderer is left with no
			// sprite.
			GetComponent<SpriteRenderer> ().sprite = background;
		}
	}
}
