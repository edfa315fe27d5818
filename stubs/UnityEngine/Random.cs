// Stand-in for Unity's engine (UnityEngine.Random), written from its callers: seeded, so runs repeat
// (Host.Reset reseeds it).
namespace UnityEngine
{
    public static class Random
    {
        internal const int Seed = 12345;
        internal static System.Random Generator = new System.Random(Seed);

        /// <summary>Integer range: min inclusive, max exclusive (as Unity).</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : Generator.Next(min, max);
        }
    }
}
