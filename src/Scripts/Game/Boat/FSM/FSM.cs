/*
 * Drives a boat through idle, moving, jumping, breaking, dead and sky-moving states on a generic
 * enum-keyed state machine, starting in Idle. InitStateAndContext builds one Context holding the
 * FSM, the boat and a single JumpContext, so every state object reads and writes the same jump
 * data. Break starts the breaking jump: it writes the target and config into that shared
 * JumpContext, then switches state.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EnumFSM_Context;

namespace BoatNS
{
    public class FSM : StateMachine<FSM.State, Boat, Context>
    {
        public enum State
        {
            None,
            Idle,
            Moving,
            Jumping,
            Breaking,
            Dead,
            SkyMoving
        }

        protected State _curStateType;
        public override State curStateType
        {
            get { return _curStateType; }
            // Copies every state change into owner.fsmState, so the boat's own field always
            // matches the FSM.
            protected set
            {
                _curStateType = owner.fsmState = value;
            }
        }

        /// <summary>
        /// Null here, so only the built-in table below is registered unless an override supplies
        /// extra entries.
        /// </summary>
        protected virtual Dictionary<State, Type> extendStateDict { get; }

        public FSM(Boat owner)
            : base(owner, State.Idle)
        {
        }


        static Dictionary<State, Type> StateDict = new Dictionary<State, Type>()
        {
            { State.Idle, typeof(IdleState) },
            { State.Jumping, typeof(JumpingState) },
            { State.Breaking, typeof(BreakState) },
            { State.Dead, typeof(DeadState) },
            { State.Moving, typeof(MoveingState) },
            { State.SkyMoving, typeof(SkyMoveState) },
        };

        protected override void InitStateAndContext()
        {
            ctx = new Context()
            {
                fsm = this,
                owner = owner,
                jumpCtx = new JumpContext(){
                    _rcOwner = owner
                },
            };
            if (extendStateDict != null)
            {
                foreach (var kv in extendStateDict)
                {
                    RegisterState(((StateBase)Activator.CreateInstance(kv.Value)).Init(ctx, kv.Key));
                }
            }

            // Keys already registered from extendStateDict are skipped, so an override replaces
            // the default class for that state instead of registering it twice.
            foreach (var kv in StateDict)
            {
                if (!stateMap.ContainsKey(kv.Key))
                {
                    RegisterState(((StateBase)Activator.CreateInstance(kv.Value)).Init(ctx, kv.Key));
                }
                    
            }
        }
        public void Break(UnityEngine.Vector3 pos, Config.JumpConfig cfg)
        {
            // Puts the target on the y = 0 plane. BreakState reads poolPos and cfg when it starts,
            // so both must be stored before ChangeState.
            pos.y = 0;
            ctx.jumpCtx.poolPos = pos;
            ctx.jumpCtx.cfg = cfg;
            ChangeState(State.Breaking);
        }
    }
    public class Context : EnumFSM_Context.Context<Boat>
    {
        public FSM fsm;
        public float delay;
        public FSM.State stateAftDelay;
        public JumpContext jumpCtx;
    }
}
