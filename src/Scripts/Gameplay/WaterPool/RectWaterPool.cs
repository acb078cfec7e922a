/*
 * Models the pool as an axis-aligned box that is one unit tall after Awake, and relies on Unity's
 * Bounds both to test containment and to find the nearest point on or inside the box.
 */
using UnityEngine;

public class RectWaterPool : WaterPoolBase
{
    public Bounds bounds = new Bounds(Vector3.zero, new Vector3(100, 1, 100));
    private Vector3 _tempV3;
    void Awake()
    {
        var size = bounds.size;
        size.y = 1;
        bounds.size = size; 
    }
    public override void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(GizmoRoot, bounds.size);
    }

    public override Vector3 GetRandomPos()
    {
        // Each axis takes whatever RandomEx.Signum returns for that axis's half-size; y stays zero
        // because the reused field never sets it.
        _tempV3.x = RandomEx.Signum(bounds.extents.x);
        _tempV3.z = RandomEx.Signum(bounds.extents.z);
        return _tempV3;
    }

    public override Vector3 GetRandomPos(Vector3 self, Vector3 leave)
    {
        return GetRandomPos();
    }

    public override bool IsInPool(Vector3 point)
    {
        return bounds.Contains(point);
    }
    
    public override Vector3 GetEdgePoint(Vector3 point)
    {
        return bounds.ClosestPoint(point);
    }

    public override void Clamp(ref Vector3 point)
    {
        if (!bounds.Contains(point))
        {
            point = bounds.ClosestPoint(point);
        }
    }
}
