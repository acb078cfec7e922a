// Stand-in for UnityEngine.Events (UnityAction, UnityEvent): runtime listeners only, never copied when an object is cloned.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> m_Calls;

        public void RemoveAllListeners() => m_Calls?.Clear();

        internal void AddCall(Delegate call)
        {
            if (call == null) return;
            if (m_Calls == null) m_Calls = new List<Delegate>();
            m_Calls.Add(call);
        }

        internal void RemoveCall(Delegate call) => m_Calls?.RemoveAll(d => d.Equals(call));

        // Listeners as they were when Invoke began: adding or removing during the call changes the next one.
        internal Delegate[] Snapshot() => m_Calls == null ? Array.Empty<Delegate>() : m_Calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() { foreach (UnityAction a in Snapshot()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
    }
}
