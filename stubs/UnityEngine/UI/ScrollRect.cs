// Stand-in for uGUI's ScrollRect (UnityEngine.UI): normalizedPosition moves the content within the content/viewport size difference.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        public bool horizontal = true;
        public bool vertical = true;

        // On a placeholder prefab's instance, a missing Viewport/Content is made as in Unity's Scroll View.
        public RectTransform content
        {
            get
            {
                if (m_Content == null && IsPlaceholder() && viewport != null)
                    m_Content = Grow(viewport, "Content", new Vector2(0f, 1f), Vector2.one, new Vector2(0f, 300f));
                return m_Content;
            }
            set => m_Content = value;
        }

        public RectTransform viewport
        {
            get
            {
                if (m_Viewport == null && IsPlaceholder()) m_Viewport = Grow(transform, "Viewport", Vector2.zero, Vector2.one, Vector2.zero);
                return m_Viewport;
            }
            set => m_Viewport = value;
        }

        bool IsPlaceholder() => gameObject != null && gameObject.m_Placeholder;

        static RectTransform Grow(Transform parent, string name, Vector2 anchorMin, Vector2 anchorMax, Vector2 sizeDelta)
        {
            if (parent.FindExisting(name) is RectTransform existing) return existing;
            var rt = parent.Find(name) as RectTransform;
            if (rt == null) return null;
            rt.anchorMin = anchorMin;
            rt.anchorMax = anchorMax;
            rt.pivot = new Vector2(0f, 1f);
            rt.sizeDelta = sizeDelta;
            rt.anchoredPosition = Vector2.zero;
            return rt;
        }

        RectTransform viewRect { get { if (viewport != null) return viewport; return transform as RectTransform; } }

        public Vector2 normalizedPosition
        {
            get => new Vector2(GetNormalized(0), GetNormalized(1));
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }

        static float Axis(Vector2 v, int axis) => axis == 0 ? v.x : v.y;

        // Unity's bounds: the view's rect and the content's rect in view space, the content padded to at least the view's size.
        bool Bounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            viewMin = viewSize = contentMin = contentSize = 0f;
            var view = viewRect;
            var content = this.content;
            if (content == null || view == null) return false;
            UIFrame.AfterLateUpdate();
            var vr = view.rect;
            viewMin = Axis(vr.min, axis);
            viewSize = Axis(vr.size, axis);
            var corners = new Vector3[4];
            content.GetWorldCorners(corners);
            float min = float.MaxValue, max = float.MinValue;
            foreach (var c in corners)
            {
                float p = Axis(view.InverseTransformPoint(c), axis);
                min = Math.Min(min, p);
                max = Math.Max(max, p);
            }
            contentMin = min;
            contentSize = max - min;
            float excess = viewSize - contentSize;
            if (excess > 0f)
            {
                contentMin -= excess * Axis(content.pivot, axis);
                contentSize = viewSize;
            }
            return true;
        }

        float GetNormalized(int axis)
        {
            if (!Bounds(axis, out var vMin, out var vSize, out var cMin, out var cSize)) return 0f;
            // Sizes count as equal within an absolute 1e-4, where Unity uses Mathf.Approximately,
            // whose tolerance grows with the sizes; in that case the result is 1 when the view
            // starts past the content and else 0.
            if (cSize <= vSize || Math.Abs(cSize - vSize) < 1e-4f) return vMin > cMin ? 1f : 0f;
            return (vMin - cMin) / (cSize - vSize);
        }

        void SetNormalized(float value, int axis)
        {
            if (!Bounds(axis, out var vMin, out var vSize, out var cMin, out var cSize)) return;
            float hidden = cSize - vSize;
            float newMin = vMin - value * hidden;
            var content = this.content;
            var ap = content.anchoredPosition;
            float next = Axis(ap, axis) + newMin - cMin;
            // Unity also sets the scroll velocity on this axis to zero and updates its bounds
            // after a move; this stub keeps no velocity.
            if (Math.Abs(Axis(ap, axis) - next) <= 0.01f) return;
            if (axis == 0) ap.x = next; else ap.y = next;
            content.anchoredPosition = ap;
        }
    }
}
