/*
 * Implements the boat's states. Moving forwards drag input to the boat and switches to Jumping
 * when the drag stops; Jumping is a timed leap-and-attack that returns to Moving. Breaking is
 * started through FSM.Break and leaps to a water-pool point, and SkyMoving is a high jump with
 * steering; both also return to Moving. Breaking and Jumping share the FSM's single JumpContext,
 * and their OnEnd kills unfinished tweens so a jump cut short stops animating. Every state except
 * Moving turns RCT off for its duration through NoRCTState.
 */
using DG.Tweening;
using EnumFSM_Context;

namespace BoatNS
{
    class StateBase : State<FSM.State,Boat, Context>
    {
        /// <summary>
        /// Passes the point by ref to the water pool's Clamp, which may adjust it in place. Jump
        /// and move targets go through this before tweening.
        /// </summary>
        protected static void ClampPos(ref UnityEngine.Vector3 point)
        {
            Stage.Instance.waterPool.Clamp(ref point);
        }
    }
    /// <summary>
    /// Turns RCT off on start and back on at end; subclasses call base in both methods so the pair
    /// stays matched.
    /// </summary>
    class NoRCTState : StateBase
    {
        public override void OnStart()
        {
            owner.SetRCT(false);
        }
        public override void OnEnd()
        {
            owner.SetRCT(true);
        }
    }

    class IdleState : NoRCTState
    {
        public override void OnStart()
        {
            base.OnStart();
            owner.stopWaveFx.SetActive(true);
        }
        public override void OnEnd()
        {
            base.OnEnd();
            owner.stopWaveFx.SetActive(false);
        }
    }
    //分为两部分，1 状态机上状态的跳转 , 2 前跳概念
    abstract class JumpingStateBase : NoRCTState
    {
        protected JumpContext jumpCtx;

        /// <summary>
        /// Caches the FSM's shared JumpContext before base Init runs, so Jump and OnEnd can reach
        /// it.
        /// </summary>
        public override EnumFSM.State<FSM.State> Init(Context ctx, FSM.State state)
        {
            jumpCtx = ctx.jumpCtx;
            return base.Init(ctx, state);
        }
        public override void OnStart()
        {
            base.OnStart();
            Jump();
        }

        protected abstract void Jump();
        /// <summary>
        /// Runs when a jump finishes on its own. References are dropped first, so a later
        /// CheckAndStopTweener finds nothing left from the finished jump.
        /// </summary>
        protected virtual void OnJumpEnd()
        {
            jumpCtx.ClearTweener();
            ctx.fsm.ChangeState(FSM.State.Moving);
        }

        /// <summary>
        /// Kills tweens and the spin coroutine still running when the state is left mid-jump.
        /// </summary>
        public override void OnEnd()
        {
            jumpCtx.CheckAndStopTweener();
            base.OnEnd();
        }
    }
    //开始跳跃
    class BreakState : JumpingStateBase
    {
        protected override void Jump()
        {
            owner.PlayAnime(Boat.AnimeName.Break);

            // Stops anything left from an earlier jump before new tweens start on the same
            // transform.
            jumpCtx.CheckAndStopTweener();
            ClampPos(ref jumpCtx.poolPos);
            // Makes one arc to the clamped pool point, with height and duration from the cfg
            // stored by FSM.Break.
            jumpCtx._jt = transform.DOJump(jumpCtx.poolPos, jumpCtx.cfg.height, 1, jumpCtx.cfg.time)
                .SetEase(Ease.Linear);

            // Straightens the boat to zero rotation over the same time. This tween's completion,
            // not the jump's, ends the state.
            jumpCtx._rt = transform.DORotate(UnityEngine.Vector3.zero, jumpCtx.cfg.time)
                .OnComplete(OnJumpEnd);
        }

        protected override void OnJumpEnd()
        {
            base.OnJumpEnd();
            Stage.Instance.ShowBoatBreakFx(owner);
        }
    }

    class JumpingState : JumpingStateBase
    {
        protected Config.JumpAtkConfig config;

        public override EnumFSM.State<FSM.State> Init(Context ctx, FSM.State state)
        {
            config = Config.JumpAtk;
            return base.Init(ctx, state);
        }

