/*
 * Keeps a human on the boat with its trigger off, and hides it when jumpCtx.isHide is set.
 */
using DG.Tweening;
using UnityEngine;
namespace HumanFSM
{
    class OnBoatState : StateBase
    {
        public override void OnStart()
        {
            SetRbTrg(false);
            if(ctx.jumpCtx.isHide) {
                gameObject.SetActive(false);
            }
        }
    }
}
