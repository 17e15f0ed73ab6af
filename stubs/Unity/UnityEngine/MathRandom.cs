// Stand-in for UnityEngine.Random (Unity 5.x API): Range(int,int) excludes max, Range(float,float) and value
// include both ends. One shared generator; InitState(seed) makes the sequence repeatable (tests).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static void InitState(int seed) { s_Rng = new System.Random(seed); }

        // 24 random bits over 2^24 - 1, so both 0 and 1 can come out.
        public static float value => s_Rng.Next(1 << 24) / (float)((1 << 24) - 1);

        public static float Range(float min, float max) => min + (max - min) * value;

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return max > min ? min + (int)(s_Rng.NextInt64((long)max - min)) : max + 1 + (int)(s_Rng.NextInt64((long)min - max));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 p;
                do p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (p.sqrMagnitude > 1f);
                return p;
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 p;
                do p = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (p.sqrMagnitude > 1f);
                return p;
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 p;
                do p = insideUnitSphere; while (p.sqrMagnitude < 1e-6f);
                return p.normalized;
            }
        }
    }
}
