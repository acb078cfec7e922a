/*
 * Simple human states. Idle turns the trigger off, and Captain does too while playing its
 * animation. DelayState waits ctx.delay, then switches to ctx.stateAftDelay.
 */
namespace HumanFSM
{
    class IdleState : StateBase
    {
        public override void OnStart()
        {
            SetRbTrg(false);
        }
    }
    class CaptainState : StateBase
    {
        public override void OnStart()
        {
            SetRbTrg(false);
            owner.PlayAnime(Human.AnimeState.Captian);
        }
    }
    class DelayState : StateBase
    {
        /// <summary>
        /// -1 means no timeout is pending.
        /// </summary>
        int timer = -1;
        public override void OnStart()
        {
            timer = Timer.SetTimeOut(OnTimeOut, ctx.delay);
        }
        void OnTimeOut()
        {
            // Reset before ChangeState so a following OnEnd does not cancel a timeout that has
            // already fired.
            timer = -1;
            ctx.fsm.ChangeState(ctx.stateAftDelay);
        }
        void ClearTimer()
        {
            if (timer == -1) return;
            Timer.ClearTimeOut(timer);
            timer = -1;
        }

        public override void OnEnd()
        {
            ClearTimer();
        }
    }
}
