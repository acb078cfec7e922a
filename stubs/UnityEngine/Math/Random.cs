// Stand-in for Unity's Random (UnityEngine): seeded System.Random behind Unity's static API.
using System;

namespace UnityEngine
{
    /// <summary>
    /// One System.Random seeded from the tick count; unlike Unity's Random, there is no InitState
    /// to reseed it.
    /// </summary>
    public static class Random
    {
        static System.Random rng = new System.Random(Environment.TickCount);

        // Uniform in [0, 1], both ends included (as Unity's Random.value).
        internal static float value { get { return rng.Next(0, 16777217) / 16777216f; } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            return rng.Next(minInclusive, maxExclusive);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }
    }
}
