// Stand-in for Unity's immediate-mode GUI (engine stand-in: nothing is drawn; a button reports the click the host made).
namespace UnityEngine
{
    public static class GUI
    {
        public static Matrix4x4 matrix;

        // True once, during the OnGUI of the frame after EngineHost.ClickGui(text).
        public static bool Button(Rect position, string text)
        {
            return EngineHost.ConsumeGuiClick(text);
        }
    }
}
