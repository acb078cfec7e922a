/*
 * Pools clones of a prefab and hands out a component of type T from each one. The constructors
 * differ only in how the root is given. With a parent and a name, a new root object is made under
 * that parent; with a root, it is used as is; with neither, the prefab's own parent becomes the
 * root. Overloads with a count pre-create that many hidden instances, and the others create none.
 * Get activates the object, and recycling hides it and moves it back under the root.
 */
using UnityEngine;

namespace WDPool
{
    public class ComponentPool<T> : UnityObjectPool<T> where T:Component
    {

        /// <summary>
        /// Leaves prefab and root unset, so a subclass must call CtorWithRoot or CtorWithNewRoot
        /// itself, as ComponentPoolR does.
        /// </summary>
        public ComponentPool() { }
        
        public ComponentPool(int count, T cpm, Transform parent, string name) { CtorWithNewRoot(count, cpm.gameObject, parent, name, false); }
        public ComponentPool(int count, T cpm, Transform parent, string name, bool isUI) { CtorWithNewRoot(count, cpm.gameObject, parent, name, isUI); }
        
        public ComponentPool(int count, GameObject pfb, Transform parent, string name) { CtorWithNewRoot(count, pfb, parent, name, false); }
        public ComponentPool(int count, GameObject pfb, Transform parent, string name, bool isUI) { CtorWithNewRoot(count, pfb, parent, name, isUI); }

        public ComponentPool(int count, T cpm, Transform root) { CtorWithRoot(count, cpm.gameObject, root, false); }
        public ComponentPool(int count, T cpm, Transform root, bool isUI) { CtorWithRoot(count, cpm.gameObject, root, isUI); }

        public ComponentPool(int count, GameObject pfb, Transform root) { CtorWithRoot(count, pfb, root, false); }
        public ComponentPool(int count, GameObject pfb, Transform root, bool isUI) { CtorWithRoot(count, pfb, root, isUI); }

        /// <summary>
        /// Using the template's parent as root places the clones beside a template that sits in the
        /// scene.
        /// </summary>
        public ComponentPool(int count, T cpm) { CtorWithRoot(count, cpm.gameObject, cpm.transform.parent, false); }
        public ComponentPool(int count, T cpm, bool isUI) { CtorWithRoot(count, cpm.gameObject, cpm.transform.parent, isUI); }
        
        public ComponentPool(int count, GameObject pfb) { CtorWithRoot(count, pfb, pfb.transform.parent, false); }
        public ComponentPool(int count, GameObject pfb, bool isUI) { CtorWithRoot(count, pfb, pfb.transform.parent, isUI); }
        
        
        public ComponentPool(T cpm, Transform parent, string name) { CtorWithNewRoot(0, cpm.gameObject, parent, name, false); }
        public ComponentPool(T cpm, Transform parent, string name, bool isUI) { CtorWithNewRoot(0, cpm.gameObject, parent, name, isUI); }

        public ComponentPool(GameObject pfb, Transform parent, string name) { CtorWithNewRoot(0, pfb, parent, name, false); }
        public ComponentPool(GameObject pfb, Transform parent, string name, bool isUI) { CtorWithNewRoot(0, pfb, parent, name, isUI); }

        //不实例化
        public ComponentPool(T cpm, Transform root) { CtorWithRoot(0, cpm.gameObject, root, false); }
        public ComponentPool(T cpm, Transform root, bool isUI) { CtorWithRoot(0, cpm.gameObject, root, isUI); }

        //不实例化
        public ComponentPool(GameObject pfb, Transform root) { CtorWithRoot(0, pfb, root, false); }
        public ComponentPool(GameObject pfb, Transform root, bool isUI) { CtorWithRoot(0, pfb, root, isUI); }

        //不实例化
        public ComponentPool(T cpm) { CtorWithRoot(0, cpm.gameObject, cpm.transform.parent, false); }
        public ComponentPool(T cpm, bool isUI) { CtorWithRoot(0, cpm.gameObject, cpm.transform.parent, isUI); }

        public ComponentPool(GameObject pfb) { CtorWithRoot(0, pfb, pfb.transform.parent, false); }
        public ComponentPool(GameObject pfb, bool isUI) { CtorWithRoot(0, pfb, pfb.transform.parent, isUI); }

        protected override void OnGet(T cpm)
        {
            cpm.gameObject.SetActive(true);
        }

        protected override T OnCreate()
        {
            // For UI, worldPositionStays is false, so the clone keeps its local position, rotation
            // and scale under the root instead of its world placement.
            GameObject go = Object.Instantiate(pfb);
            go.transform.SetParent(root,!isUI);
            
            // Returns null when the prefab's root object has no T component.
            return go.GetComponent<T>();
        }

        protected override void OnRecycle(T cpm)
        {
            // Unity's null check skips destroyed components, so they are never pushed back into
            // the pool.
            if (!cpm) return;
            
            // The base call pushes the component onto the unused stack before it is hidden and
            // reparented; this SetParent keeps world position whatever isUI is.
            base.OnRecycle(cpm);
            
            cpm.transform.gameObject.SetActive(false);
            cpm.transform.SetParent(root);
        }
    }
}
