// Stand-in for uGUI's Graphic, MaskableGraphic and VertexHelper (UnityEngine.UI): colour, raycast target and a mesh built on demand.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        /// <summary>
        /// Color is a plain field here, so assigning it does not mark the graphic dirty. Unity's
        /// color property does mark it dirty when it is set.
        /// </summary>
        public Color color = Color.white;
        public bool raycastTarget = true;
        [NonSerialized] internal bool m_Dirty = true;
        [NonSerialized] internal VertexHelper mesh;

        public RectTransform rectTransform => transform as RectTransform;

        protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }

        public virtual void SetAllDirty() { m_Dirty = true; }
        public virtual void SetNativeSize() { }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = rectTransform.rect;
            Color32 c = color;
            vh.Clear();
            var v = UIVertex.simpleVert;
            v.color = c;
            v.position = new Vector3(r.xMin, r.yMin); vh.AddVert(v);
            v.position = new Vector3(r.xMin, r.yMax); vh.AddVert(v);
            v.position = new Vector3(r.xMax, r.yMax); vh.AddVert(v);
            v.position = new Vector3(r.xMax, r.yMin); vh.AddVert(v);
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        // The canvas rebuild: the mesh this graphic draws now (kept in mesh).
        internal VertexHelper BuildMesh()
        {
            m_Dirty = false;
            var vh = new VertexHelper();
            if (rectTransform != null) OnPopulateMesh(vh);
            return mesh = vh;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] internal bool maskable = true;
    }

    public class VertexHelper
    {
        internal readonly List<UIVertex> verts = new List<UIVertex>();
        internal readonly List<int> indices = new List<int>();

        public VertexHelper() { }

        public void Clear() { verts.Clear(); indices.Clear(); }
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
    }
}
