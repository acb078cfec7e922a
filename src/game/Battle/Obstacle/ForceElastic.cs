/*
 * Elastic obstacle. When a boat enters, it picks which of its colliders was hit and lets Stage
 * apply the bounce.
 */
using DG.Tweening;
using UnityEngine;

public class ForceElastic : ObstacleBase {
    void OnTriggerEnter(Collider cld) {
        var cInfo = ColliderMgr.Instance[cld];
        if (cInfo == null) { return; }
        switch (cInfo.type) {
            case ColliderType.Boat: {
                if (clds.Length == 1) {
                    OnHit(clds[0], cInfo.boat);
                } else {
                    // Picks the collider nearest the entering one. With distances 4 and 1, index 1
                    // wins. The strict comparison keeps the earlier collider on ties, and the
                    // large start value guarantees the first is taken.
                    int clsIndex = 0;
                    float min = 1e10f;
                    for (int i = 0; i < clds.Length; i++) {
                        float dis = (clds[i].transform.position - cld.transform.position).magnitude;
                        if (dis < min) {
                            clsIndex = i;
                            min = dis;
                        }
                    }
                    OnHit(clds[clsIndex], cInfo.boat);
                }
            } break;
        }
    }

    protected virtual void OnHit(Collider cld, Boat boat) {

        Stage.Instance.OnBoatHitElastic(this, cld, boat);
    }
}
