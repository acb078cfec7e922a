/*
 * Keeps one State per enum value and switches between them, ending the old state before starting
 * the new.
 */
using System;
using System.Collections.Generic;

namespace EnumFSM
{
    /// <summary>
    /// 状态机 : ChangeState 先问当前状态 CanSwitchTo，ChangeStateForce 直接切换
    /// </summary>
    public class StateMachine<TEnum> where TEnum : Enum
    {
        protected Dictionary<TEnum, State<TEnum>> stateMap = new Dictionary<TEnum, State<TEnum>>();
        State<TEnum> curState;

        /// <summary>
        /// Before any change this is default(TEnum).
        /// </summary>
        public virtual TEnum curStateType { get; protected set; }

        public void RegisterState(State<TEnum> state)
        {
            // A state whose type is already registered replaces the earlier one.
            stateMap[state.type] = state;
        }

        public void ChangeState(TEnum state)
        {
            if (curState != null && !curState.CanSwitchTo(state)) return;
            ChangeStateForce(state);
        }

        public void ChangeStateForce(TEnum state)
        {
            // An unregistered value is ignored. Changing to the current state runs its OnEnd and
            // then its OnStart again.
            if (!stateMap.TryGetValue(state, out var next)) return;
            curState?.OnEnd();
            curState = next;
            curStateType = state;
            curState.OnStart();
        }
    }
}
