// Stand-in for DOTween's EaseManager (DG.Tweening.Core.Easing): Robert Penner's equations on normalized time.
using System;

namespace DG.Tweening.Core
{
    internal static class EaseManager
    {
        /// <summary>
        /// Overshoot stays at 1.70158 and the elastic periods at 0.3 and 0.45 on 0..1 time. DOTween
        /// instead takes elapsed time and duration, and lets SetEase change overshoot and period
        /// per tween.
        /// </summary>
        const float S = 1.70158f, S2 = S * 1.525f, Amp = S, TwoPi = MathF.PI * 2, HalfPi = MathF.PI / 2;

        internal static float Evaluate(Ease e, float t)
        {
            float u;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - MathF.Cos(t * HalfPi);
                case Ease.OutSine: return MathF.Sin(t * HalfPi);
                case Ease.InOutSine: return -0.5f * (MathF.Cos(MathF.PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -0.5f * ((2 * t - 1) * (2 * t - 3) - 1);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: u = t - 1; return u * u * u + 1;
                case Ease.InOutCubic: if (t < 0.5f) return 4 * t * t * t; u = t - 1; return 4 * u * u * u + 1;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: u = t - 1; return 1 - u * u * u * u;
                case Ease.InOutQuart: if (t < 0.5f) return 8 * t * t * t * t; u = t - 1; return 1 - 8 * u * u * u * u;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: u = t - 1; return u * u * u * u * u + 1;
                case Ease.InOutQuint: if (t < 0.5f) return 16 * t * t * t * t * t; u = t - 1; return 16 * u * u * u * u * u + 1;
                case Ease.InExpo: return t == 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t == 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t == 0 || t == 1) return t;
                    return t < 0.5f ? 0.5f * MathF.Pow(2, 10 * (2 * t - 1)) : 0.5f * (2 - MathF.Pow(2, -10 * (2 * t - 1)));
                case Ease.InCirc: return -(MathF.Sqrt(Math.Max(0, 1 - t * t)) - 1);
                case Ease.OutCirc: u = t - 1; return MathF.Sqrt(Math.Max(0, 1 - u * u));
                case Ease.InOutCirc:
                    if (t < 0.5f) return -0.5f * (MathF.Sqrt(Math.Max(0, 1 - 4 * t * t)) - 1);
                    u = 2 * t - 2; return 0.5f * (MathF.Sqrt(Math.Max(0, 1 - u * u)) + 1);
                case Ease.InElastic: return t == 0 || t == 1 ? t : -Elastic(t - 1, 0.3f);
                case Ease.OutElastic: return t == 0 || t == 1 ? t : Decay(t, 0.3f) + 1;
                case Ease.InOutElastic:
                    if (t == 0 || t == 1) return t;
                    u = 2 * t - 1;
                    return u < 0 ? -0.5f * Elastic(u, 0.45f) : Decay(u, 0.45f) * 0.5f + 1;
                case Ease.InBack: return t * t * ((S + 1) * t - S);
                case Ease.OutBack: u = t - 1; return u * u * ((S + 1) * u + S) + 1;
                case Ease.InOutBack:
                    u = t * 2;
                    if (u < 1) return 0.5f * (u * u * ((S2 + 1) * u - S2));
                    u -= 2; return 0.5f * (u * u * ((S2 + 1) * u + S2) + 2);
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - OutBounce(1 - 2 * t)) * 0.5f : OutBounce(2 * t - 1) * 0.5f + 0.5f;
                default: return Evaluate(Ease.OutQuad, t);
            }
        }

        static float Shift(float p) => p / TwoPi * MathF.Asin(1 / Amp);

        static float Elastic(float u, float p) => Amp * MathF.Pow(2, 10 * u) * MathF.Sin((u - Shift(p)) * TwoPi / p);

        static float Decay(float u, float p) => Amp * MathF.Pow(2, -10 * u) * MathF.Sin((u - Shift(p)) * TwoPi / p);

        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
    }
}
