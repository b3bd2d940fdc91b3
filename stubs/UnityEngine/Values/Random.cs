// Stand-in for Unity's Random (engine stand-in over System.Random; EngineHost.Reset seeds it so runs repeat).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // Max excluded; with min > max the result lies in (max, min] as in Unity.
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min > max)
            {
                return max + 1 + generator.Next(min - max);
            }
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)generator.NextDouble();
        }
    }
}
