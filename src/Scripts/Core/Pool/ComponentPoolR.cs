/*
 * Works like ComponentPool, for components that implement IRecycable. A recycle through Recycle or
 * RecycleAll first calls the component's own OnRecycle, then hides it and returns it to the unused
 * stack. Each constructor implicitly runs ComponentPool's parameterless constructor and then sets
 * prefab and root itself. The virtual Instantiate that this setup calls resolves to the override
 * here.
 */
using UnityEngine;

namespace WDPool
{
    public class ComponentPoolR<T> : ComponentPool<T> where T : Component, IRecycable
    {
        /// <summary>
        /// For example, count 3 leaves three hidden clones on the unused stack before the
        /// constructor returns.
        /// </summary>
        public ComponentPoolR(int count, T cpm, Transform parent, string name) { CtorWithNewRoot(count, cpm.gameObject, parent, name, false); }
        public ComponentPoolR(int count, T cpm, Transform parent, string name, bool isUI) { CtorWithNewRoot(count, cpm.gameObject, parent, name, isUI); }

        public ComponentPoolR(int count, GameObject pfb, Transform parent, string name) { CtorWithNewRoot(count, pfb, parent, name, false); }
        public ComponentPoolR(int count, GameObject pfb, Transform parent, string name, bool isUI) { CtorWithNewRoot(count, pfb, parent, name, isUI); }

        public ComponentPoolR(int count, T cpm, Transform root) { CtorWithRoot(count, cpm.gameObject, root, false); }
        public ComponentPoolR(int count, T cpm, Transform root, bool isUI) { CtorWithRoot(count, cpm.gameObject, root, isUI); }

        public ComponentPoolR(int count, GameObject pfb, Transform root) { CtorWithRoot(count, pfb, root, false); }
        public ComponentPoolR(int count, GameObject pfb, Transform root, bool isUI) { CtorWithRoot(count, pfb, root, isUI); }

        public ComponentPoolR(int count, T cpm) { CtorWithRoot(count, cpm.gameObject, cpm.transform.parent, false); }
        public ComponentPoolR(int count, T cpm, bool isUI) { CtorWithRoot(count, cpm.gameObject, cpm.transform.parent, isUI); }

        public ComponentPoolR(int count, GameObject pfb) { CtorWithRoot(count, pfb, pfb.transform.parent, false); }
        public ComponentPoolR(int count, GameObject pfb, bool isUI) { CtorWithRoot(count, pfb, pfb.transform.parent, isUI); }

        public ComponentPoolR(T cpm, Transform parent, string name) { CtorWithNewRoot(0, cpm.gameObject, parent, name, false); }
        public ComponentPoolR(T cpm, Transform parent, string name, bool isUI) { CtorWithNewRoot(0, cpm.gameObject, parent, name, isUI); }

        public ComponentPoolR(GameObject pfb, Transform parent, string name) { CtorWithNewRoot(0, pfb, parent, name, false); }
        public ComponentPoolR(GameObject pfb, Transform parent, string name, bool isUI) { CtorWithNewRoot(0, pfb, parent, name, isUI); }

        //不实例化
        public ComponentPoolR(T cpm, Transform root) { CtorWithRoot(0, cpm.gameObject, root, false); }
        public ComponentPoolR(T cpm, Transform root, bool isUI) { CtorWithRoot(0, cpm.gameObject, root, isUI); }

        //不实例化
        public ComponentPoolR(GameObject pfb, Transform root) { CtorWithRoot(0, pfb, root, false); }
        public ComponentPoolR(GameObject pfb, Transform root, bool isUI) { CtorWithRoot(0, pfb, root, isUI); }

        //不实例化
        public ComponentPoolR(T cpm) { CtorWithRoot(0, cpm.gameObject, cpm.transform.parent, false); }
        public ComponentPoolR(T cpm, bool isUI) { CtorWithRoot(0, cpm.gameObject, cpm.transform.parent, isUI); }

        public ComponentPoolR(GameObject pfb) { CtorWithRoot(0, pfb, pfb.transform.parent, false); }
        public ComponentPoolR(GameObject pfb, bool isUI) { CtorWithRoot(0, pfb, pfb.transform.parent, isUI); }

        /// <summary>
        /// Pre-filled instances go straight to ComponentPool's OnRecycle, so their
        /// IRecycable.OnRecycle is not called for this first fill; only later recycles reach it.
        /// </summary>
        public override void Instantiate(int count)
        {
            for (int i = 0; i < count; i++)
            {
                base.OnRecycle(OnCreate());
            }
        }

        /// <summary>
        /// The component's own reset runs while it is still active and parented where it was used,
        /// before the base hides it and moves it under the root.
        /// </summary>
        protected override void OnRecycle(T t)
        {
            t.OnRecycle();
            base.OnRecycle(t);
        }
    }
}
