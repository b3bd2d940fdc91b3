// Stand-in for the touch plugin's Gesture event hub: raises the touch, mouse and drag events that BasicDetector reports.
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

    static Vector2 lastPos;

    // Called by BasicDetector from the frame's touches, or the mouse when no finger is down.
    public static void OnTouchDown(Vector2 pos)
    {
        lastPos = pos;
        if (onTouchDownE != null)
        {
            onTouchDownE(pos);
        }
    }

    public static void OnTouchUp(Vector2 pos)
    {
        if (onTouchUpE != null)
        {
            onTouchUpE(pos);
        }
    }

    // A held touch or mouse button that moved since the last frame is a drag.
    public static void OnTouch(Vector2 pos)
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

    public static void OnMouse1Down(Vector2 pos)
    {
        lastPos = pos;
        if (onMouse1DownE != null)
        {
            onMouse1DownE(pos);
        }
    }

    public static void OnMouse1Up(Vector2 pos)
    {
        if (onMouse1UpE != null)
        {
            onMouse1UpE(pos);
        }
    }

    public static void OnMouse1(Vector2 pos)
    {
        OnTouch(pos);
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
}
