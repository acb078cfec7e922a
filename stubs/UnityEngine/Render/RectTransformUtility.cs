// Stand-in for UnityEngine.RectTransformUtility: screen points onto a RectTransform's plane (the inverse of the camera's projection).
using System;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            if (rect == null) return false;
            // A camera passed for an overlay canvas is dropped here, while Unity uses whatever
            // camera it is given and leaves passing null for an overlay canvas to the caller.
            if (cam != null && UIFrame.IsOverlay(rect)) cam = null;
            Vector3 origin, dir;
            if (cam == null) { origin = new Vector3(screenPoint.x, screenPoint.y, 0f); dir = Vector3.forward; }
            else cam.ScreenPointToRay(screenPoint, out origin, out dir);
            var normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(dir, normal);
            if (Math.Abs(denom) < 1e-8f) return false;
            float t = Vector3.Dot(rect.position - origin, normal) / denom;
            if (cam != null && t < 0f) return false;
            worldPoint = origin + dir * t;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        internal static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
            => ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);

        // Where a world point of a RectTransform's canvas shows on screen.
        internal static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
            => cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}
