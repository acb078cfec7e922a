/*
 * Follow copies a target RectTransform's pivot and size. Each frame, the object then moves to the
 * target's world position but keeps its own z. It does nothing while the target is unset or
 * destroyed.
 */
using UnityEngine;

public class RtFollower : MonoBehaviour
{
    public RectTransform rt;
    public RectTransform target;

    public void Follow(RectTransform target) {
        this.target = target;
        rt.pivot = target.pivot;
        rt.sizeDelta = target.sizeDelta;
    }

    private void Awake() {
        rt = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (!target)
        {
            return;
        }
        var pos = target.position;
        pos.z = rt.position.z;
        rt.position = pos;
    }
}
