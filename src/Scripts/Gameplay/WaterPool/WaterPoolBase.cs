/*
 * Defines the shape-independent contract that stage code uses to test, clamp and sample positions
 * in the pool, while subclasses supply the geometry.
 */
using UnityEngine;

public abstract class WaterPoolBase : MonoBehaviour {

    protected static Vector3 GizmoRoot = new Vector3(0, 1, 0);

    public abstract void OnDrawGizmos();
    public abstract bool IsInPool(Vector3 point);
    public abstract Vector3 GetEdgePoint(Vector3 point);
    public abstract Vector3 GetRandomPos();
    public abstract Vector3 GetRandomPos(Vector3 self, Vector3 leave);

    public abstract void Clamp(ref Vector3 point);
}
