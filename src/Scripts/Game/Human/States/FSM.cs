/*
 * Drives a Human through one state object per Human.State on the generic StateMachine base, and
 * mirrors the current state into owner.state. The public jump and wave calls all follow one order:
 * they first write the target, pose and jump config into the shared Context's jumpCtx, and then
 * change state, so the state being entered finds its inputs already set. Context is the single
 * object every state receives at Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EnumFSM_Context;

namespace HumanFSM
{
    public class FSM : StateMachine<Human.State, Human, Context>
    {
        protected Human.State _curStateType;
        public override Human.State curStateType
        {
            get { return _curStateType; }
            // Assigning here also writes owner.state, so the Human's field matches the machine for
            // every change made through this setter.
            protected set
            {
                _curStateType = owner.state = value;
            }
        }

        public FSM(Human owner, Human.State startState)
            : base(owner, startState)
        {
        }

        /// <summary>
        /// A new instance of each type is built with its parameterless constructor for every FSM.
        /// Breaking gets a second JumpOutState, told apart by the key passed to Init. Each type
        /// must derive from StateBase, or the cast throws.
        /// </summary>
        static Dictionary<Human.State, Type> StateDict = new Dictionary<Human.State, Type>()
        {
            { Human.State.Idle, typeof(IdleState) },
            { Human.State.Captain, typeof(CaptainState) },
            { Human.State.Droping, typeof(DropingState) },
            { Human.State.Flowing, typeof(FlowingState) },
            { Human.State.Delaying, typeof(DelayState) },
            { Human.State.JumpIn, typeof(JumpInState) },
            { Human.State.JumpOut, typeof(JumpOutState) },
            { Human.State.OnBoat, typeof(OnBoatState) },
            { Human.State.Breaking, typeof(JumpOutState) },
        };

        protected override void InitStateAndContext()
        {
            // ctx must exist before the states are created, because each state's Init receives it.
            ctx = new Context()
            {
                fsm = this,
                owner = owner,
                jumpCtx = new JumpContext(),
            };
            foreach (var kv in StateDict)
            {
                RegisterState(((StateBase)Activator.CreateInstance(kv.Value)).Init(ctx, kv.Key));
            }
        }

        public void JumpToBoat(Transform root, PoseData data, bool isHide)
        {
            SetBoatPose(root, data, isHide);
            ChangeState(Human.State.JumpIn);
        }

        public void JumpToBoat(Transform root, PoseData data, float delay, bool isHide)
        {
            // A delay of 0 or less jumps at once. Otherwise the pose is stored now, and Delaying
            // is entered with the delay and the state to go to afterwards held in ctx.
            if (delay <= 0)
            {
                JumpToBoat(root, data, isHide);
                return;
            }
            SetBoatPose(root, data, isHide);
            ctx.delay = delay;
            ctx.stateAftDelay = Human.State.JumpIn;
            ChangeState(Human.State.Delaying);
        }

        public void JumpToBoatQuick(Transform root, PoseData data, bool isHide)
        {
            SetBoatPose(root, data, isHide);
            // Skips the jump: the Human is parented to root, given the pose's local position,
            // rotation and scale, has PlayAnime called with the clip name, and goes straight to
            // OnBoat.
            var transform = owner.transform;
            transform.SetParent(root);
            transform.localPosition = data.pos;
            transform.localEulerAngles = data.rot;
            transform.localScale = data.scl;
            owner.PlayAnime(data.clipName);
            ChangeState(Human.State.OnBoat);
        }

        public void JumpToWater(Vector3 pos)
        {
            SetPoolPos(pos, Config.Pose.jumpWater);
            ChangeState(Human.State.JumpOut);
        }

        public void OnWaveHit(Vector3 pos)
        {
            SetPoolPos(pos, Config.Human.waveHit);
            ChangeState(Human.State.Breaking);
        }

        void SetBoatPose(Transform root, PoseData data, bool isHide)
        {
            // jumpCtx is shared, so each call overwrites root, isHide and cfg. Boat calls leave
            // poolPos unchanged and pool calls leave boatPose unchanged, so the other field keeps
            // the previous call's value.
            ctx.jumpCtx.root = root;
            ctx.jumpCtx.boatPose = data;
            ctx.jumpCtx.isHide = isHide;
            ctx.jumpCtx.cfg = Config.Pose.jumpWater;
        }

        void SetPoolPos(Vector3 pos, Config.JumpConfig cfg)
        {
            // Water jumps and wave hits both target pos under Human.Root and are never hidden.
            // They differ only in the jump config used and the state entered.
            ctx.jumpCtx.root = Human.Root;
            ctx.jumpCtx.poolPos = pos;
            ctx.jumpCtx.isHide = false;
            ctx.jumpCtx.cfg = cfg;
        }
    }

    public class Context : EnumFSM_Context.Context<Human>
    {
        public FSM fsm;
        public float delay;
        public Human.State stateAftDelay;
        public JumpContext jumpCtx;
    }
}
