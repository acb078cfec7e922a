using System;

namespace EnumFSM
{
    /// <summary>
    /// A state of an enum-keyed state machine: type is its key.
    /// </summary>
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
