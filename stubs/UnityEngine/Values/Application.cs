// Stand-in for Unity's Application (engine stand-in; URLs, quit, reachability and scene loads go to EngineHost).
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; set; } = "";

        public static NetworkReachability internetReachability
        {
            get { return EngineHost.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// The URL is recorded and nothing opens, unlike Unity.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            EngineHost.OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            EngineHost.QuitRequested = true;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return EngineHost.LoadSceneAsync(name);
        }
    }
}
