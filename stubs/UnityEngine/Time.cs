// Stand-in for Unity's Time (engine stand-in: a simulated clock that EngineHost advances one fixed frame at a time).
namespace UnityEngine
{
    public static class Time
    {
        internal static float delta;
        internal static float scale = 1f;
        internal static int frames;

        public static float deltaTime
        {
            get { return delta; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)EngineHost.unscaledTime; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public static int frameCount
        {
            get { return frames; }
        }
    }
}
