/*
 * One daily mission's progress and state, stored as ObservableLSInt values under keys made from
 * the mission type. AddValue caps progress at the target and marks the item completed. Reset
 * returns it to zero and NOT_CPL.
 */
namespace Mission.Models
{
    public class Item
    {
        public class State
        {
            /// <summary>
            ///未完成
            /// </summary>
            public const int NOT_CPL = 0;
            /// <summary>
            /// 已完成未领取奖励
            /// </summary>
            public const int CPLED_NOT_REWARD = 1;
            /// <summary>
            /// 已领取奖励
            /// </summary>
            public const int REWARDED = 2;
        }

        const string LSHEAD = "MIS_";
        public ObservableLSInt cur;
        public ObservableLSInt state;
        public Config cfg;

        public Item(Config cfg)
        {
            this.cfg = cfg;
            // Example keys: "MIS_BuyBoat_cur" and "MIS_BuyBoat_state".
            cur = new ObservableLSInt(LSHEAD + cfg.type +"_cur", 0);
            state = new ObservableLSInt(LSHEAD + cfg.type +"_state", State.NOT_CPL);
        }

        public bool AddValue(int value)
        {
            // Completed or rewarded items report true, which makes listeners unsubscribe.
            if (state.Value != State.NOT_CPL)
            {
                return true;
            }
            int newValue = cur.Value + value;
            // Example: target 10, cur 9, add 3 gives cur 10 rather than 12, sets state to
            // CPLED_NOT_REWARD and returns true.
            if (newValue >= cfg.target)
            {
                cur.Value = cfg.target;
                state.Value = State.CPLED_NOT_REWARD;
                return true;
            }
            cur.Value = newValue;
            return false;
        }

        /// <summary>
        /// The state write fires the controller's callback with NOT_CPL, which leaves the waiting
        /// count unchanged.
        /// </summary>
        public void Reset()
        {
            cur.Value = 0;
            state.Value = State.NOT_CPL;
        }
    }
}
