// Stand-in for the Unity engine: Random, the engine's shared random source.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static float Range(float min, float max) { return min + (max - min) * (float)source.NextDouble(); }
    }
}
