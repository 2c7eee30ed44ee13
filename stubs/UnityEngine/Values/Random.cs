// Stand-in for UnityEngine's Random (engine stand-in; not Unity).
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Fixed seed 0 gives the same sequence on every run, unlike Unity, which seeds differently
        /// per session.
        /// </summary>
        static System.Random s_Rng = new System.Random(0);

        public static float value { get { return (float)s_Rng.NextDouble(); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
    }
}
