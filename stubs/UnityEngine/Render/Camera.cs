// Stand-in for UnityEngine.Camera: no rendering, only its projection for screen/world conversions (left-handed, looks along its +Z).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum CameraType { Game = 1, SceneView = 2, Preview = 4, VR = 8, Reflection = 16 }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public bool orthographic;
        [SerializeField] internal float orthographicSize = 5f;
        [SerializeField] internal float fieldOfView = 60f;
        [SerializeField] internal float nearClipPlane = 0.3f;
        [SerializeField] internal float farClipPlane = 1000f;
        [SerializeField] internal float depth;

        public Camera() { s_All.Add(this); }

        // The first enabled Camera tagged MainCamera on an active GameObject, in creation order.
        public static Camera main
        {
            get
            {
                for (int i = 0; i < s_All.Count; i++)
                {
                    var c = s_All[i];
                    if (c.m_Destroyed) { s_All.RemoveAt(i--); continue; }
                    if (c.isActiveAndEnabled && c.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        internal static float aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

        // Half the view's height at a distance along the view axis.
        internal float HalfHeight(float distance) => orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);

        /// <summary>
        /// This stub always maps onto the whole screen, while Unity maps into the camera's pixel
        /// rect, which is the whole screen only when the viewport is left at its full default.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            var l = Quaternion.Inverse(t.rotation) * (position - t.position);
            float hh = HalfHeight(l.z), hw = hh * aspect;
            return new Vector3((l.x / hw * 0.5f + 0.5f) * Screen.width, (l.y / hh * 0.5f + 0.5f) * Screen.height, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var t = transform;
            float hh = HalfHeight(position.z), hw = hh * aspect;
            var l = new Vector3((position.x / Screen.width - 0.5f) * 2f * hw, (position.y / Screen.height - 0.5f) * 2f * hh, position.z);
            return t.position + t.rotation * l;
        }

        // The ray from the camera through a screen point (from the near plane, as Unity's).
        internal void ScreenPointToRay(Vector2 screenPoint, out Vector3 origin, out Vector3 direction)
        {
            if (orthographic)
            {
                origin = ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, nearClipPlane));
                direction = transform.forward;
            }
            else
            {
                var far = ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f));
                var pos = transform.position;
                direction = (far - pos).normalized;
                origin = pos + direction * nearClipPlane;
            }
        }
    }
}
