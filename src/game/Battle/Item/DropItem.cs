/*
 * Pickup on the stage. It registers each of its colliders with ColliderMgr and hands any touching
 * boat to Stage.OnBoatHitItem. A static table sorts item types into buff, widget and action
 * effects.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DropItem : MonoBehaviour {
    public enum StageItemEffectType {
        Buff,
        Widget,
        Action,
    }

    /// <summary>
    /// Four types are buffs, three attach widgets, and two, the bomb throws, are actions.
    /// </summary>
    static Dictionary<StageItemType, StageItemEffectType> itemEffectType = new Dictionary<StageItemType, StageItemEffectType> {
        {StageItemType.Speed, StageItemEffectType.Buff},
        {StageItemType.SuperHit, StageItemEffectType.Buff},
        {StageItemType.SuperWave, StageItemEffectType.Buff},
        {StageItemType.Shield, StageItemEffectType.Buff},

        {StageItemType.AroundHammer, StageItemEffectType.Widget},
        {StageItemType.AutoWaterGun, StageItemEffectType.Widget},
        {StageItemType.FrontDualHammer, StageItemEffectType.Widget},

        {StageItemType.ThrowBomb, StageItemEffectType.Action},
        {StageItemType.ThrowBomb_Timer, StageItemEffectType.Action}
    };

    public StageItemType type;
    public Collider[] clds;

    void Awake() {
        // Falls back to every collider on this object and its children when none are set in the
        // inspector.
        if (clds == null || clds.Length == 0) {
            clds = GetComponentsInChildren<Collider>();
        }
        for (int i = 0; i < clds.Length; i++) {
            ColliderMgr.Instance.Register(clds[i], this);
        }
    }

    void OnTriggerEnter(Collider cld) {
        var cInfo = ColliderMgr.Instance[cld];
        if (cInfo == null) { return; }
        switch (cInfo.type) {
            case ColliderType.Boat: {
                Stage.Instance.OnBoatHitItem(this, cInfo.boat);
            } break;
        }
    }
}
