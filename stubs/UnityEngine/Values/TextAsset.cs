// Stand-in for Unity's TextAsset (engine stand-in; a data file under Resources/).
namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            content = text ?? "";
        }

        public string text
        {
            get { return content; }
        }

        public override string ToString()
        {
            return content;
        }
    }
}
