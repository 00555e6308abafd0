// Stand-in for Unity's Random (engine, not rebuilt): the engine's random numbers, drawn from System.Random with a settable seed.

namespace UnityEngine
{
    /// <summary>Random numbers in the engine's shapes; InitState(seed) makes a run repeatable.</summary>
    public static class Random
    {
        private static System.Random s_Generator = new System.Random();

        /// <summary>Restarts the sequence from seed.</summary>
        public static void InitState(int seed)
        {
            s_Generator = new System.Random(seed);
        }

        /// <summary>A float in 0..1, both ends included.</summary>
        public static float value
        {
            get { return (float)(s_Generator.Next(0, 16777217) / 16777216.0); }
        }

        /// <summary>An int from minInclusive up to but not including maxExclusive; min when both are equal.
        /// Reversed bounds are swapped, the first still included and the second still left out.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive == minInclusive)
            {
                return minInclusive;
            }
            if (maxExclusive < minInclusive)
            {
                return s_Generator.Next(maxExclusive + 1, minInclusive + 1);
            }
            return s_Generator.Next(minInclusive, maxExclusive);
        }

        /// <summary>A float between minInclusive and maxInclusive, both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }
    }
}
