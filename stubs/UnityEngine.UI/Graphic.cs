// Stand-in for Unity UI's Graphic base (engine stand-in, draws nothing, keeps its color).
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
}
