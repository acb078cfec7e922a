// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine): coroutines and Invoke over the stand-in's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; } }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            foreach (var go in m_GameObject.Walk(false))
            {
                var c = go.FindComponent(typeof(T));
                if (c is T t) return t;
            }
            // When no object in the walk holds a T, Unity's GetComponentInChildren returns null.
            // This stub instead goes on to GrowComponent and returns whatever that gives, if it is
            // a T.
            var grown = m_GameObject.GrowComponent(typeof(T));
            return grown is T g ? g : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            foreach (var go in m_GameObject.Walk(false))
                foreach (var c in go.components)
                    if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [NonSerialized] internal bool m_EnableCalled;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject == null || !m_GameObject.activeInHierarchy || !m_Awoken) return;
                if (value) Lifecycle.Enable(this);
                else Lifecycle.Disable(this);
            }
        }

        /// <summary>
        /// Unity's isActiveAndEnabled is public, but here it is internal, so game code cannot read
        /// it from this stub.
        /// </summary>
        internal bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            PlayerLoop.s_Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.m_Stopped = true;
        }

        /// <summary>
        /// StopAllCoroutines is public in Unity but internal here, so game code cannot call it
        /// against this stub.
        /// </summary>
        internal void StopAllCoroutines()
        {
            foreach (var co in PlayerLoop.s_Coroutines)
                if (co.m_Owner == this) co.m_Stopped = true;
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.s_Invokes.Add(new PlayerLoop.PendingInvoke { owner = this, method = methodName, at = Time.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.s_Invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done, m_Stopped;
        object m_Wait;
        int m_WaitFrame;
        float m_WaitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal bool finished => m_Done || m_Stopped;

        // Whether the coroutine may go on in this frame.
        internal bool Ready()
        {
            if (finished) return false;
            switch (m_Wait)
            {
                case WaitForSeconds _: return Time.time >= m_WaitUntil;
                case Coroutine c: return c.finished;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount > m_WaitFrame;
            }
        }

        internal void Step()
        {
            while (!finished)
            {
                if (Object.IsNull(m_Owner)) { m_Stopped = true; return; }
                var top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_Stopped = true; return; }
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { m_Done = true; return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Wait = cur;
                m_WaitFrame = Time.frameCount;
                if (cur is WaitForSeconds ws) m_WaitUntil = Time.time + ws.m_Seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
