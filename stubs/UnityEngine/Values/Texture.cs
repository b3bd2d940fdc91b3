// Stand-in for Unity's Texture and Texture2D assets (engine stand-in, size only, no pixels).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; }
        public int height { get; }
    }

    public class Texture2D : Texture
    {
    }
}
