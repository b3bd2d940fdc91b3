// Stand-in for Unity UI's Shadow effect (engine stand-in, keeps its color and distance).
namespace UnityEngine.UI
{
    public class Shadow : Behaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }
}
