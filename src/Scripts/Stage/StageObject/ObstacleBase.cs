/*
 * Registers each of the obstacle's colliders with ColliderMgr on Awake, falling back to all child
 * colliders when none are assigned in the inspector.
 */
using UnityEngine;

public class ObstacleBase : MonoBehaviour, IRecycable
{
    public Collider[] clds;

    public virtual void OnRecycle()
    {
    }
    void Awake()
    {
        if(clds == null || clds.Length == 0)
        {
            clds = GetComponentsInChildren<Collider>();
        }
        for (int i = 0; i < clds.Length; i++)
        {
            ColliderMgr.Instance.Register(clds[i], this);
        }
    }
}
