// Stand-in for Unity's Collider and Rigidbody (UnityEngine): no physics engine, only trigger messages from overlapping collider bounds,
// and moving bodies kept out of solid colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        // The game's colliders are triggers, so a placeholder prefab's collider is one; a scene's wall is solid.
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
                // Only the scale is applied, not the rotation, so on a rotated object these bounds
                // are not the world box that encloses the collider, which is what Unity's
                // Collider.bounds gives.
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
            var bodies = new List<Transform>();
            foreach (var root in GameObject.roots.ToArray())
                foreach (var go in root.Walk(false))
                    foreach (var c in go.components)
                    {
                        if (c is Collider col && col.m_Enabled && !col.m_Destroyed) all.Add(col);
                        else if (c is Rigidbody rb && !rb.m_IsKinematic) bodies.Add(rb.transform);
                    }
            foreach (var body in bodies)
                foreach (var col in all)
                    if (!col.isTrigger && !col.transform.IsChildOf(body)) PushOut(body, col);
            var now = new HashSet<(Collider, Collider)>();
            var bounds = all.ConvertAll(c => c.bounds);
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    // Any pair with at least one trigger gets trigger messages here, with or
                    // without a Rigidbody, where Unity needs a Rigidbody on one of the two; two
                    // solid colliders get no collision messages at all in this stub.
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

        // A body inside a solid box leaves it across the nearest face, as the box's surface would stop it.
        static void PushOut(Transform body, Collider solid)
        {
            var t = solid.transform;
            var p = t.InverseTransformPoint(body.position) - solid.center;
            Vector3 half = solid.size * 0.5f, s = t.lossyScale;
            float dx = (half.x - System.Math.Abs(p.x)) * System.Math.Abs(s.x);
            float dy = (half.y - System.Math.Abs(p.y)) * System.Math.Abs(s.y);
            float dz = (half.z - System.Math.Abs(p.z)) * System.Math.Abs(s.z);
            if (dx <= 0 || dy <= 0 || dz <= 0) return;
            if (dx <= dy && dx <= dz) p.x = p.x < 0 ? -half.x : half.x;
            else if (dz <= dy) p.z = p.z < 0 ? -half.z : half.z;
            else p.y = p.y < 0 ? -half.y : half.y;
            body.position = t.TransformPoint(p + solid.center);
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
