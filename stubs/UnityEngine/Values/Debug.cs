// Stand-in for Unity's Debug (engine stand-in; logs print to the console).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
