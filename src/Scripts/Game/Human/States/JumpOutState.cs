/*
 * Jumps a human out of the boat into the water. It turns to face the clamped pool point and leaps
 * there in world space under jumpCtx.root. On completion it switches to Flowing.
 */
using UnityEngine;
using DG.Tweening;

namespace HumanFSM
{
    class JumpOutState : JumpStateBase
    {
        public override void OnStart()
        {
            gameObject.SetActive(true);
            owner.PlayAnime(Human.AnimeState.Break);
            transform.localScale = Vector3.one;
            ClampPos(ref jumpCtx.poolPos);

            // The facing uses the clamped pool point itself, because only the copy passed to
            // JumpWith_World gets its height changed.
            var rot = Quaternion.LookRotation(jumpCtx.poolPos - transform.position, Vector3.up);
            JumpWith_World(jumpCtx.root, jumpCtx.poolPos, rot, OnJumpEnd);
        }
        protected void JumpWith_World(Transform root, Vector3 pos, Quaternion rot, TweenCallback onCpl)
        {
            // Lands at twice flowOfs, whatever the pool point's own height.
            pos.y = owner.flowOfs * 2;
            transform.SetParent(root);
            jumpCtx.CheckAndStopTweener();
            jumpCtx._jt = transform.DOJump(
                pos,
                jumpCtx.cfg.height,
                1,
                jumpCtx.cfg.time
                );
            // Completion comes from the rotation; scale returns to one over the same time.
            jumpCtx._rt = transform.DORotateQuaternion(rot, jumpCtx.cfg.time)
                .OnComplete(onCpl);
            jumpCtx._st = transform.DOScale(Vector3.one, jumpCtx.cfg.time);
        }

        protected override void OnJumpEnd()
        {
            base.OnJumpEnd();
            ctx.fsm.ChangeState(Human.State.Flowing);
        }
    }
}
