/*
 * Shared setup for pools of Unity objects. Both helpers store the prefab, the root and the UI
 * flag, then pre-create count instances through the virtual Instantiate, so the subclass's
 * OnCreate and OnRecycle already run during construction. CtorWithRoot uses a root it is given,
 * while CtorWithNewRoot creates an empty, named GameObject under parent to serve as root.
 */
using UnityEngine;

namespace WDPool
{
    /// <summary>
    /// updata2021.8.3
    /// 用于给 UnityObject 的相关类型使用的对象池
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class UnityObjectPool<T> : BasePool<T> where T:Object
    {
        public bool isUI;
        
        /// <summary>
        /// updata 2021.8.30
        /// 预制体
        /// </summary>
        protected GameObject pfb;
        
        /// <summary>
        /// 容纳所有创建出来对象的父物体
        /// </summary>
        protected Transform root;

        public Transform Root => root;

        protected void CtorWithRoot(int count, GameObject pfb, Transform root, bool isUI)
        {
            // A missing or destroyed prefab leaves every field unset and creates nothing.
            if (!pfb)
            {
                return;
            }
            
            //如果是项目没有使用的预制体，会默认先加载进场景
            //如果有情况是可以先加载进场景再创造对象池的
            //框架层需要判断设置
            
            if (pfb.transform.parent != null)
            {
                // A template that has a parent is hidden, so its clones start inactive until OnGet
                // activates them. A template with no parent is made active.
                pfb.SetActive(false);
            }
            else
            {
                pfb.SetActive(true);
            }
            

            // The fields are set before Instantiate because OnCreate reads pfb, root and isUI.
            this.isUI = isUI;
            this.pfb = pfb;
            this.root = root;

            Instantiate(count);
        }
        
        protected void CtorWithNewRoot(int count, GameObject pfb, Transform parent, string name, bool isUI)
        {
            if (!pfb)
            {
                return;
            }
            
            //可以更改：如果是项目没有使用的预制体，会默认先加载进场景
            if (pfb.transform.parent != null)
            {
                pfb.SetActive(false);
            }
            else
            {
                pfb.SetActive(true);
            }
            

            this.isUI = isUI;
            this.pfb = pfb;
            root = new GameObject(name).transform;
            // A null parent leaves the new root at the top level of the scene.
            root.SetParent(parent);
            
            Instantiate(count);
        }
    }
}
