/*
 * Drops a human into the water. One tween falls from the current height to owner.flowOfs, and a
 * second sinks further and settles before the state switches to Flowing. _mt holds whichever tween
 * is running so OnEnd can kill it.
 */
using UnityEngine;
using DG.Tweening;

namespace HumanFSM
{
    class DropingState : StateBase
    {
        private Tweener _mt;
        float deep;

        public override void OnStart()
        {
            DropWater();
        }
        static float g = -9.8f, fAri = -0.5f, fWater = -1f, fFlowScale = 10f;
        void Drop_Update()
        {
            float speed = 0, force = g;
            int step = 0;

            int timer = -1;
            timer = Timer.SetUpdate(delegate
            {
                switch (step)
                {
                    case 0: // 加速
                        force = speed * fAri + g;
                        if (transform.position.y < 0.0f)
                        {
                            step = 1;
                        }
                        break;
                    case 1: // 水里减速
                        force = speed * fWater + -transform.position.y * fFlowScale + g;
                        if (transform.position.y > 0.0f)
                        {
                            step = 0;
                        }
                        break;
                    case 999:
                        Timer.ClearTimer(timer);
                        ctx.fsm.ChangeState(Human.State.Flowing);
                        return;
                }

                speed += force * Time.deltaTime;

                transform.Translate(Vector3.up * speed * Time.deltaTime);
            });
        }
        void DropWater2()
        {
            float y = transform.position.y;
            float f1 = Mathf.Sqrt(2 * y * g);
            float f2 = g;
        }

        void DropWater()
        {
            // Fall distance above the float level. For example, y 5 and flowOfs 1 give deep 4 and
            // dropTime sqrt(0.8), about 0.89. The sink depth becomes 4 × 0.3 = 1.2.
            deep = transform.position.y - owner.flowOfs;
            float dropTime = Mathf.Sqrt(deep * 0.2f);
            deep *= 0.3f;
            // InQuad speeds up through the fall, like a drop under gravity.
            _mt = transform.DOMoveY(owner.flowOfs, dropTime)
                .SetEase(Ease.InQuad)
                .OnComplete(OnUnderDrop);
        }

        void OnUnderDrop()
        {
            // Sinks below the float level by the scaled depth, to flowOfs - 1.2 in the example,
            // over one flow cycle while slowing down. It then hands over to Flowing.
            _mt = transform.DOMoveY(owner.flowOfs - deep, Config.Human.flowCycle)
                .SetEase(Ease.OutQuart)
                .OnComplete(OnDropEnd);
        }

        void OnFlow()
        {
            _mt = transform.DOMoveY(owner.flowOfs, Config.Human.flowCycle)
                .SetEase(Ease.OutQuart)
                .OnComplete(OnDropEnd);
        }

        void OnDropEnd()
        {
            _mt = null;
            ctx.fsm.ChangeState(Human.State.Flowing);
        }

        public override void OnEnd()
        {
            // Only an unfinished tween needs killing.
            if (_mt != null && !_mt.IsComplete())
                _mt.Kill();
        }

    }
}
