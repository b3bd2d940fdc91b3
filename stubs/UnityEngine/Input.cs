// Stand-in for Unity's Input (engine stand-in: one finger, mirrored by mouse button 0, and keys, set by EngineHost per frame).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's TouchPhase also has Canceled, which this stub lacks.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        internal Vector2 pos;
        internal TouchPhase touchPhase;

        // There is only one finger.
        public int fingerId
        {
            get { return 0; }
        }

        public Vector2 position
        {
            get { return pos; }
        }

        public TouchPhase phase
        {
            get { return touchPhase; }
        }
    }

    public static class Input
    {
        internal static bool touching;
        internal static TouchPhase phase;
        internal static Vector2 touchPosition;
        internal static bool mouseDown;
        internal static bool mouseUp;
        internal static readonly List<KeyCode> keysDown = new List<KeyCode>();

        public static bool multiTouchEnabled = true;

        public static int touchCount
        {
            get { return touching ? 1 : 0; }
        }

        /// <summary>
        /// The index is ignored, and a touch is built even when touchCount is 0, whereas Unity
        /// throws for an index past the last touch.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            Touch t = new Touch();
            t.pos = touchPosition;
            t.touchPhase = phase;
            return t;
        }

        public static Touch[] touches
        {
            get { return touching ? new Touch[] { GetTouch(0) } : new Touch[0]; }
        }

        public static Vector3 mousePosition
        {
            get { return new Vector3(touchPosition.x, touchPosition.y, 0f); }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && touching && phase != TouchPhase.Ended;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }
}
