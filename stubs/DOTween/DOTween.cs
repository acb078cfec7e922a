// Stand-in for DOTween (DG.Tweening): the DOTween entry point and the hidden "[DOTween]" object that ticks every active tween.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => TweenManager.Add(new Sequence());
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent component;

        internal static T Add<T>(T t) where T : Tween
        {
            if (!component)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                component = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            t.active = false;
            tweens.Remove(t);
        }

        internal static void Nest(Tween t)
        {
            t.nested = true;
            if (t.loops < 0) t.loops = 1;
            tweens.Remove(t);
        }

        internal static Tween[] Snapshot() => tweens.ToArray();

        internal static void Update(float dt)
        {
            foreach (Tween t in Snapshot())
            {
                if (!t.active || t.nested) continue;
                if (t.TargetGone) { Remove(t); continue; }
                t.Tick(dt);
                if (t.complete || t.failed) Remove(t);
            }
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        /// <summary>
        /// Every tween here advances by scaled Time.deltaTime in Update, while DOTween can also
        /// tick in LateUpdate or FixedUpdate or on unscaled time.
        /// </summary>
        void Update() => TweenManager.Update(Time.deltaTime);
    }
}
