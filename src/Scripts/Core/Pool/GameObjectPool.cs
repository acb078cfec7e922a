/*
 * Pools clones of one prefab as plain GameObjects, with the same constructor shapes as
 * ComponentPool except the component variants. Get pops or clones an object and activates it.
 * Recycling a live object hides it, moves it under the root and pushes it onto the unused stack.
 */
using UnityEngine;

namespace WDPool
{
    /// <summary>
    /// updata 2021.8.3
    /// 用于预制体的对象池
    /// </summary>
    public class GameObjectPool : UnityObjectPool<GameObject>
    {

        /// <summary>
        /// No prefab or root is set, and only a subclass can set them later through the protected
        /// CtorWithRoot or CtorWithNewRoot.
        /// </summary>
        public GameObjectPool() { }

        public GameObjectPool(int count, GameObject pfb, Transform parent, string name) { CtorWithNewRoot(count, pfb, parent, name, false); }
        public GameObjectPool(int count, GameObject pfb, Transform parent, string name, bool isUI) { CtorWithNewRoot(count, pfb, parent, name, isUI); }
        
        public GameObjectPool(int count, GameObject pfb, Transform root) { CtorWithRoot(count, pfb, root, false); }
        public GameObjectPool(int count, GameObject pfb, Transform root, bool isUI) { CtorWithRoot(count, pfb, root, isUI); }

        //从父物体生产池
        public GameObjectPool(int count, GameObject pfb) { CtorWithRoot(count, pfb, pfb.transform.parent, false); }
        public GameObjectPool(int count, GameObject pfb, bool isUI) { CtorWithRoot(count, pfb, pfb.transform.parent, isUI); }
        
        
        public GameObjectPool(GameObject pfb, Transform parent, string name) { CtorWithNewRoot(0, pfb, parent, name, false); }
        public GameObjectPool(GameObject pfb, Transform parent, string name, bool isUI) { CtorWithNewRoot(0, pfb, parent, name, isUI); }

        public GameObjectPool(GameObject pfb, Transform root) { CtorWithRoot(0, pfb, root, false); }
        public GameObjectPool(GameObject pfb, Transform root, bool isUI) { CtorWithRoot(0, pfb, root, isUI); }

        public GameObjectPool(GameObject pfb) { CtorWithRoot(0, pfb, pfb.transform.parent, false); }
        public GameObjectPool(GameObject pfb, bool isUI) { CtorWithRoot(0, pfb, pfb.transform.parent, isUI); }

        /// <summary>
        /// 当真正使用对象前，初始化它
        /// </summary>
        protected override void OnGet(GameObject go)
        {
            go.SetActive(true);
        }

        protected override GameObject OnCreate()
        {
            GameObject go = Object.Instantiate(pfb);
            // With isUI true, the clone keeps its local position, rotation and scale under the
            // root; otherwise its world placement is kept.
            go.transform.SetParent(root,!isUI);
            
            return go;
        }
        
        protected override void OnRecycle(GameObject go)
        {
            if (!go) return;//如果被删过了，for 循环也就不用处理了

            // Unlike ComponentPool, the object is hidden and reparented before the push.
            // SetParent(root) keeps world position whatever isUI is.
            go.SetActive(false);
            go.transform.SetParent(root);
            
            //为了可以继续回收
            base.OnRecycle(go);
        }
    }
}
