// Stand-in for Unity's TextMesh (engine stand-in, keeps its text).
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
    }
}
