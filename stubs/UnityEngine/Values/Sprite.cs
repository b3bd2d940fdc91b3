// Stand-in for Unity's Sprite asset (engine stand-in, no pixels).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite();
        }
    }
}
