// Stand-in for UnityEngine.Random (the Unity engine is not available here): a xorshift128 generator,
// seedable with InitState; EngineHost.Reset seeds it with a fixed number.
using System;

namespace UnityEngine {
    public static class Random {
        static uint s0, s1, s2, s3;

        static Random() { InitState(0); }

        public static void InitState(int seed) {
            // Spread the seed over the four words (each step of a 32-bit LCG).
            uint s = (uint)seed;
            s0 = s;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
            if ((s0 | s1 | s2 | s3) == 0) s3 = 1u;
        }

        static uint Next() {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // 0..1, both ends included.
        internal static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

        // Between min and max, both included.
        public static float Range(float minInclusive, float maxInclusive) {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        // Between min (included) and max (excluded); min when they are equal.
        public static int Range(int minInclusive, int maxExclusive) {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return (int)(minInclusive + (long)(Next() % (ulong)((long)maxExclusive - minInclusive)));
            return (int)(minInclusive - (long)(Next() % (ulong)((long)minInclusive - maxExclusive)));
        }

        // A point inside (or on) the unit sphere.
        public static Vector3 insideUnitSphere {
            get {
                while (true) {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }
    }
}
