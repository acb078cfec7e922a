/*
 * Holds two pool layers. ObjectPool tracks handed-out items in a list and spare items in a stack.
 * BasePool adds hooks so subclasses decide how items are created, prepared on Get and reset on
 * recycle. In BasePool, Get pops a spare item or creates one, and Recycle and RecycleAll move
 * items to the stack only through OnRecycle. An override of OnRecycle must therefore call the
 * base, or the item never returns to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WDPool
{
    public class ObjectPool<T> : IRecycleAll
    {
        //需要用可修改对象避免缺值
        protected List<T> use = new List<T>();
        protected Stack<T> unuse = new Stack<T>();

        //以下是给同类型结构体、引用类型使用的方法，没有必要改进
        //原因是：如果写基础类，只需要 InitAction，那么剩余三个方法都要定义成虚方法
        //但一个 virtual 方法会消耗 8 byte 是可能创建比 action 多的基础类
        //也无法保证开发者会给其中一个方法以外的重写加上 override 关键词

        /// <summary>
        /// 获得
        /// </summary>
        /// <returns></returns>
        public virtual T Get()
        {
            T t;
            if (unuse.Count == 0)
            {
                // With nothing spare, this layer cannot create an item. It returns default, which
                // is null for reference types, and still records it as in use.
                t = default;
            }
            else
            {
                t = unuse.Pop();
            }
            
            use.Add(t);

            return t;
        }

        /// <summary>
        /// 回收单个对象
        /// </summary>
        /// <param name="t"></param>
        public virtual void Recycle(T t)
        {
            // This layer has no duplicate check: recycling an item twice pushes it twice, and an
            // item never taken from the pool is pushed as well.
            use.Remove(t);
            unuse.Push(t);
        }
        
        public virtual void RecycleAll()
        {
            //也可以选择倒着 for
            for (int i = 0; i < use.Count; i++)
            {
                unuse.Push(use[i]);
            }
            
            use.Clear();
        }
    }
}

namespace WDPool
{
    /// <summary>
    /// updata 于 2021.8.3
    /// 级联式继承的基础对象池
    /// </summary>
    public class BasePool<T> : ObjectPool<T>
    {

        public BasePool() { }
        



        /// <summary>
        /// Pre-fills the spare stack by sending each new item straight through OnRecycle. A count
        /// of 0 or less creates nothing.
        /// </summary>
        public virtual void Instantiate(int count)
        {
            for (int i = 0; i < count; i++)
            {
                OnRecycle(OnCreate());
            }
        }

        public override T Get()
        {
            T t;
            if (unuse.Count == 0)
            {
                t = OnCreate();
            }
            else
            {
                t = unuse.Pop();
            }
            
            use.Add(t);

            OnGet(t);

            return t;
        }

        public override void Recycle(T t)
        {
            // Contains scans the whole stack, so a second Recycle of the same item is ignored. An
            // item that did not come from this pool still reaches OnRecycle.
            if (unuse.Contains(t))
            {
                return;
            }
            
            use.Remove(t);
            
            OnRecycle(t);
        }
        
        /// <summary>
        /// 回收所有使用中的对象
        /// </summary>
        public override void RecycleAll()
        {
            //也可以选择倒着 for
            for (int i = 0; i < use.Count; i++)
            {
                // Each in-use item goes through OnRecycle, and the list is then cleared in one
                // step instead of item by item.
                OnRecycle(use[i]);
            }
            
            use.Clear();
        }

        /// <summary>
        /// 当获得可用对象时，用于获得前的操作
        /// </summary>
        protected virtual void OnGet(T t)
        {

        }

        protected virtual T OnCreate()
        {
            return default;
        }
        
        /// <summary>
        /// 当真正回收对象时，用于回收前的重置
        /// </summary>
        protected virtual void OnRecycle(T t)
        {
            // This is the only place where BasePool adds items to the spare stack.
            unuse.Push(t);
        }



    }
}
