using UnityEngine;

/// <summary>
/// Shows how a window hooks gesture events and opens a popup from a button collider.
/// </summary>
public class WindowScriptTemplate : MonoBehaviour {

	// Initialization
	void OnEnable () {
		// Registering gesture control events
		Gesture.onTouchDownE 			+= OnTouchDownEvent;
		Gesture.onMouse1DownE 			+= OnTouchDownEvent;
		
		Gesture.onTouchUpE 				+= OnTouchUpEvent;
		Gesture.onMouse1UpE 			+= OnTouchUpEvent;
	}

	// On disabling
	void OnDisable () {

		// Unregistering gesture control events 
		Gesture.onTouchDownE 			-= OnTouchDownEvent;
		Gesture.onMouse1DownE 			-= OnTouchDownEvent;
		
		Gesture.onTouchUpE 				-= OnTouchUpEvent;
		Gesture.onMouse1UpE 			-= OnTouchUpEvent;		
	}

	/// <summary>
	/// Raises the touch down event.
	/// </summary>
	void OnTouchDownEvent (Vector2 pos) {
		// Checking the touch of the user for the template button
		Ray touchRay = GameController.instance.UICamera.ScreenPointToRay(pos);
		// Only 2D colliders within 10 units along the camera ray are hit.
		RaycastHit2D hit = Physics2D.Raycast(touchRay.origin, touchRay.direction, 10.0f);

		// Checking if the collider name
		if (hit.collider != null && hit.collider.name == "btn-Template") {
			
			if (GameController.instance.isTouchAvailable) {
				GameController.instance.DisableTouchForDelay (0.5f, true);
				GameController.instance.AddButtonTouchEffect (hit.transform);

				// Invoking the OnTemplateButtonPressed method
				Invoke ("OnTemplateButtonPressed", 0.5f);
			}
		}
	}
	
	/// <summary>
	/// Raises the touch up event.
	/// </summary>
	void OnTouchUpEvent (Vector2 pos) {

	}

	// On Template button pressed
	void OnTemplateButtonPressed () {

		GameObject templateWindow = GameController.instance.SpawnPrefabFromResources ("Prefabs/UI/Settings");
		GameController.instance.PushWindow (templateWindow);	
	}
}
