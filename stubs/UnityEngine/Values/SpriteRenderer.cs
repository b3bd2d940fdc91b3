// Stand-in for Unity's SpriteRenderer (engine stand-in, keeps its sprite and color).
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
