// Part of the plain stand-in of the Unity engine (stubs/UnityEngine): Random, seeded by the host so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        public static int seed { set { rng = new System.Random(value); } }

        // In [0, 1], both ends included.
        public static float value { get { return rng.Next(0, 16777217) / 16777216f; } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min included, max excluded; Range(n, n) is n.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return rng.Next(min, max);
            return (int)(min - (long)rng.Next(0, (int)System.Math.Min((long)min - max, int.MaxValue)));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    float m = v.sqrMagnitude;
                    if (m > 1E-06f) return v / (float)System.Math.Sqrt(m);
                }
            }
        }
    }
}
