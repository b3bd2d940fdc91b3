/*
 * Each frame, forwards every touch to Gesture's static handlers by phase. When there are no
 * touches, it emulates touches with the left and right mouse buttons instead.
 */
using UnityEngine;

public class BasicDetector : MonoBehaviour
{
	void  Start (){}

	void  Update ()
    {
		if ( Input.touchCount > 0 )
		{
			for ( int i = 0; i < Input.touches.Length; i++ )
			{
				Touch touch = Input.touches[i];
				if ( touch.phase == TouchPhase.Began )
				{
					Gesture.OnTouchDown( touch.position );
				}
				else if ( touch.phase == TouchPhase.Ended )
				{
					Gesture.OnTouchUp( touch.position );
				}
				else
				{
					// Moved, Stationary and Canceled phases all go here.
					Gesture.OnTouch( touch.position );
				}
			}

		}
		else if ( Input.touchCount == 0 )
		{
			// Touch mouse button emults.
			if ( Input.GetMouseButtonDown( 0 ) )
			{
				Gesture.OnMouse1Down( Input.mousePosition );
			}
			else if ( Input.GetMouseButtonUp( 0 ) )
			{
				Gesture.OnMouse1Up( Input.mousePosition );
			}
			else if ( Input.GetMouseButton( 0 ) )
			{
				Gesture.OnMouse1( Input.mousePosition );
			}

			// The right button is checked separately from the left, so both buttons can report in
			// the same frame.
			if ( Input.GetMouseButtonDown( 1 ) )
			{
				Gesture.OnMouse2Down( Input.mousePosition );
			}
			else if ( Input.GetMouseButtonUp( 1 ) )
			{
				Gesture.OnMouse2Up( Input.mousePosition );
			}
			else if ( Input.GetMouseButton( 1 ) )
			{
				Gesture.OnMouse2( Input.mousePosition );
			}
		}
	}
}
