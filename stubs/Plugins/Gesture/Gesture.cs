// Stand-in for the touch plugin's Gesture event hub: raises touch, mouse and drag events from UnityEngine.Input each frame.
using UnityEngine;

public class Gesture
{
    public delegate void TouchDownHandler(Vector2 pos);
    public delegate void TouchUpHandler(Vector2 pos);
    public delegate void Mouse1DownHandler(Vector2 pos);
    public delegate void Mouse1UpHandler(Vector2 pos);
    public delegate void DraggingHandler(DragInfo dragInfo);

    public static event TouchDownHandler onTouchDownE;
    public static event TouchUpHandler onTouchUpE;
    public static event Mouse1DownHandler onMouse1DownE;
    public static event Mouse1UpHandler onMouse1UpE;
    public static event DraggingHandler onDraggingE;

    // True once the engine feeds input every frame; the detector's calls are then already covered.
    static bool fedByEngine;
    static Vector2 lastPos;

    static Gesture()
    {
        EngineHost.PreUpdate += ReadInput;
    }

    static void ReadInput()
    {
        fedByEngine = true;
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began)
                {
                    RaiseTouchDown(touch.position);
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    RaiseTouchUp(touch.position);
                }
                else
                {
                    RaiseTouch(touch.position);
                }
            }
        }
        else
        {
            Vector2 pos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                RaiseMouse1Down(pos);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                RaiseMouse1Up(pos);
            }
            else if (Input.GetMouseButton(0))
            {
                RaiseTouch(pos);
            }
        }
    }

    // Called by BasicDetector; they only act when the engine does not already feed Gesture.
    public static void OnTouchDown(Vector2 pos)
    {
        if (!fedByEngine)
        {
            RaiseTouchDown(pos);
        }
    }

    public static void OnTouchUp(Vector2 pos)
    {
        if (!fedByEngine)
        {
            RaiseTouchUp(pos);
        }
    }

    public static void OnTouch(Vector2 pos)
    {
        if (!fedByEngine)
        {
            RaiseTouch(pos);
        }
    }

    public static void OnMouse1Down(Vector2 pos)
    {
        if (!fedByEngine)
        {
            RaiseMouse1Down(pos);
        }
    }

    public static void OnMouse1Up(Vector2 pos)
    {
        if (!fedByEngine)
        {
            RaiseMouse1Up(pos);
        }
    }

    public static void OnMouse1(Vector2 pos)
    {
        if (!fedByEngine)
        {
            RaiseTouch(pos);
        }
    }

    // No script listens to the second mouse button.
    public static void OnMouse2Down(Vector2 pos)
    {
    }

    public static void OnMouse2Up(Vector2 pos)
    {
    }

    public static void OnMouse2(Vector2 pos)
    {
    }

    static void RaiseTouchDown(Vector2 pos)
    {
        lastPos = pos;
        if (onTouchDownE != null)
        {
            onTouchDownE(pos);
        }
    }

    static void RaiseTouchUp(Vector2 pos)
    {
        if (onTouchUpE != null)
        {
            onTouchUpE(pos);
        }
    }

    static void RaiseMouse1Down(Vector2 pos)
    {
        lastPos = pos;
        if (onMouse1DownE != null)
        {
            onMouse1DownE(pos);
        }
    }

    static void RaiseMouse1Up(Vector2 pos)
    {
        if (onMouse1UpE != null)
        {
            onMouse1UpE(pos);
        }
    }

    // A held touch or mouse button that moved since the last frame is a drag.
    static void RaiseTouch(Vector2 pos)
    {
        if (pos == lastPos)
        {
            return;
        }
        lastPos = pos;
        if (onDraggingE != null)
        {
            onDraggingE(new DragInfo(pos));
        }
    }
}
