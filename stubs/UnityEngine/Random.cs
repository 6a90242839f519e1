// Stand-in for UnityEngine.Random (engine not available here): seeded, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        public const int DefaultSeed = 12345;
        static System.Random rng = new System.Random(DefaultSeed);

        static Random() { Engine.ResetHooks += () => Reseed(DefaultSeed); }

        // Engine.Reset reseeds, so every boot draws the same numbers.
        public static void Reseed(int seed) { rng = new System.Random(seed); }

        // Integer range: max exclusive (min when the range is empty).
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        // Float range: both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)(rng.Next(0, 0x1000001) / (double)0x1000000);
    }
}
