/*
 * Models the pool as a horizontal disc of the given radius around the world origin. The tests and
 * clamps use only x and z, so a point's height is kept. A point beyond the rim is moved straight
 * out from the centre onto it.
 */
using UnityEngine;

public class CircleWaterPool : WaterPoolBase
{
    public float radius = 40f;
    Bounds bounds;
    void Awake()
    {
        bounds = new Bounds(Vector3.zero, new Vector3(radius, 0, radius));
    }

    public override void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(GizmoRoot, radius);
    }

    public override Vector3 GetRandomPos()
    {
        return default(Vector3);
    }
    public override Vector3 GetRandomPos(Vector3 self, Vector3 leave)
    {
        return GetRandomPos();
    }

    public override bool IsInPool(Vector3 point)
    {
        // Compares squared distances to avoid a square root; a point exactly on the rim counts as
        // inside.
        return point.x * point.x + point.z * point.z <= radius * radius;
    }

    public override Vector3 GetEdgePoint(Vector3 point)
    {
        return new Vector3(point.x, 0, point.z).normalized * radius + Vector3.up * point.y;
    }

    public override void Clamp(ref Vector3 point)
    {
        if (point.x * point.x + point.z * point.z > radius * radius)
        {
            point = new Vector3(point.x, 0, point.z).normalized * radius + Vector3.up * point.y;
        }
    }
}
