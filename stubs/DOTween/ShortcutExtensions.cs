// Stand-in for DOTween (DG.Tweening): the Transform shortcuts (ShortcutExtensions) and the uGUI Image module (DOTweenModuleUI).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Move(target, endValue, duration, snapping, false);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => MoveAxis(target, 1, endValue, duration, snapping, false);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Move(target, endValue, duration, snapping, true);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => MoveAxis(target, 0, endValue, duration, snapping, true);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => MoveAxis(target, 1, endValue, duration, snapping, true);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
            => MoveAxis(target, 2, endValue, duration, snapping, true);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => To<Vector3, Vector3, VectorOptions>(target, duration, () => { Vector3 s = target.localScale; return e => target.localScale = Lerp(s, endValue, e, false); });

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, endValue, duration, mode, false);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, endValue, duration, mode, true);

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
            => To<Quaternion, Quaternion, NoOptions>(target, duration, () => { Quaternion s = target.rotation; return e => target.rotation = Slerp(s, endValue, e); });

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(target, endValue, jumpPower, numJumps, duration, snapping, false);

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(target, endValue, jumpPower, numJumps, duration, snapping, true);

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            if (elasticity > 1) elasticity = 1; else if (elasticity < 0) elasticity = 0;
            return Path(target, duration, () => target.localScale, v => target.localScale = v, false, true, () =>
            {
                int n = Math.Max(2, (int)(vibrato * duration));
                float strength = Magnitude(punch), decay = strength / n;
                Vector3[] pts = new Vector3[n + 1];
                for (int i = 0; i < n - 1; i++)
                {
                    pts[i + 1] = i == 0 ? punch : i % 2 != 0 ? Scale(ClampMagnitude(punch, strength * elasticity), -1) : ClampMagnitude(punch, strength);
                    strength -= decay;
                }
                return pts;
            });
        }

        /// <summary>
        /// randomness is taken but never used here, nor by DOShakeRotation and DOShakeScale.
        /// DOTween uses it to vary each shake's direction.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => Shake(target, duration, new Vector3(strength, strength, strength), vibrato, fadeOut, () => target.localPosition, v => target.localPosition = v, snapping);

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Shake(target, duration, strength, vibrato, fadeOut, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v.x, v.y, v.z), false);

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Shake(target, duration, new Vector3(strength, strength, strength), vibrato, fadeOut, () => target.localScale, v => target.localScale = v, false);

        public static int DOKill(this Component target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in TweenManager.Snapshot())
                if (t.active && !t.nested && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }

        internal static TweenerCore<T1, T2, TO> To<T1, T2, TO>(UnityEngine.Object target, float duration, Func<Action<float>> setup) where TO : struct
            => TweenManager.Add(new TweenerCore<T1, T2, TO> { target = target, duration = Math.Max(0, duration), setup = setup });

        static TweenerCore<Vector3, Vector3, VectorOptions> Move(Transform target, Vector3 endValue, float duration, bool snapping, bool local)
        {
            Func<Vector3> get = Getter(target, local);
            Action<Vector3> set = Setter(target, local);
            return To<Vector3, Vector3, VectorOptions>(target, duration, () => { Vector3 s = get(); return e => set(Lerp(s, endValue, e, snapping)); });
        }

        static TweenerCore<Vector3, Vector3, VectorOptions> MoveAxis(Transform target, int axis, float endValue, float duration, bool snapping, bool local)
        {
            Func<Vector3> get = Getter(target, local);
            Action<Vector3> set = Setter(target, local);
            return To<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                float s = Axis(get(), axis);
                return e => set(WithAxis(get(), axis, Snap(s + (endValue - s) * e, snapping)));
            });
        }

        static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            Func<Quaternion> get = () => local ? target.localRotation : target.rotation;
            Action<Quaternion> set = q => { if (local) target.localRotation = q; else target.rotation = q; };
            return To<Quaternion, Vector3, QuaternionOptions>(target, duration, () =>
            {
                if (mode == RotateMode.FastBeyond360)
                {
                    Vector3 s = local ? target.localEulerAngles : target.eulerAngles;
                    return e => { Vector3 v = Lerp(s, endValue, e, false); set(Quaternion.Euler(v.x, v.y, v.z)); };
                }
                Quaternion start = get();
                if (mode == RotateMode.LocalAxisAdd) return e => set(start * Quaternion.Euler(endValue.x * e, endValue.y * e, endValue.z * e));
                Quaternion end = Quaternion.Euler(endValue.x, endValue.y, endValue.z);
                return e => set(Slerp(start, end, e));
            });
        }

        static Sequence Jump(Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping, bool local)
        {
            if (numJumps < 1) numJumps = 1;
            Func<Vector3> get = Getter(target, local);
            Action<Vector3> set = Setter(target, local);
            Sequence seq = DOTween.Sequence();
            seq.target = target;
            seq.ease = Ease.OutQuad;
            Tweener xz = To<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                Vector3 s = get();
                return e =>
                {
                    Vector3 p = get();
                    set(new Vector3(Snap(s.x + (endValue.x - s.x) * e, snapping), p.y, Snap(s.z + (endValue.z - s.z) * e, snapping)));
                };
            }).SetEase(Ease.Linear);
            Tweener y = To<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                float sy = get().y;
                return e =>
                {
                    float phase = e * numJumps;
                    int k = Math.Min(Math.Max((int)Math.Floor(phase), 0), numJumps - 1);
                    float f = phase - k;
                    float h = EaseManager.Evaluate(Ease.OutQuad, f < 0.5f ? f * 2 : 2 - f * 2);
                    Vector3 p = get();
                    set(new Vector3(p.x, Snap(sy + jumpPower * h + (endValue.y - sy) * EaseManager.Evaluate(Ease.OutQuad, e), snapping), p.z));
                };
            }).SetEase(Ease.Linear);
            return seq.Insert(0, xz).Insert(0, y);
        }

        static Tweener Shake(Transform target, float duration, Vector3 strength, int vibrato, bool fadeOut, Func<Vector3> get, Action<Vector3> set, bool snapping)
            => Path(target, duration, get, set, snapping, fadeOut, () =>
            {
                int n = Math.Max(2, (int)(vibrato * duration));
                Vector3[] pts = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                {
                    float d = fadeOut ? 1 - (i - 1) / (float)n : 1;
                    pts[i] = new Vector3(UnityEngine.Random.Range(-1f, 1f) * strength.x * d, UnityEngine.Random.Range(-1f, 1f) * strength.y * d, UnityEngine.Random.Range(-1f, 1f) * strength.z * d);
                }
                return pts;
            });

        // A tween along offsets from the start value (pts[0] and the last are zero); segment i lasts i+1 parts when growing, else all alike.
        static Tweener Path(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, bool snapping, bool growing, Func<Vector3[]> offsets)
            => To<Vector3, Vector3[], VectorOptions>(target, duration, () =>
            {
                Vector3 s = get();
                Vector3[] pts = offsets();
                int n = pts.Length - 1;
                float total = growing ? n * (n + 1) / 2f : n;
                return e =>
                {
                    float x = Math.Clamp(e, 0, 1) * total, w;
                    int i = 0;
                    while (i < n - 1 && x > (w = growing ? i + 1 : 1)) { x -= w; i++; }
                    float u = Math.Min(1, x / (growing ? i + 1 : 1));
                    Vector3 o = Lerp(pts[i], pts[i + 1], u, false);
                    set(new Vector3(Snap(s.x + o.x, snapping), Snap(s.y + o.y, snapping), Snap(s.z + o.z, snapping)));
                };
            });

        static Func<Vector3> Getter(Transform t, bool local) => local ? (Func<Vector3>)(() => t.localPosition) : () => t.position;

        static Action<Vector3> Setter(Transform t, bool local) => local ? (Action<Vector3>)(v => t.localPosition = v) : v => t.position = v;

        static float Snap(float v, bool snapping) => snapping ? MathF.Round(v) : v;

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t, bool snapping)
            => new Vector3(Snap(a.x + (b.x - a.x) * t, snapping), Snap(a.y + (b.y - a.y) * t, snapping), Snap(a.z + (b.z - a.z) * t, snapping));

        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        static Vector3 WithAxis(Vector3 v, int axis, float x)
        {
            if (axis == 0) v.x = x; else if (axis == 1) v.y = x; else v.z = x;
            return v;
        }

        static float Magnitude(Vector3 v) => MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);

        static Vector3 Scale(Vector3 v, float k) => new Vector3(v.x * k, v.y * k, v.z * k);

        static Vector3 ClampMagnitude(Vector3 v, float max)
        {
            float m = Magnitude(v);
            return m > max && m > 0 ? Scale(v, max / m) : v;
        }

        // Spherical interpolation, also outside 0..1 (for eases that overshoot), along the shorter arc.
        static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            double dot = (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z + (double)a.w * b.w;
            if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            double wa, wb;
            if (dot > 0.9995) { wa = 1 - t; wb = t; }
            else
            {
                double th = Math.Acos(dot), sin = Math.Sin(th);
                wa = Math.Sin((1 - t) * th) / sin; wb = Math.Sin(t * th) / sin;
            }
            double x = wa * a.x + wb * b.x, y = wa * a.y + wb * b.y, z = wa * a.z + wb * b.z, w = wa * a.w + wb * b.w;
            double len = Math.Sqrt(x * x + y * y + z * z + w * w);
            if (len < 1e-9) return b;
            return new Quaternion((float)(x / len), (float)(y / len), (float)(z / len), (float)(w / len));
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
            => ShortcutExtensions.To<Color, Color, ColorOptions>(target, duration, () =>
            {
                float s = target.color.a;
                return e => { Color c = target.color; c.a = s + (endValue - s) * e; target.color = c; };
            });

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1) endValue = 1; else if (endValue < 0) endValue = 0;
            return ShortcutExtensions.To<float, float, FloatOptions>(target, duration, () =>
            {
                float s = target.fillAmount;
                return e => target.fillAmount = s + (endValue - s) * e;
            });
        }
    }
}
