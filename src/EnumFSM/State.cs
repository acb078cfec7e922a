/*
 * Base state: allows switching to any state by default; OnStart and OnEnd do nothing.
 */
using System;

namespace EnumFSM
{
    public class State<TEnum> where TEnum : Enum
    {
        public TEnum type { get; protected set; }

        public virtual bool CanSwitchTo(TEnum state)
        {
            return true;
        }

        public virtual void OnStart() { }

        public virtual void OnEnd() { }
    }
}
