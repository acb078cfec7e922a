// Stand-in for DOTween (DG.Tweening): Tween, Tweener, TweenerCore and Sequence, played over the engine stand-in's time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool active = true, nested, started, complete, failed;
        internal double position;

        internal Tween() { }

        internal bool TargetGone => !ReferenceEquals(target, null) && target == null;
        internal double FullDuration => loops < 0 ? double.PositiveInfinity : (double)duration * loops;

        internal abstract void Startup();
        internal abstract void ApplyCycle(int loop, float cycleTime, bool fire);

        internal float Eased(float t)
        {
            if (curve == null) return EaseManager.Evaluate(ease, t);
            Keyframe[] keys = curve.keys;
            return curve.Evaluate(keys != null && keys.Length > 0 ? t * keys[keys.Length - 1].time : t);
        }

        internal void Tick(float dt) => Goto(position + dt, true);

        // Moves to a position on the full timeline (all loops): applies values, fires passed callbacks, and onComplete on reaching the end.
        internal void Goto(double p, bool fire)
        {
            if (failed) return;
            if (TargetGone) { failed = true; return; }
            if (!started) { started = true; Startup(); if (failed) return; }
            double full = FullDuration;
            if (p < 0) p = 0;
            if (p > full) p = full;
            position = p;
            int loop; float lt;
            if (duration <= 0 || p >= full) { loop = loops < 0 ? 0 : loops - 1; lt = duration; }
            else { loop = (int)(p / duration); lt = (float)(p - (double)loop * duration); }
            float ct = loopType == LoopType.Yoyo && (loop & 1) == 1 ? duration - lt : lt;
            bool was = complete;
            ApplyCycle(loop, ct, fire);
            complete = loops >= 0 && p >= full;
            if (complete && !was && active && !failed) Call(onComplete);
        }

        internal static void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { UnityEngine.Debug.LogWarning("DOTween: An error inside a tween callback was silently taken care of > " + e); }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener() { }

        internal override void Startup()
        {
            try { apply = setup(); }
            catch (Exception e) { Fail(e); }
        }

        internal override void ApplyCycle(int loop, float cycleTime, bool fire)
        {
            try { apply(Eased(duration > 0 ? cycleTime / duration : 1)); }
            catch (Exception e) { Fail(e); }
        }

        void Fail(Exception e)
        {
            failed = true;
            UnityEngine.Debug.LogWarning("DOTween: Target or field is missing/null > " + e.Message);
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public float End => tween == null ? at : at + (float)tween.FullDuration;
        }

        readonly List<Item> items = new List<Item>();
        float seqTime;
        int curLoop;
        bool fresh = true;

        internal Sequence() { ease = Ease.Linear; }

        internal void Add(float at, Tween t, TweenCallback callback)
        {
            if (at < 0) at = 0;
            int i = items.Count;
            while (i > 0 && items[i - 1].at > at) i--;
            items.Insert(i, new Item { at = at, tween = t, callback = callback });
            Recalc();
        }

        void Recalc()
        {
            float d = 0;
            foreach (Item it in items) d = Math.Max(d, it.End);
            duration = d;
        }

        internal override void Startup() => Recalc();

        internal override void ApplyCycle(int loop, float cycleTime, bool fire)
        {
            float d = duration;
            float st = d > 0 ? Math.Clamp(Eased(cycleTime / d) * d, 0, d) : 0;
            while (curLoop < loop && active)
            {
                if (loopType == LoopType.Yoyo) { float edge = (curLoop & 1) == 0 ? d : 0; Render(seqTime, edge, fire); seqTime = edge; }
                else { Render(seqTime, d, fire); Render(d, 0, false); seqTime = 0; fresh = true; }
                curLoop++;
                if (loop - curLoop > 4) curLoop += (loop - curLoop - 2) & ~1;
            }
            while (curLoop > loop && active)
            {
                if (loopType == LoopType.Yoyo) { float edge = (curLoop & 1) == 0 ? 0 : d; Render(seqTime, edge, fire); seqTime = edge; }
                else { Render(seqTime, 0, fire); Render(0, d, false); seqTime = d; }
                curLoop--;
            }
            if (active) Render(seqTime, st, fire);
            seqTime = st;
        }

        // Moves the sequence's own time from a to b, driving the nested tweens and firing the callbacks passed on the way.
        void Render(float a, float b, bool fire)
        {
            if (b >= a)
            {
                bool inclusive = fresh;
                fresh = false;
                for (int i = 0; i < items.Count && active; i++)
                {
                    Item it = items[i];
                    if (it.at > b) break;
                    if (it.tween == null) { if (fire && (it.at > a || inclusive && it.at == a)) Call(it.callback); }
                    else if (it.End >= a) it.tween.Goto(b - it.at, fire);
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && active; i--)
                {
                    Item it = items[i];
                    if (it.at > a) continue;
                    if (it.tween == null) { if (fire && it.at >= b && it.at < a) Call(it.callback); }
                    else if (it.End >= b) it.tween.Goto(b - it.at, fire);
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// TweenerCore here adds nothing to Tweener: it has no startValue, endValue, changeValue or
    /// plugOptions members, unlike DOTween's TweenerCore, which exposes them.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore() { }
    }
}
