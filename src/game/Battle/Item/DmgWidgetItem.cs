/*
 * Boat widget item whose trigger looks up the entering collider in ColliderMgr and returns early
 * for unregistered ones.
 */
using UnityEngine;

public class DmgWidgetItem : BoatWidgetItem {
    void OnTriggerEnter(Collider cld) {
        var cInfo = ColliderMgr.Instance[cld];
        if (cInfo == null) { return; }
        switch (cInfo.type) {
            case ColliderType.Boat:
            case ColliderType.Human:
                break;
        }
    }
}
