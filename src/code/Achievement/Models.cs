/*
 * One achievement's progress and state, each stored as an ObservableLSInt under a key built from
 * type and condition. AddValue caps progress at the target and moves the state to
 * CPLED_NOT_REWARD. After that, further adds are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Achieve.Models
{
    public class Item
    {
        const string LSHEAD = "ACH_";
        public ObservableLSInt cur;
        public ObservableLSInt state;
        public Config cfg;
        public Item(Config cfg)
        {
            this.cfg = cfg;
            // Example key: "ACH_MegreBoatCount_5_cur" for condition 5. It is unique only while
            // each type and condition pair is unique.
            cur = new ObservableLSInt(LSHEAD + cfg.type + "_" + cfg.condition + "_cur", 0);
            state = new ObservableLSInt(LSHEAD + cfg.type + "_" + cfg.condition + "_state", State.NOT_CPL);
        }
        void OnCondition(int value)
        {
            if (cfg.condition != value) return;
            AddValue(1);
        }
        public void SetCondition(int value)
        {
            if (cfg.condition != value) return;
            AddValue(1);
        }
        /// <summary>
        /// 任务值改变,返回是否达成任务   
        /// </summary>
        public bool AddValue(int value)
        {
            // Completed or rewarded items ignore the value and still report true.
            if (state.Value != State.NOT_CPL) return true;//已完成任务
            var newval = cur.Value + value;
            // Example: target 1, cur 0, add 1 sets cur to 1 and state to CPLED_NOT_REWARD.
            if (newval >= cfg.target)
            {

                cur.Value = cfg.target;
                state.Value = State.CPLED_NOT_REWARD;
                return true;//达成任务
            }
            cur.Value = newval;
            return false;
        }
        /// <summary>
        /// Writing state fires the controller's callback with NOT_CPL, which leaves the waiting
        /// count unchanged.
        /// </summary>
        public void Reset()
        {
            cur.Value = 0;
            state.Value = State.NOT_CPL;
        }
        public class State
        {
            /// <summary>
            /// 未完成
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

    }

}
