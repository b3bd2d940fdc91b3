// Stand-in for Unity UI's Text (engine stand-in, keeps its text).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
