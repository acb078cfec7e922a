// Stand-in for Unity's AnimationCurve, Keyframe and WeightedMode (UnityEngine): keyed curve with real Hermite/weighted-Bezier evaluation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WeightedMode
    {
        None = 0,
        Both = 3
    }

    [Serializable]
    public struct Keyframe
    {
        internal const float kDefaultWeight = 1f / 3f;

        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
        public float inWeight;
        public float outWeight;
        public WeightedMode weightedMode;
        public int tangentMode;

        public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
            this.inWeight = inWeight; this.outWeight = outWeight;
            weightedMode = WeightedMode.Both; tangentMode = 0;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        const int WeightedIn = 1, WeightedOut = 2;

        [SerializeField] Keyframe[] m_Curve = new Keyframe[0];

        /// <summary>
        /// Unity's parameterless AnimationCurve constructor is public, but here it is internal.
        /// Game code that writes new AnimationCurve() therefore reaches the params constructor with
        /// no keys, which gives the same empty curve.
        /// </summary>
        internal AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Curve.Clone(); }
            set
            {
                List<Keyframe> list = new List<Keyframe>(value ?? new Keyframe[0]);
                // stable sort by time, as Unity keeps keys ordered
                Keyframe[] sorted = new Keyframe[list.Count];
                int[] order = new int[list.Count];
                for (int i = 0; i < order.Length; i++) order[i] = i;
                Array.Sort(order, (p, q) => { int c = list[p].time.CompareTo(list[q].time); return c != 0 ? c : p.CompareTo(q); });
                for (int i = 0; i < order.Length; i++) sorted[i] = list[order[i]];
                m_Curve = sorted;
            }
        }

        // Value of the curve at time; clamped to the first/last key outside the key range.
        internal float Evaluate(float time)
        {
            // Evaluate is public in Unity but internal here, so game code cannot sample a curve
            // from this stub.
            Keyframe[] k = m_Curve;
            if (k.Length == 0) return 0f;
            if (k.Length == 1 || time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 0;
            while (i < k.Length - 2 && time >= k[i + 1].time) i++;
            return EvaluateSegment(k[i], k[i + 1], time);
        }

        static float EvaluateSegment(Keyframe k0, Keyframe k1, float time)
        {
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            float m0 = k0.outTangent, m1 = k1.inTangent;
            if (float.IsInfinity(m0) || float.IsInfinity(m1) || float.IsNaN(m0) || float.IsNaN(m1)) return k0.value;
            float s = (time - k0.time) / dt;
            bool outWeighted = ((int)k0.weightedMode & WeightedOut) != 0;
            bool inWeighted = ((int)k1.weightedMode & WeightedIn) != 0;
            if (!outWeighted && !inWeighted)
            {
                float s2 = s * s, s3 = s2 * s;
                return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * m0 * dt
                    + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * m1 * dt;
            }
            // Weighted: cubic Bezier with control points at the weights' fractions of the segment along each tangent.
            double w0 = outWeighted ? Clamp01(k0.outWeight) : Keyframe.kDefaultWeight;
            double w1 = inWeighted ? Clamp01(k1.inWeight) : Keyframe.kDefaultWeight;
            // x(u) in units of s: 0, w0, 1 - w1, 1
            double u = SolveBezierX(w0, 1.0 - w1, s);
            double y0 = k0.value, y1 = k0.value + w0 * dt * m0, y2 = k1.value - w1 * dt * m1, y3 = k1.value;
            double v = 1.0 - u;
            return (float)(v * v * v * y0 + 3.0 * v * v * u * y1 + 3.0 * v * u * u * y2 + u * u * u * y3);
        }

        static double Clamp01(double f) { return f < 0.0 ? 0.0 : (f > 1.0 ? 1.0 : f); }

        // Finds u in [0,1] with Bezier x(u) = s, for control x values 0, x1, x2, 1 (monotonic as x1, x2 lie in [0,1]).
        static double SolveBezierX(double x1, double x2, double s)
        {
            double lo = 0.0, hi = 1.0, u = s;
            for (int iter = 0; iter < 60; iter++)
            {
                double v = 1.0 - u;
                double x = 3.0 * v * v * u * x1 + 3.0 * v * u * u * x2 + u * u * u;
                double err = x - s;
                if (Math.Abs(err) < 1e-9) break;
                if (err > 0.0) hi = u; else lo = u;
                double dx = 3.0 * v * v * x1 + 6.0 * v * u * (x2 - x1) + 3.0 * u * u * (1.0 - x2);
                double next = dx > 1e-9 ? u - err / dx : (lo + hi) * 0.5;
                u = (next > lo && next < hi) ? next : (lo + hi) * 0.5;
            }
            return u;
        }
    }
}
