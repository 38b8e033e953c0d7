// Stand-in for UnityEngine's Random (no Unity on this machine).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly object gate = new object();
        private static int lastSeed;
        private static uint s0, s1, s2, s3;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            lock (gate)
            {
                lastSeed = seed;
                s0 = (uint)seed;
                s1 = s0 * 1812433253u + 1u;
                s2 = s1 * 1812433253u + 1u;
                s3 = s2 * 1812433253u + 1u;
            }
        }

        public static int seed
        {
            get { return lastSeed; }
            set { InitState(value); }
        }

        public static float value
        {
            get { return (Next() & 0x7FFFFFu) / 8388607f; }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return (int)(min + (long)(Next() % (ulong)((long)max - min)));
            }
            if (min > max)
            {
                return (int)(min - (long)(Next() % (ulong)((long)min - max)));
            }
            return min;
        }

        private static uint Next()
        {
            lock (gate)
            {
                uint t = s0 ^ (s0 << 11);
                s0 = s1;
                s1 = s2;
                s2 = s3;
                s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
                return s3;
            }
        }
    }
}
