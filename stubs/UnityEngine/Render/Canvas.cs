// Stand-in for UnityEngine.Canvas and CanvasGroup: render mode, camera and sorting; a root canvas is sized to the screen (see UIFrame).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;
        [SerializeField] Camera m_Camera;
        [SerializeField] float m_PlaneDistance = 100f;
        [SerializeField] bool m_OverrideSorting;
        [SerializeField] int m_SortingOrder;

        public RenderMode renderMode { get => m_RenderMode; set { m_RenderMode = value; UIFrame.SizeCanvas(this); } }
        public Camera worldCamera { get => m_Camera; set { m_Camera = value; UIFrame.SizeCanvas(this); } }
        public float planeDistance { get => m_PlaneDistance; set { m_PlaneDistance = value; UIFrame.SizeCanvas(this); } }
        public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }

        void OnEnable() => UIFrame.SizeCanvas(this);

        // The top-most enabled Canvas among this one and its ancestors.
        internal Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                {
                    var c = UIFrame.FindEnabled<Canvas>(t.gameObject);
                    if (c != null) root = c;
                }
                return root;
            }
        }

        internal bool isRootCanvas => ReferenceEquals(rootCanvas, this);

        // The camera screen points of this canvas's UI go through; null for an overlay (screen == world).
        internal Camera eventCamera
        {
            get
            {
                var r = rootCanvas;
                var cam = r.m_Camera != null ? r.m_Camera : null;
                switch (r.m_RenderMode)
                {
                    case RenderMode.ScreenSpaceOverlay: return null;
                    case RenderMode.ScreenSpaceCamera: return cam;
                    default: return cam != null ? cam : Camera.main;
                }
            }
        }
    }

    public sealed class CanvasGroup : Behaviour { }
}
