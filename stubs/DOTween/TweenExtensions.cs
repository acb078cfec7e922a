// Stand-in for DOTween (DG.Tweening): TweenSettingsExtensions and TweenExtensions (ease, loops, callbacks, sequencing, kill).
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) { t.ease = ease; t.curve = null; }
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null) t.curve = animCurve;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween => SetLoops(t, loops, t == null ? LoopType.Restart : t.loopType);

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || !t.active || t.started) return t;
            if (loops < 0) loops = t.nested ? 1 : -1;
            else if (loops == 0) loops = 1;
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null) Insert(s, s.duration, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            // DOTween refuses to add to a sequence that has already started, because a started
            // sequence is locked. This stub tests no such state, so a tween can still be nested
            // into a running sequence here.
            if (s == null || t == null || t == s || !s.active || !t.active || t.nested) return s;
            TweenManager.Nest(t);
            s.Add(atPosition, t, null);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s != null && s.active && callback != null) s.Add(atPosition, null, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.nested) return;
            if (complete && t.loops >= 0 && !t.complete) t.Goto(t.FullDuration, false);
            TweenManager.Remove(t);
        }

        public static bool IsComplete(this Tween t) => t != null && t.complete;
    }
}
