// Stand-in for Unity's Random: a seeded generator behind Range, value and InitState.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>Restarts the sequence from the given seed, so the same calls give the same numbers.</summary>
        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>A float in [0, 1].</summary>
        public static float value => (float)generator.NextDouble();

        /// <summary>An int from min (inclusive) to max (exclusive); min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? generator.Next(min, max) : generator.Next(max + 1, min + 1);
        }

        /// <summary>A float from min to max (both inclusive).</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>Reseeds from the clock, as a fresh launch would.</summary>
        internal static void ResetStandIn() => generator = new System.Random();
    }
}
