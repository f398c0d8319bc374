// Stand-in for Unity's UnityEngine.Random, not the real engine.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Rng = new System.Random();

        // The host can seed it for repeatable runs.
        public static void InitState(int seed) => s_Rng = new System.Random(seed);

        // Both ends inclusive (up to float rounding).
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)s_Rng.NextDouble() * (maxInclusive - minInclusive);

        // Upper end exclusive; returns min when the range is empty.
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : s_Rng.Next(minInclusive, maxExclusive);
    }
}
