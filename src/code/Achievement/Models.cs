namespace Achieve.Models
{
    public class Item
    {
        public class State
        {
            /// <summary>
            ///未达到条件
            /// </summary>
            public const int NOT_REACH_CONDITION = 0;
            /// <summary>
            /// 未完成
            /// 已达到条件
            /// </summary>
            public const int NOT_CPL = 1;
            /// <summary>
            /// 已完成未领取奖励
            /// </summary>
            public const int CPLED_NOT_REWARD = 2;
            /// <summary>
            /// 已领取奖励
            /// </summary>
            public const int REWARDED = 3;
        }

        const string LSHEAD = "ACHIEVE_";

        public ObservableLSInt cur;
        public ObservableLSInt state;
        public Config cfg;

        public Item(Config cfg)
        {
            this.cfg = cfg;
            cur = new ObservableLSInt(LSHEAD + cfg.type + "_" + cfg.condition + "_cur", 0);
            state = new ObservableLSInt(LSHEAD + cfg.type + "_" + cfg.condition + "_state", 0);
        }

        public void SetCondition(int value)
        {
            if (state.Value == State.NOT_REACH_CONDITION)
            {
                if (cfg.condition <= value)
                {
                    state.Value = State.NOT_CPL;
                }
            }
        }

        public bool AddValue(int value)
        {
            if (state.Value == State.NOT_REACH_CONDITION)
            {
                return false;
            }
            if (state.Value == State.REWARDED)
            {
                return true;
            }
            int newValue = cur.Value + value;
            if (newValue >= cfg.target)
            {
                cur.Value = cfg.target;
                state.Value = State.CPLED_NOT_REWARD;
                return true;
            }
            cur.Value = newValue;
            return false;
        }
    }
}
