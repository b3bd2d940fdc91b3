// Stand-in for Unity's CanvasGroup (engine stand-in, in namespace UnityEngine as in Unity; keeps its values).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
