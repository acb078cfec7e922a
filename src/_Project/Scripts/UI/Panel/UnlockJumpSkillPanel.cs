/*
 * An unlock item panel whose destoryOnHide returns true.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UnlockJumpSkillPanel : UnlockItemPanel
{
    public override bool destoryOnHide => true;
}
