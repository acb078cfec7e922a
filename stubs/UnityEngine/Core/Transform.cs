// Stand-in for Unity's Transform and RectTransform (UnityEngine): hierarchy, local/world space, RectTransform geometry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        internal Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];

        public virtual Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        /// <summary>
        /// This stub multiplies scales axis by axis and ignores rotation, while Unity derives
        /// lossyScale from the world matrix, so the two differ under a rotated, non-uniformly
        /// scaled parent.
        /// </summary>
        internal Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        internal Vector3 TransformPoint(Vector3 p)
        {
            var local = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + localPosition;
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(m_LocalRotation) * (local - localPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }
        internal Vector3 TransformDirection(Vector3 d) => rotation * d;
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void LookAt(Transform target)
        {
            var dir = target.position - position;
            if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Translate(Vector3 translation) => position = position + TransformDirection(translation);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == this || (parent != null && parent.IsChildOf(this))) return;
            var go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wPos = position, wScale = lossyScale;
            Quaternion wRot = rotation;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else GameObject.roots.Remove(go);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            else if (!go.m_IsAsset) GameObject.roots.Add(go);
            if (worldPositionStays)
            {
                rotation = wRot;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(Div(wScale.x, ps.x), Div(wScale.y, ps.y), Div(wScale.z, ps.z));
                position = wPos;
            }
            bool nowActive = go.activeInHierarchy;
            if (!wasActive && nowActive) Lifecycle.Activate(go);
            else if (wasActive && !nowActive) Lifecycle.Deactivate(go);
        }

        internal bool IsChildOf(Transform t)
        {
            for (var p = this; p != null; p = p.m_Parent) if (p == (object)t) return true;
            return false;
        }

        public int GetSiblingIndex() => m_Parent == null ? GameObject.roots.IndexOf(gameObject) : m_Parent.m_Children.IndexOf(this);
        /// <summary>
        /// A root Transform keeps its place in this stub, while Unity also reorders root objects
        /// among the scene's roots.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            var list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        internal Transform FindExisting(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.m_Children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        // On a placeholder, a missing child is made, as the real prefab would hold it.
        public Transform Find(string n)
        {
            var found = FindExisting(n);
            if (found != null || !gameObject.m_Placeholder) return found;
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.FindExisting(part) ?? t.MakeChild(part);
            }
            return t;
        }

        internal Transform MakeChild(string childName)
        {
            var go = new GameObject(childName, gameObject.m_IsAsset);
            go.m_Placeholder = gameObject.m_Placeholder;
            go.layer = gameObject.layer;
            if (this is RectTransform) go.transform.ToRect();
            go.transform.SetParent(this, false);
            return go.transform;
        }

        // Turns this Transform into a RectTransform in place (AddComponent<RectTransform>).
        internal RectTransform ToRect()
        {
            if (this is RectTransform rt) return rt;
            var r = new RectTransform { m_GameObject = m_GameObject };
            r.m_Parent = m_Parent;
            r.m_Children = m_Children;
            r.m_LocalRotation = m_LocalRotation;
            r.m_LocalScale = m_LocalScale;
            r.m_LocalPosition = m_LocalPosition;
            r.m_AnchoredPosition = new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            r.m_Awoken = m_Awoken;
            foreach (var c in m_Children) c.m_Parent = r;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = r;
            m_GameObject.components[0] = r;
            m_Destroyed = true;
            return r;
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] internal Vector2 m_AnchoredPosition;
        [SerializeField] internal Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

        Rect? parentRect => m_Parent is RectTransform p ? p.rect : (Rect?)null;

        public Rect rect
        {
            get
            {
                var size = m_SizeDelta;
                var pr = parentRect;
                if (pr.HasValue) size += Vector2.Scale(pr.Value.size, m_AnchorMax - m_AnchorMin);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        Vector2 AnchorReference()
        {
            var pr = parentRect;
            if (!pr.HasValue) return Vector2.zero;
            var p = pr.Value;
            var min = p.position + Vector2.Scale(p.size, m_AnchorMin);
            var max = p.position + Vector2.Scale(p.size, m_AnchorMax);
            return new Vector2(min.x + (max.x - min.x) * m_Pivot.x, min.y + (max.y - min.y) * m_Pivot.y);
        }

        public override Vector3 localPosition
        {
            get { var p = AnchorReference() + m_AnchoredPosition; return new Vector3(p.x, p.y, m_LocalPosition.z); }
            set { m_AnchoredPosition = new Vector2(value.x, value.y) - AnchorReference(); m_LocalPosition.z = value.z; }
        }

        public Vector2 offsetMin
        {
            get => m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                var offset = value - offsetMin;
                m_SizeDelta -= offset;
                m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                var offset = value - offsetMax;
                m_SizeDelta += offset;
                m_AnchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        internal void GetWorldCorners(Vector3[] four)
        {
            var r = rect;
            four[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            four[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            four[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            four[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
    }
}
