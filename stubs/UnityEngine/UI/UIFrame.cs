// Stand-in for uGUI's canvas update (Canvas.willRenderCanvases, LayoutRebuilder, GraphicRaycaster): sizes root canvases, runs layout, raycasts UI.
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    internal static class UIFrame
    {
        // Component lookups that never grow a placeholder's components (GetComponent<T> would).
        internal static T Find<T>(GameObject go) where T : class
        {
            if (go == null) return null;
            foreach (var c in go.components)
                if (c is T t && !c.m_Destroyed) return t;
            return null;
        }

        internal static T FindEnabled<T>(GameObject go) where T : Behaviour
        {
            if (go == null) return null;
            foreach (var c in go.components)
                if (c is T t && !c.m_Destroyed && t.isActiveAndEnabled) return t;
            return null;
        }

        // The nearest enabled Canvas on t or its ancestors.
        internal static Canvas CanvasOf(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                var c = FindEnabled<Canvas>(t.gameObject);
                if (c != null) return c;
            }
            return null;
        }

        // Whether rect is drawn by a canvas whose screen points are its world points.
        internal static bool IsOverlay(RectTransform rect)
        {
            var c = CanvasOf(rect);
            return c != null && c.eventCamera == null;
        }

        // The camera a RectTransform's canvas is seen through (null: overlay or no canvas).
        internal static Camera EventCameraOf(Transform t)
        {
            var c = CanvasOf(t);
            return c != null ? c.eventCamera : null;
        }

        // Once a frame after LateUpdate: root canvases to the screen, then layout, horizontal then vertical.
        internal static void AfterLateUpdate()
        {
            var roots = GameObject.roots.ToArray();
            foreach (var r in roots) if (!r.m_Destroyed) Walk(r.transform, false, 0);
            foreach (var r in roots) if (!r.m_Destroyed) Walk(r.transform, false, 1);
        }

        static void Walk(Transform t, bool underCanvas, int axis)
        {
            var go = t.gameObject;
            if (!go.m_ActiveSelf) return;
            if (t is RectTransform)
            {
                if (!underCanvas && axis == 0)
                {
                    var c = FindEnabled<Canvas>(go);
                    if (c != null) SizeCanvas(c);
                }
                if (!underCanvas) underCanvas = FindEnabled<Canvas>(go) != null;
                // Every active RectTransform under a canvas gets its ContentSizeFitter and
                // LayoutGroup layout applied on every frame in this stub, unlike Unity's
                // LayoutRebuilder, which rebuilds only the layout roots that were marked dirty.
                foreach (var c in go.components)
                    if (c is ContentSizeFitter f && !f.m_Destroyed && f.isActiveAndEnabled) f.SetLayout(axis);
                foreach (var c in go.components)
                    if (c is LayoutGroup g && !g.m_Destroyed && g.isActiveAndEnabled) g.SetLayout(axis);
            }
            if (axis == 1 && underCanvas) RebuildGraphics(go);
            var children = t.m_Children;
            for (int i = 0; i < children.Count; i++) Walk(children[i], underCanvas, axis);
        }

        // Dirty graphics get their mesh rebuilt (OnPopulateMesh), as the canvas does before it draws.
        static void RebuildGraphics(GameObject go)
        {
            var comps = go.components;
            for (int i = 0; i < comps.Count; i++)
            {
                if (!(comps[i] is Graphic g) || !g.m_Dirty || g.m_Destroyed || !g.isActiveAndEnabled) continue;
                try { g.BuildMesh(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static float ScaleFactor(Canvas c)
        {
            var cs = FindEnabled<CanvasScaler>(c.gameObject);
            return cs != null ? cs.ScaleFor(Screen.width, Screen.height) : 1f;
        }

        // A root canvas covers the screen: an overlay one at the screen's centre in screen units, a camera one fills the view at planeDistance.
        internal static void SizeCanvas(Canvas c)
        {
            if (c == null || c.gameObject == null || !c.isActiveAndEnabled || !c.isRootCanvas) return;
            if (c.renderMode == RenderMode.WorldSpace) return;
            var rt = c.transform as RectTransform;
            if (rt == null) return;
            float w = Screen.width, h = Screen.height, s = ScaleFactor(c);
            if (s <= 0f) s = 1f;
            var half = new Vector2(0.5f, 0.5f);
            if (rt.pivot != half) rt.pivot = half;
            if (rt.anchorMin != Vector2.zero) rt.anchorMin = Vector2.zero;
            if (rt.anchorMax != Vector2.zero) rt.anchorMax = Vector2.zero;
            var size = new Vector2(w / s, h / s);
            if (rt.sizeDelta != size) rt.sizeDelta = size;
            var cam = c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera != null ? c.worldCamera : null;
            if (cam == null)
            {
                Place(rt, new Vector3(w / 2f, h / 2f, 0f), Quaternion.identity, s);
                return;
            }
            var ct = cam.transform;
            float d = c.planeDistance;
            float viewHeight = 2f * cam.HalfHeight(d);
            Place(rt, ct.position + ct.forward * d, ct.rotation, viewHeight / size.y);
        }

        static void Place(Transform t, Vector3 position, Quaternion rotation, float worldScale)
        {
            var ps = t.parent == null ? Vector3.one : t.parent.lossyScale;
            var ls = new Vector3(Div(worldScale, ps.x), Div(worldScale, ps.y), Div(worldScale, ps.z));
            if (!Same(t.localScale, ls)) t.localScale = ls;
            var r = t.rotation;
            if (r.x != rotation.x || r.y != rotation.y || r.z != rotation.z || r.w != rotation.w) t.rotation = rotation;
            if (!Same(t.position, position)) t.position = position;
        }

        static float Div(float a, float b) => b == 0f ? a : a / b;
        static bool Same(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;

        // Unity's LayoutUtility: the largest min/preferred/flexible size the enabled layout elements of rt give (preferred at least min).
        internal static void LayoutSizes(RectTransform rt, int axis, out float min, out float preferred, out float flexible)
        {
            min = preferred = flexible = 0f;
            // Only LayoutGroup, Image and Text sizes count in this stub, and they are all treated
            // alike, unlike Unity's LayoutUtility, which also reads LayoutElement components and
            // lets an element with a higher layoutPriority override the values of lower ones.
            foreach (var c in rt.gameObject.components)
            {
                if (c.m_Destroyed || c is Behaviour b && !b.isActiveAndEnabled) continue;
                float mn, pf, fx = -1f;
                if (c is LayoutGroup g) g.CalcSizes(axis, out mn, out pf, out fx);
                else if (c is Image im) { mn = 0f; pf = im.PreferredSize(axis); }
                else if (c is Text tx) { mn = 0f; pf = tx.PreferredSize(axis); }
                else continue;
                min = Math.Max(min, mn);
                preferred = Math.Max(preferred, pf);
                flexible = Math.Max(flexible, fx);
            }
            preferred = Math.Max(min, preferred);
        }

        internal static void SetSizeWithCurrentAnchors(RectTransform rt, int axis, float size)
        {
            var parentSize = rt.parent is RectTransform p ? p.rect.size : Vector2.zero;
            var sd = rt.sizeDelta;
            if (axis == 0) sd.x = size - parentSize.x * (rt.anchorMax.x - rt.anchorMin.x);
            else sd.y = size - parentSize.y * (rt.anchorMax.y - rt.anchorMin.y);
            if (sd != rt.sizeDelta) rt.sizeDelta = sd;
        }

        struct Hit { public RaycastResult result; public bool overlay; public int order; public int index; }

        class Ctx
        {
            public Canvas root;
            public Camera cam;
            public bool overlay, raycaster;
            public int order;
        }

        // GraphicRaycaster over every canvas: the graphics under a screen point, top-most first.
        internal static void Raycast(Vector2 screenPoint, List<RaycastResult> results)
        {
            var hits = new List<Hit>();
            int index = 0;
            foreach (var r in GameObject.roots.ToArray())
                if (!r.m_Destroyed) Collect(r.transform, null, screenPoint, hits, ref index);
            hits.Sort((a, b) =>
            {
                if (a.overlay != b.overlay) return a.overlay ? -1 : 1;
                if (a.order != b.order) return b.order.CompareTo(a.order);
                return b.index.CompareTo(a.index);
            });
            foreach (var h in hits) results.Add(h.result);
        }

        static void Collect(Transform t, Ctx ctx, Vector2 sp, List<Hit> hits, ref int index)
        {
            var go = t.gameObject;
            if (!go.m_ActiveSelf) return;
            var canvas = FindEnabled<Canvas>(go);
            if (canvas != null)
            {
                var next = new Ctx { raycaster = FindEnabled<GraphicRaycaster>(go) != null };
                if (ctx == null)
                {
                    next.root = canvas;
                    next.cam = canvas.eventCamera;
                    next.overlay = next.cam == null;
                    next.order = canvas.sortingOrder;
                }
                else
                {
                    next.root = ctx.root;
                    next.cam = ctx.cam;
                    next.overlay = ctx.overlay;
                    next.order = canvas.overrideSorting ? canvas.sortingOrder : ctx.order;
                }
                ctx = next;
            }
            if (ctx != null)
                foreach (var c in go.components)
                {
                    if (!(c is Graphic g) || g.m_Destroyed || !g.isActiveAndEnabled) continue;
                    int depth = index++;
                    if (!ctx.raycaster || !g.raycastTarget) continue;
                    var rt = g.rectTransform;
                    if (rt == null || !RectTransformUtility.RectangleContainsScreenPoint(rt, sp, ctx.cam) || !PassesFilters(t, sp, ctx.cam)) continue;
                    float distance = 0f;
                    if (ctx.cam != null)
                    {
                        var ct = ctx.cam.transform;
                        distance = Vector3.Dot(ct.forward, rt.position - ct.position);
                        if (distance < 0f) continue;
                    }
                    hits.Add(new Hit
                    {
                        result = new RaycastResult { gameObject = go, depth = depth, sortingOrder = ctx.order, distance = distance, screenPosition = sp, eventCamera = ctx.cam },
                        overlay = ctx.overlay, order = ctx.order, index = depth,
                    });
                }
            var children = t.m_Children;
            for (int i = 0; i < children.Count; i++) Collect(children[i], ctx, sp, hits, ref index);
        }

        // Unity's Graphic.Raycast: every enabled Mask on the way up must contain the point; an override-sorting canvas ends the walk.
        static bool PassesFilters(Transform t, Vector2 sp, Camera cam)
        {
            // Only Mask components can reject the point in this stub, unlike Unity's
            // Graphic.Raycast, which asks every ICanvasRaycastFilter on the way up, including
            // RectMask2D, Image alpha hit testing and CanvasGroup.
            for (; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var c in t.gameObject.components)
                {
                    if (c.m_Destroyed) continue;
                    if (c is Canvas cv && cv.isActiveAndEnabled && cv.overrideSorting) stop = true;
                    if (c is Mask m && !m.IsRaycastLocationValid(sp, cam)) return false;
                }
                if (stop) break;
            }
            return true;
        }

        // Where an object shows on screen: a UI element's centre through its canvas, else its position through Camera.main.
        internal static bool ScreenPointOf(GameObject go, out Vector2 screenPoint)
        {
            screenPoint = Vector2.zero;
            if (go == null) return false;
            AfterLateUpdate();
            var canvas = CanvasOf(go.transform);
            if (go.transform is RectTransform rt && canvas != null)
            {
                var corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                screenPoint = RectTransformUtility.WorldToScreenPoint(canvas.eventCamera, (corners[0] + corners[2]) * 0.5f);
                return true;
            }
            var main = Camera.main;
            if (main == null) return false;
            screenPoint = main.WorldToScreenPoint(go.transform.position);
            return true;
        }
    }
}
