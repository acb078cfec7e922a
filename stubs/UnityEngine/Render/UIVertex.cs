// Stand-in for UnityEngine's UIVertex and the text enums (TextAnchor, HorizontalWrapMode, VerticalWrapMode).
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's UIVertex, it has no tangent and no uv1 to uv3.
    /// </summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        internal Vector3 normal;
        internal Vector2 uv0;

        public static UIVertex simpleVert = new UIVertex { position = Vector3.zero, normal = Vector3.back, color = Color.white, uv0 = Vector2.zero };
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
}
