// Stand-in for uGUI's CanvasScaler (UnityEngine.UI): the scale factor of its root canvas (see UIFrame).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        [SerializeField] ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField] float m_MatchWidthOrHeight;
        [SerializeField] internal float scaleFactor = 1f;

        public ScaleMode uiScaleMode { get => m_UiScaleMode; set { m_UiScaleMode = value; Refresh(); } }
        public Vector2 referenceResolution { get => m_ReferenceResolution; set { m_ReferenceResolution = value; Refresh(); } }
        public ScreenMatchMode screenMatchMode { get => m_ScreenMatchMode; set { m_ScreenMatchMode = value; Refresh(); } }
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set { m_MatchWidthOrHeight = value; Refresh(); } }

        protected override void OnEnable() { base.OnEnable(); Refresh(); }
        protected override void OnDisable() { base.OnDisable(); Refresh(); }

        void Refresh()
        {
            if (gameObject == null) return;
            var c = UIFrame.Find<Canvas>(gameObject);
            if (c != null) UIFrame.SizeCanvas(c);
        }

        // Unity's rule for the screen size w x h.
        internal float ScaleFor(float w, float h)
        {
            // ConstantPhysicalSize gives 1 here, where Unity derives the scale from the screen
            // DPI. A scaleFactor of zero or less also gives 1, where Unity's setter keeps the
            // factor at 0.01 or more.
            if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize) return m_UiScaleMode == ScaleMode.ConstantPixelSize && scaleFactor > 0f ? scaleFactor : 1f;
            float rx = m_ReferenceResolution.x, ry = m_ReferenceResolution.y;
            if (rx <= 0f || ry <= 0f || w <= 0f || h <= 0f) return 1f;
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand: return Math.Min(w / rx, h / ry);
                case ScreenMatchMode.Shrink: return Math.Max(w / rx, h / ry);
                default:
                    float lw = MathF.Log2(w / rx), lh = MathF.Log2(h / ry);
                    return MathF.Pow(2f, lw + (lh - lw) * Math.Clamp(m_MatchWidthOrHeight, 0f, 1f));
            }
        }
    }

    public class GraphicRaycaster : UIBehaviour
    {
        public bool ignoreReversedGraphics = true;
    }
}
