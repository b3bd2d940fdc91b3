// Stand-in for Unity's WWW and WWWForm (engine stand-in: never reaches a network; done after one frame with an error).
namespace UnityEngine
{
    public class WWWForm
    {
        public void AddField(string fieldName, string value)
        {
        }
    }

    public class WWW
    {
        readonly int startFrame;

        public WWW(string url)
        {
            startFrame = Time.frameCount;
        }

        public WWW(string url, WWWForm form) : this(url)
        {
        }

        public bool isDone
        {
            get { return Time.frameCount > startFrame; }
        }

        public string error
        {
            get { return isDone ? "offline" : null; }
        }

        public string text
        {
            get { return ""; }
        }

        public string data
        {
            get { return text; }
        }
    }
}
