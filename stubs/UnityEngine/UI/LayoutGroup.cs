// Stand-in for uGUI's LayoutGroup, HorizontalOrVerticalLayoutGroup, VerticalLayoutGroup and HorizontalLayoutGroup (UnityEngine.UI): Unity's placement rules, run by UIFrame.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [Serializable]
        internal class Padding
        {
            public int left, right, top, bottom;
            internal int horizontal => left + right;
            internal int vertical => top + bottom;
        }

        /// <summary>
        /// Padding is its own four-int class here, not Unity's RectOffset. It and childAlignment
        /// are plain fields, so changing them marks nothing dirty, where Unity's properties call
        /// SetDirty.
        /// </summary>
        [SerializeField] internal Padding padding = new Padding();
        public TextAnchor childAlignment = TextAnchor.UpperLeft;

        internal RectTransform rectTransform => transform as RectTransform;

        // The active RectTransform children that take part in the layout.
        internal List<RectTransform> rectChildren
        {
            get
            {
                var list = new List<RectTransform>();
                var t = transform;
                // Unity skips children whose layout element has ignoreLayout set. Here every
                // active RectTransform child counts.
                for (int i = 0; i < t.childCount; i++)
                    if (t.GetChild(i) is RectTransform rt && rt.gameObject.activeInHierarchy) list.Add(rt);
                return list;
            }
        }

        // Total minimum, preferred and flexible size along an axis (negative flexible: none).
        internal virtual void CalcSizes(int axis, out float min, out float preferred, out float flexible) { min = preferred = 0f; flexible = -1f; }
        // Places the children along an axis (0 = horizontal, done for all groups before 1 = vertical).
        internal virtual void SetLayout(int axis) { }

        internal static float Axis(Vector2 v, int axis) => axis == 0 ? v.x : v.y;
        internal static Vector2 WithAxis(Vector2 v, int axis, float value) { if (axis == 0) v.x = value; else v.y = value; return v; }
        internal static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;

        internal float PaddingOn(int axis) => axis == 0 ? padding.horizontal : padding.vertical;

        internal float GetAlignmentOnAxis(int axis) => axis == 0 ? ((int)childAlignment % 3) * 0.5f : ((int)childAlignment / 3) * 0.5f;

        internal float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float required = requiredSpaceWithoutPadding + PaddingOn(axis);
            float available = Axis(rectTransform.rect.size, axis);
            return (axis == 0 ? padding.left : padding.top) + (available - required) * GetAlignmentOnAxis(axis);
        }

        internal static void SetChildAlongAxis(RectTransform rect, int axis, float pos) => SetChildAlongAxis(rect, axis, pos, Axis(rect.sizeDelta, axis), false);
        internal static void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size) => SetChildAlongAxis(rect, axis, pos, size, true);

        static void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size, bool setSize)
        {
            if (rect == null) return;
            if (rect.anchorMin != Vector2.up) rect.anchorMin = Vector2.up;
            if (rect.anchorMax != Vector2.up) rect.anchorMax = Vector2.up;
            if (setSize)
            {
                var sd = WithAxis(rect.sizeDelta, axis, size);
                if (sd != rect.sizeDelta) rect.sizeDelta = sd;
            }
            float p = axis == 0 ? pos + size * rect.pivot.x : -pos - size * (1f - rect.pivot.y);
            var ap = WithAxis(rect.anchoredPosition, axis, p);
            if (ap != rect.anchoredPosition) rect.anchoredPosition = ap;
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// Spacing and the four child flags are plain fields, so setting them marks no layout
        /// dirty, unlike Unity's properties. The force-expand and control defaults of true match
        /// Unity's.
        /// </summary>
        public float spacing;
        public bool childForceExpandWidth = true;
        public bool childForceExpandHeight = true;
        public bool childControlWidth = true;
        public bool childControlHeight = true;

        internal abstract bool isVertical { get; }

        void GetChildSizes(RectTransform child, int axis, bool controlSize, bool forceExpand, out float min, out float preferred, out float flexible)
        {
            if (!controlSize)
            {
                min = preferred = Axis(child.sizeDelta, axis);
                flexible = 0f;
            }
            else UIFrame.LayoutSizes(child, axis, out min, out preferred, out flexible);
            if (forceExpand) flexible = Math.Max(flexible, 1f);
        }

        internal override void CalcSizes(int axis, out float totalMin, out float totalPreferred, out float totalFlexible)
        {
            float pad = PaddingOn(axis);
            bool control = axis == 0 ? childControlWidth : childControlHeight;
            bool expand = axis == 0 ? childForceExpandWidth : childForceExpandHeight;
            totalMin = totalPreferred = pad;
            totalFlexible = 0f;
            bool alongOther = isVertical ^ (axis == 1);
            var children = rectChildren;
            foreach (var child in children)
            {
                GetChildSizes(child, axis, control, expand, out var min, out var pref, out var flex);
                if (alongOther)
                {
                    totalMin = Math.Max(min + pad, totalMin);
                    totalPreferred = Math.Max(pref + pad, totalPreferred);
                    totalFlexible = Math.Max(flex, totalFlexible);
                }
                else
                {
                    totalMin += min + spacing;
                    totalPreferred += pref + spacing;
                    totalFlexible += flex;
                }
            }
            if (!alongOther && children.Count > 0) { totalMin -= spacing; totalPreferred -= spacing; }
            totalPreferred = Math.Max(totalMin, totalPreferred);
        }

        internal override void SetLayout(int axis)
        {
            float size = Axis(rectTransform.rect.size, axis);
            bool control = axis == 0 ? childControlWidth : childControlHeight;
            bool expand = axis == 0 ? childForceExpandWidth : childForceExpandHeight;
            float align = GetAlignmentOnAxis(axis);
            bool alongOther = isVertical ^ (axis == 1);
            var children = rectChildren;
            if (alongOther)
            {
                float inner = size - PaddingOn(axis);
                foreach (var child in children)
                {
                    GetChildSizes(child, axis, control, expand, out var min, out var pref, out var flex);
                    float required = Clamp(inner, min, flex > 0f ? size : pref);
                    float start = GetStartOffset(axis, required);
                    if (control) SetChildAlongAxis(child, axis, start, required);
                    else SetChildAlongAxis(child, axis, start + (required - Axis(child.sizeDelta, axis)) * align);
                }
                return;
            }
            CalcSizes(axis, out var tMin, out var tPref, out var tFlex);
            float pos = axis == 0 ? padding.left : padding.top;
            float multiplier = 0f;
            float surplus = size - tPref;
            if (surplus > 0f)
            {
                if (tFlex == 0f) pos = GetStartOffset(axis, tPref - PaddingOn(axis));
                else if (tFlex > 0f) multiplier = surplus / tFlex;
            }
            float lerp = tMin != tPref ? Clamp((size - tMin) / (tPref - tMin), 0f, 1f) : 0f;
            foreach (var child in children)
            {
                GetChildSizes(child, axis, control, expand, out var min, out var pref, out var flex);
                float childSize = min + (pref - min) * lerp + flex * multiplier;
                if (control) SetChildAlongAxis(child, axis, pos, childSize);
                else SetChildAlongAxis(child, axis, pos + (childSize - Axis(child.sizeDelta, axis)) * align);
                pos += childSize + spacing;
            }
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override bool isVertical => true;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override bool isVertical => false;
    }
}
