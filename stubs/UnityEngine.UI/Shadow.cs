// Stand-in for Unity UI's Shadow effect (engine stand-in, keeps its color).
namespace UnityEngine.UI
{
    public class Shadow : Behaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }
}
