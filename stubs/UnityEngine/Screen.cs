// Stand-in for Unity's Screen (engine stand-in: a fixed portrait screen of 720 x 1280 pixels unless set).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }
}
