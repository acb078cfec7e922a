/*
 * Pools prefab clones wrapped in an info object that holds at least the clone's transform. A
 * subclass builds the wrapper in CreateInfo. Get activates the wrapped object, and recycling
 * pushes the wrapper back, hides the object and reparents it under root.
 */
using UnityEngine;

namespace WDPool
{
    /// <summary>
    /// 规定了 InfoPool 中所有处理对象必须有的成员
    /// </summary>
    public class IPoolInfo
    {
        public Transform tsf;
    }

    /// <summary>
    /// 完整的对象池，范型储存了私有类型来充当具体的对象
    /// </summary>
    /// <typeparam name="TInfo"></typeparam>
    public abstract class InfoPool<TInfo> : BasePool<TInfo>
        where TInfo:IPoolInfo
    {
        protected GameObject pfb;
        protected Transform root;
        
        public InfoPool(GameObject pfb, Transform root) : base()
        {
            this.pfb = pfb;
            this.root = root;
        }

        protected override void OnGet(TInfo info)
        {
            info.tsf.gameObject.SetActive(true);
        }

        protected abstract TInfo CreateInfo(Transform tsf);

        protected override TInfo OnCreate()
        {
            GameObject go = Object.Instantiate(pfb);
            // Keeps world position when parenting. The prefab's active state is not changed here,
            // so clones start with whatever state the prefab has.
            go.transform.SetParent(root);

            return CreateInfo(go.transform);
        }

        protected override void OnRecycle(TInfo info)
        {
            base.OnRecycle(info);

            info.tsf.gameObject.SetActive(false);
            info.tsf.SetParent(root);
        }
    }
}
