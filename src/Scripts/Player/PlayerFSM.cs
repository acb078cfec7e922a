/*
 * Player state machine that swaps four base states for subclasses that add phone vibration. For
 * sky movement it also switches the camera to a high-jump view, then back to the owner's level
 * view on exit.
 */
using System.Collections.Generic;

namespace BoatNS
{
    using System;

    public class PlayerFSM : FSM
    {
        static Dictionary<State, System.Type> ExtendStateDict = new Dictionary<State, System.Type>()
        { { State.Dead, typeof(VibrateDeadState) }, { State.Breaking, typeof(VibrateBreakState) },
        {State.Jumping,typeof(VibrateJumpingState)},{State.SkyMoving,typeof(VibrateSkyMoveState)}};

        public PlayerFSM(Player owner) : base(owner) { }

        protected override Dictionary<State, System.Type> extendStateDict => ExtendStateDict;
    }

    class VibrateDeadState : DeadState
    {
        public override void OnStart()
        {
            // The long vibration fires before the base death handling starts.
            PlatformTools.VibrateLong();
            base.OnStart();
        }
    }
    class VibrateBreakState : BreakState
    {
        protected override void Jump()
        {
            PlatformTools.VibrateShortHeavy();
            base.Jump();
        }
        protected override void OnJumpEnd()
        {
            PlatformTools.VibrateShortLight();
            base.OnJumpEnd();
        }
    }
    class VibrateJumpingState : JumpingState
    {
        protected override void Jump()
        {
            // A light buzz plays only when jumping is allowed; the base jump runs either way.
            if (Boat.canJump) PlatformTools.VibrateShortLight();
            base.Jump();
        }
        protected override void OnAttack()
        {
            PlatformTools.VibrateShortHeavy();
            base.OnAttack();
        }
    }
    class VibrateSkyMoveState : SkyMoveState
    {
        public override void OnStart()
        {
            base.OnStart();
            Stage.Instance.cameraF.SetHightJump();
        }
        protected override void OnAttack()
        {
            base.OnAttack();
            PlatformTools.VibrateShortHeavy();
        }
        public override void OnEnd()
        {
            base.OnEnd();
            Stage.Instance.cameraF.SetLv(owner.lv);
        }
    }
}
