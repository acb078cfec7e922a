// Stand-in for Unity's Mathf (UnityEngine): real float math helpers.
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 57.29578f;
        internal const float Deg2Rad = PI / 180f;
        internal const float Infinity = float.PositiveInfinity;
        internal const float NegativeInfinity = float.NegativeInfinity;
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

        internal static int Abs(int value) { return Math.Abs(value); }
        internal static float Tan(float f) { return (float)Math.Tan(f); }
        internal static float Asin(float f) { return (float)Math.Asin(f); }
        internal static float Acos(float f) { return (float)Math.Acos(f); }
        internal static float Atan(float f) { return (float)Math.Atan(f); }
        internal static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        internal static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        internal static float Exp(float power) { return (float)Math.Exp(power); }
        internal static float Log(float f) { return (float)Math.Log(f); }
        internal static float Log(float f, float p) { return (float)Math.Log(f, p); }
        internal static float Log10(float f) { return (float)Math.Log10(f); }
        internal static float Floor(float f) { return (float)Math.Floor(f); }
        internal static float Ceil(float f) { return (float)Math.Ceiling(f); }
        internal static float Round(float f) { return (float)Math.Round(f); }
        internal static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        internal static int RoundToInt(float f) { return (int)Math.Round(f); }
        internal static float Sign(float f) { return f >= 0f ? 1f : -1f; }
        internal static float Max(float a, float b) { return a > b ? a : b; }
        internal static float Min(float a, float b) { return a < b ? a : b; }
        internal static float Max(params float[] values)
        {
            if (values.Length == 0) return 0f;
            float m = values[0];
            for (int i = 1; i < values.Length; i++) if (values[i] > m) m = values[i];
            return m;
        }
        internal static float Min(params float[] values)
        {
            if (values.Length == 0) return 0f;
            float m = values[0];
            for (int i = 1; i < values.Length; i++) if (values[i] < m) m = values[i];
            return m;
        }
        internal static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
        internal static float Clamp01(float value) { return value < 0f ? 0f : (value > 1f ? 1f : value); }
        internal static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }
        internal static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0f; }
        internal static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360f);
            if (delta > 180f) delta -= 360f;
            return a + delta * Clamp01(t);
        }
        internal static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta) return target;
            return current + Sign(target - current) * maxDelta;
        }
        internal static float MoveTowardsAngle(float current, float target, float maxDelta)
        {
            float delta = DeltaAngle(current, target);
            if (-maxDelta < delta && delta < maxDelta) return target;
            return MoveTowards(current, current + delta, maxDelta);
        }
        internal static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }
        internal static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Max(1E-06f * Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
        }
        internal static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }
        internal static float PingPong(float t, float length)
        {
            t = Repeat(t, length * 2f);
            return length - Math.Abs(t - length);
        }
        internal static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360f);
            if (delta > 180f) delta -= 360f;
            return delta;
        }
    }
}
