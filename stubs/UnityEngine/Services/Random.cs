// Stand-in for the Unity engine API (not the real engine): UnityEngine.Random, on one
// System.Random that InitState reseeds.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>A float in [0, 1].</summary>
        public static float value
        {
            get { return (float)random.NextDouble(); }
        }

        /// <summary>An int in [min, max); min when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
