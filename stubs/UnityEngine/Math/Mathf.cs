// Stand-in for Unity's Mathf (UnityEngine): real float math helpers.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Clamp for floats and Clamp01 are internal here but public in Unity, whose Mathf also has
    /// Round, Pow and more.
    /// </summary>
    public struct Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 57.29578f;
        internal static readonly float Epsilon = float.Epsilon;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }

        internal static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
        internal static float Clamp01(float value) { return value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}
