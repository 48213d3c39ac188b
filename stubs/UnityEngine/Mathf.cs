// Stand-in for the game engine's Mathf, Random and Rect (UnityEngine): float maths, a seedable random source
// (InitState) and a plain rectangle.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        internal const float Deg2Rad = (float)Math.PI / 180f;
        public const float Rad2Deg = 180f / (float)Math.PI;

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        internal static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Atan(float f) { return (float)Math.Atan(f); }
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();

        /// <summary>
        /// The same seed gives a different sequence here than in Unity, because the numbers come
        /// from System.Random rather than Unity's own generator.
        /// </summary>
        public static void InitState(int seed) { s_random = new System.Random(seed); }

        // min inclusive, max exclusive (returns min when max <= min).
        public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }

        // Both ends inclusive.
        public static float Range(float min, float max) { return min + (max - min) * (float)s_random.NextDouble(); }
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
