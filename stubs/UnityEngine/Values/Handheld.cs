// Stand-in for Unity's Handheld (engine stand-in; Vibrate prints and is counted).
using System;

namespace UnityEngine
{
    public static class Handheld
    {
        public static int VibrateCount;

        public static void Vibrate()
        {
            VibrateCount++;
            Console.WriteLine("Handheld.Vibrate");
        }
    }
}
