/*
 * Bobs a floating human between flowOfs - flowRange and flowOfs + flowRange, one flow cycle per
 * leg, with its trigger enabled.
 */
using DG.Tweening;

namespace HumanFSM
{
    class FlowingState : StateBase
    {
        Tweener _mt;
        int sign = 1;
        public override void OnStart()
        {
            SetRbTrg(true);
            Move();

            owner.PlayAnime(Human.AnimeState.Swim);
        }
        void Move()
        {
            // sign starts at 1, so the first leg heads down. Each completion calls Move again, and
            // only OnEnd's Kill stops the loop.
            sign *= -1;
            _mt = transform.DOMoveY(owner.flowOfs + Config.Human.flowRange * sign, Config.Human.flowCycle)
                .SetEase(Ease.InOutSine)
                .OnComplete(Move);
        }
        public override void OnEnd()
        {
            _mt.Kill();
        }
    }
}