        protected override void Jump()
        {
            // With jumping disabled globally, the state ends at once and goes straight back to
            // Moving.
            if(!Boat.canJump){
                OnJumpEnd();
                return;
            }

            // Kept in the shared context so OnEnd can kill the whole sequence if the state is left
            // early.
            Sequence s = jumpCtx._jt = DOTween.Sequence();

            float scale = config.timeScale;

            // All phases scale together. For example, timeScale 1 with up 0.3, stop 0.2, down 0.3
            // and delay 0.2 gives attTime 0.5, when the fall starts, and totalTime 1.0, when the
            // state ends.
            float upTime = config.upTime * scale;
            float stopTime = config.stopTime * scale;
            float downTime = config.downTime * scale;
            float delayTime = config.delayTime * scale;

            float attTime = upTime + stopTime;
            float totalTime = attTime + downTime + delayTime;

            var pos = transform.position;

            // Horizontal travel moves the root transform along the body's forward. Because pos
            // accumulates, the down-phase target is the clamped up-phase target plus downDistance.
            if (config.upDistance > 0)
            {
                pos += owner.body.forward * config.upDistance;
                ClampPos(ref pos);
                s.Insert(0,
                    transform.DOMove(pos, upTime)
                    .SetEase(Ease.Linear)
                );
            }
            if (config.downDistance > 0)
            {
                pos += owner.body.forward * config.downDistance;
                ClampPos(ref pos);
                s.Insert(attTime,
                    transform.DOMove(pos, downTime)
                    .SetEase(Ease.Linear)
                );
            }

            // The hop runs on the body's local Y, so it stacks on the root's horizontal tweens.
            // The body rises during upTime and holds through stopTime, where nothing is inserted.
            // It then falls during downTime, and OnAttack fires on landing. With height 0 or less
            // there is no hop and no attack.
            if (config.height > 0)
            {
                owner.PlayAnime(Boat.AnimeName.Jump);
                if (config.useRorate)
                {
                    // Spins the body one full turn over the rise and hold. It is kept in _rc so
                    // CheckAndStopTweener can stop it.
                    jumpCtx._rc = owner.StartCoroutine(CrtLib.RorateY(owner.body, 360, attTime));
                }
                s.Insert(0,
                      owner.body.transform.DOLocalMoveY(config.height, upTime)
                      .SetEase(Ease.Linear)
                    );
                s.Insert(attTime,
                    owner.body.transform.DOLocalMoveY(0, downTime)
                    .SetEase(Ease.Linear)
                    .OnComplete(OnAttack)
                    );


                // Optional dip after landing. With the numbers above, landTime is 0.8, sinkTime
                // 0.099 and riseTime 0.101. The body sinks to -height*downScale and is back at 0
                // by 1.0.
                if(config.delayTime != 0 && config.downScale != 0)
                {
                    float landTime = upTime + stopTime + downTime;
                    float sinkTime = downTime * 0.33f;
                    float riseTime = delayTime - sinkTime;

                    s.Insert(landTime,
                    owner.body.transform.DOLocalMoveY(-config.height * config.downScale, sinkTime)
                    .SetEase(Ease.Linear)
                    );

                    s.Insert(landTime + sinkTime,
                    owner.body.transform.DOLocalMoveY(0, riseTime)
                    .SetEase(Ease.Linear)
                    );
                }
            }

            // Ends the jump at totalTime, after every phase, even when no tweens were inserted.
            s.InsertCallback(totalTime, OnJumpEnd);
        }

        /// <summary>
        /// Reports the hit to the stage at landing and switches back to the Move animation while
        /// the sequence keeps running.
        /// </summary>
        protected virtual void OnAttack()
        {
            Stage.Instance.OnBoatAttake(owner);
            owner.PlayAnime(Boat.AnimeName.Move);
        }
    }
    
    class DeadState : NoRCTState
    {
        /// <summary>
        /// Returns false for every target, which is how Dead blocks any further switch.
        /// </summary>
        public override bool CanSwitchTo(FSM.State state)
        {
            return false;
        }

        public override void OnStart()
        {
            base.OnStart();
            // Hops the body to local (0, -0.5, 0) while flipping it upside down around Z over one
            // second.
            owner.body.DOLocalJump(
                UnityEngine.Vector3.down * 0.5f,
                owner.config.onDead.height,
                1,
                owner.config.onDead.time);
            var pos = owner.body.localEulerAngles;
            pos.z = 180;
            owner.body.DOLocalRotate(pos, 1);
        }
    }

