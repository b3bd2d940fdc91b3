// Stand-in for Unity UI's Image (engine stand-in, keeps its sprite).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;

        // Sprites here carry no pixels, so there is no native size to take.
        public void SetNativeSize()
        {
        }
    }
}
