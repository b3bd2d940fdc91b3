// Stand-in for Unity's WWW and WWWForm (engine stand-in: never reaches a network; done after one frame with an error).
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }
    }

    public class WWW
    {
        readonly int startFrame;

        public WWW(string url)
        {
            this.url = url;
            startFrame = Time.frameCount;
        }

        public WWW(string url, WWWForm form) : this(url)
        {
        }

        public string url { get; private set; }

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
