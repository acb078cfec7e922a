/*
 * Base for human jump states. Init caches the FSM's JumpContext, OnJumpEnd forgets finished
 * tweens, and OnEnd kills any still running when the state is left mid-jump.
 */
using UnityEngine;
using DG.Tweening;

namespace HumanFSM
{
    class JumpStateBase : StateBase
    {
        protected JumpContext jumpCtx;
        public override EnumFSM.State<Human.State> Init(Context ctx, Human.State state)
        {
            jumpCtx = ctx.jumpCtx;
            return base.Init(ctx, state);
        }

        protected virtual void OnJumpEnd()
        {
            jumpCtx.ClearTweener();
        }

        public override void OnEnd()
        {
            jumpCtx.CheckAndStopTweener();
        }
    }
}
