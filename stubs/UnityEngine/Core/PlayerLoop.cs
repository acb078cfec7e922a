// Stand-in for Unity's player loop (UnityEngine): the frame the host runs, and the messages Unity sends to MonoBehaviours.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The one entry the host calls: runs one frame of the given real-time length.
    public static class PlayerLoop
    {
        internal struct PendingInvoke { public MonoBehaviour owner; public string method; public float at; }

        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        internal static readonly List<Object> s_DestroyQueue = new List<Object>();
        internal static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        static float s_FixedTime;
        static bool s_Paused;

        public static void RunFrame(float deltaTime)
        {
            if (s_Paused) return;
            Time.BeginFrame(deltaTime);
            SceneManager.LoadPending();
            foreach (var op in s_Operations.ToArray()) op.Complete();
            s_Operations.Clear();

            while (s_FixedTime + Time.fixedDeltaTime <= Time.time)
            {
                s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixed = true;
                Send("FixedUpdate");
                Physics.Step();
                Time.s_InFixed = false;
            }

            foreach (var b in s_Behaviours.ToArray())
                if (!b.m_Started && b.m_Awoken && b.isActiveAndEnabled && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    Lifecycle.Call(b, "Start");
                }
            Send("Update");
            RunInvokes();
            UnityPlayer.Deliver();
            RunCoroutines();
            Send("LateUpdate");
            FlushDestroyed();
            UIFrame.AfterLateUpdate();
            // In this stub, PlayerPrefs changed during the frame are written to disk at its end,
            // where Unity writes them when PlayerPrefs.Save is called or the application quits.
            PlayerPrefs.Flush();
        }

        static void Send(string message)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed) Lifecycle.Call(b, message);
        }

        static void RunInvokes()
        {
            var due = s_Invokes.FindAll(i => i.at <= Time.time);
            s_Invokes.RemoveAll(i => i.at <= Time.time);
            foreach (var i in due)
            {
                if (Object.IsNull(i.owner)) continue;
                var m = Lifecycle.Find(i.owner.GetType(), i.method, Type.EmptyTypes);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called."); continue; }
                Lifecycle.Invoke(i.owner, m, null);
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in s_Coroutines.ToArray())
                if (co.Ready()) co.Step();
            s_Coroutines.RemoveAll(c => c.finished);
        }

        internal static void FlushDestroyed()
        {
            while (s_DestroyQueue.Count > 0)
            {
                var list = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (var o in list) Lifecycle.DestroyNow(o);
            }
        }

        // Sends OnApplicationFocus and OnApplicationPause, as Unity does when the player leaves the app (the phone's
        // home button) or comes back to it, and keeps PlayerPrefs. No frame runs while the player is away.
        public static void Pause(bool paused)
        {
            s_Paused = paused;
            foreach (var message in paused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" })
                foreach (var b in s_Behaviours.ToArray())
                    if (!b.m_Destroyed && b.m_Awoken) Lifecycle.Call(b, message, message == "OnApplicationPause" ? paused : !paused);
            PlayerPrefs.Flush();
        }

        // Sends OnApplicationQuit, as Unity does when the player quits, and keeps PlayerPrefs.
        public static void Quit()
        {
            // Only OnApplicationQuit is sent and nothing is destroyed, where Unity, after
            // OnApplicationQuit, also sends OnDisable and OnDestroy to the objects it tears down
            // as it shuts down.
            foreach (var b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.m_Awoken) Lifecycle.Call(b, "OnApplicationQuit");
            PlayerPrefs.Flush();
        }
    }

    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, Type[] args)
        {
            var key = (type, name + args.Length);
            if (s_Methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            s_Methods[key] = m;
            return m;
        }

        internal static void Call(Component c, string message)
        {
            var m = Find(c.GetType(), message, Type.EmptyTypes);
            if (m != null) Invoke(c, m, null);
        }

        internal static void Call(Component c, string message, object arg)
        {
            var m = Find(c.GetType(), message, new[] { arg.GetType().IsSubclassOf(typeof(Collider)) ? typeof(Collider) : arg.GetType() });
            if (m != null) Invoke(c, m, new[] { arg });
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static void OnAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.m_IsAsset && !PlayerLoop.s_Behaviours.Contains(mb)) PlayerLoop.s_Behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake");
            }
            if (c is Behaviour b && b.m_Enabled && !b.m_EnableCalled && c.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.m_EnableCalled = true;
            Call(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.m_EnableCalled) return;
            b.m_EnableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void Activate(GameObject root)
        {
            foreach (var go in new List<GameObject>(root.Walk(false)))
                foreach (var c in go.components.ToArray())
                    if (go.activeInHierarchy)
                    {
                        if (c is MonoBehaviour mb && !PlayerLoop.s_Behaviours.Contains(mb) && !mb.m_Destroyed) PlayerLoop.s_Behaviours.Add(mb);
                        Wake(c);
                    }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (var go in new List<GameObject>(root.Walk(false, true)))
                foreach (var c in go.components.ToArray())
                {
                    if (c is Behaviour b) Disable(b);
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                var all = new List<GameObject>(go.Walk(true));
                var t = go.transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                else GameObject.roots.Remove(go);
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToArray()) DestroyComponent(c, false);
                    g.m_Destroyed = true;
                }
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                DestroyComponent(c, true);
                c.gameObject.components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool disable)
        {
            if (c.m_Destroyed) return;
            if (disable && c is Behaviour b) Disable(b);
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.m_Awoken) Call(mb, "OnDestroy");
                PlayerLoop.s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }
    }
}
