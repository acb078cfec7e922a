/*
 * Jumps a human into the boat. It is reparented under jumpCtx.root, then moved, rotated and scaled
 * toward the local boat pose over cfg.time. On completion it takes the pose's animation and scale
 * and switches to OnBoat.
 */
using UnityEngine;
using DG.Tweening;

namespace HumanFSM
{
    class JumpInState : JumpStateBase
    {
        /// <summary>
        /// Target scale for the jump tween; OnJumpEnd then replaces it with the pose's own scale.
        /// </summary>
        public static Vector3 scaleInBoat = Vector3.one;
        public override void OnStart()
        {
            SetRbTrg(false);
            gameObject.SetActive(true);
            JumpWith_Local(jumpCtx.root, jumpCtx.boatPose, OnJumpEnd);
        }

        protected void JumpWith_Local(Transform root, PoseData data, TweenCallback onCpl)
        {
            // SetParent keeps the world pose, so the local tweens start from where the human
            // currently is.
            transform.SetParent(root);
            jumpCtx.CheckAndStopTweener();
            jumpCtx._jt = transform.DOLocalJump(
                data.pos,
                jumpCtx.cfg.height,
                1,
                jumpCtx.cfg.time
                );
            // Completion comes from the rotation, which lasts as long as the jump.
            jumpCtx._rt = transform.DOLocalRotate(data.rot, jumpCtx.cfg.time)
                .OnComplete(onCpl);
            jumpCtx._st = transform.DOScale(scaleInBoat, jumpCtx.cfg.time);
        }

        protected override void OnJumpEnd()
        {
            base.OnJumpEnd();
            owner.PlayAnime(jumpCtx.boatPose.clipName);
            transform.localScale = jumpCtx.boatPose.scl;
            ctx.fsm.ChangeState(Human.State.OnBoat);
        }
    }
}
