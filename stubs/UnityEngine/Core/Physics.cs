// Stand-in for Unity's Collider and Rigidbody (UnityEngine): no physics engine, only trigger messages from overlapping collider bounds.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        // The game uses colliders only as triggers, so a placeholder prefab's collider is one.
        [SerializeField] internal bool isTrigger = true;
        [SerializeField] internal Vector3 center;
        [SerializeField] internal Vector3 size = Vector3.one;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var sz = Vector3.Scale(size, s);
                return new Bounds(transform.TransformPoint(center), new Vector3(System.Math.Abs(sz.x), System.Math.Abs(sz.y), System.Math.Abs(sz.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField] internal bool m_IsKinematic;
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
    }

    internal static class Physics
    {
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            var all = new List<Collider>();
            foreach (var root in GameObject.roots.ToArray())
                foreach (var go in root.Walk(false))
                    foreach (var c in go.components)
                        if (c is Collider col && col.m_Enabled && !col.m_Destroyed) all.Add(col);
            var now = new HashSet<(Collider, Collider)>();
            var bounds = all.ConvertAll(c => c.bounds);
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (!all[i].isTrigger && !all[j].isTrigger) continue;
                    if (all[i].gameObject == all[j].gameObject) continue;
                    if (bounds[i].Intersects(bounds[j])) now.Add(Key(all[i], all[j]));
                }
            foreach (var p in now)
                if (!s_Touching.Contains(p)) Send(p, "OnTriggerEnter");
            foreach (var p in s_Touching)
                if (!now.Contains(p) && p.Item1 && p.Item2) Send(p, "OnTriggerExit");
            s_Touching = now;
        }

        static (Collider, Collider) Key(Collider a, Collider b) => a.m_Id < b.m_Id ? (a, b) : (b, a);

        static void Send((Collider a, Collider b) p, string message)
        {
            Deliver(p.a, p.b, message);
            Deliver(p.b, p.a, message);
        }

        static void Deliver(Collider self, Collider other, string message)
        {
            if (!self || !other || !self.gameObject.activeInHierarchy) return;
            foreach (var c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) Lifecycle.Call(mb, message, other);
        }
    }
}
