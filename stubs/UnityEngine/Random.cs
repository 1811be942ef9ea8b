// Stand-in for Unity's UnityEngine.Random: a seedable generator over System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();
        private static int currentSeed;

        public static int seed
        {
            get { return currentSeed; }
            set { currentSeed = value; generator = new System.Random(value); }
        }

        public static void InitState(int seed) { Random.seed = seed; }

        /* Max is exclusive. */
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        /* Max is inclusive. */
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }

        /* A random point on the unit sphere's surface. */
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), angle = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
            }
        }

        public static float value { get { return (float)generator.NextDouble(); } }
    }
}
