/*
 * Item that attaches to a boat as a child at the configured local offset; the pool recycle hook is
 * empty here.
 */
using DG.Tweening;
using UnityEngine;

public class BoatWidgetItem : MonoBehaviour, IRecycable {
    

    public virtual void OnRecycle() {}

    public Vector3 localPos;

    Boat owner;
    void Awake() {
        
    }

    public virtual void Set(Boat owner)
    {
        this.owner = owner;
        transform.SetParent(owner.transform);
        transform.localPosition = localPos;
    }
}