    /// <summary>
    /// Unlike the other states, this one leaves RCT as it is.
    /// </summary>
    class MoveingState : StateBase
    {
        public override void OnStart()
        {
            owner.PlayAnime(Boat.AnimeName.Move);

            // When play has stopped, no input is subscribed. The switch to Idle is deferred
            // through a zero-delay timeout instead of being made from inside OnStart.
            if (!owner.playState.isStop)
                RealStart();
            else
                Timer.SetTimeOut(StopMoveWhenStageEnd, 0);
        }
        void StopMoveWhenStageEnd()
        {
            owner.fsm.ChangeState(FSM.State.Idle);
        }
        protected void RealStart()
        {
            Listen(true);

            // Shows the wave effect that matches whether a drag is already going on when the state
            // begins.
            if (owner.moveC.isOnDrag)
            {
                owner.moveWaveFx.SetActive(true);
            }
            else
                owner.stopWaveFx.SetActive(true);
        }

        public override void OnEnd()
        {
            Listen(false);
            owner.moveWaveFx.SetActive(false);
            owner.stopWaveFx.SetActive(false);
        }
        void Listen(bool isOn)
        {
            owner.moveC.ListenMove(isOn, OnMove);
            owner.moveC.ListenMoveStart(isOn, OnMoveStart);
            owner.moveC.ListenMoveStop(isOn, OnMoveStop);
        }
        void OnMoveStart()
        {
            owner.stopWaveFx.SetActive(false);
            owner.moveWaveFx.SetActive(true);
        }
        /// <summary>
        /// Releasing the drag triggers the jump attack, and Jumping comes back to Moving when it is
        /// done.
        /// </summary>
        void OnMoveStop()
        {
            ctx.fsm.ChangeState(FSM.State.Jumping);
        }
        void OnMove(UnityEngine.Vector2 v2)
        {
            owner.Move_Fixed(v2.x, v2.y);
        }
    }
    /// <summary>
    /// High jump with steering: rise, fall, attack, a short dip and rebound, then Moving. With
    /// highJump.time 1, the stages take 0.5, 0.5, 0.1 and 0.1, which is 1.2 in all.
    /// </summary>
    class SkyMoveState : NoRCTState
    {
        /// <summary>
        /// Always the current stage's tween, so OnEnd kills whichever one is running.
        /// </summary>
        Tweener tr;
        UnityEngine.GameObject fx;

        public override bool CanSwitchTo(FSM.State state)
        {
            // Blocks only a switch into Jumping.
            return state != FSM.State.Jumping;
        }

        public override void OnStart()
        {
            base.OnStart();
            Listen(true);
            JumpHigh();
            ShowFx();
        }
        void JumpHigh()
        {
            // Raises the body's world Y to highJump.height over half the configured time, easing
            // out.
            tr = owner.body.DOMoveY(Config.Boat.highJump.height, Config.Boat.highJump.time * 0.5f)
                .SetEase(Ease.OutQuart)
                .OnComplete(JumpDown);
        }
        void JumpDown()
        {
            tr = owner.body.DOMoveY(0, Config.Boat.highJump.time * 0.5f)
                .SetEase(Ease.InQuart)
                .OnComplete(OnAttack);
        }
        protected virtual void OnAttack()
        {
            Stage.Instance.OnBoatAttake(owner);
            HideFx();
            DownDeep();
        }
        void DownDeep()
        {
            // Dips below the surface by a tenth of the jump height.
            tr = owner.body.DOMoveY(-Config.Boat.highJump.height * 0.1f, Config.Boat.highJump.time * 0.1f)
                .SetEase(Ease.OutQuart)
                .OnComplete(DownFlow);
        }
        void DownFlow()
        {
            tr = owner.body.DOMoveY(0, Config.Boat.highJump.time * 0.1f)
                .SetEase(Ease.InQuart)
                .OnComplete(OnJumpEnd);
        }
        void OnJumpEnd()
        {
            tr = null;
            ctx.fsm.ChangeState(FSM.State.Moving);
        }
        public override void OnEnd()
        {
            base.OnEnd();
            Listen(false);
            HideFx();
            if (tr != null)
            {
                tr.Kill();
                tr = null;
            }
        }

        void ShowFx()
        {
            fx = Stage.Instance.GetFx(FX.HighJumpCursor);
            Util.SetParent001(fx.transform, transform);
        }
        void HideFx()
        {
            // The null check lets OnAttack and OnEnd both call this without recycling the effect
            // twice.
            if (fx == null)
                return;
            Stage.Instance.RecycleFx(FX.HighJumpCursor, fx);
            fx = null;
        }

        void Listen(bool isOn)
        {
            owner.moveC.ListenMove(isOn, OnMove);
        }
        void OnMove(UnityEngine.Vector2 v2)
        {
            owner.Move_Fixed(v2.x, v2.y);
        }
    }
}
