/*
 * Daily mission definitions, with one entry per mission type giving target count, display text and
 * reward. Items and saved keys are keyed by type alone, so each type may appear once.
 */
using System;
using System.Collections.Generic;

namespace Mission
{
    public class Config
    {
        public Type type;
        public string info;
        /// <summary>
        /// For OnLineTime this is counted in whole minutes.
        /// </summary>
        public int target;

        public RewardType rewardType;
        public string reward;

        public Config()
        {
        }

        public Config(RewardType rewardType, string reward, int target, string info, Type type)
        {
            this.type = type;
            this.info = info;
            this.target = target;

            this.rewardType = rewardType;
            this.reward = reward;
        }

        /// <summary>
        /// Six missions: buy, merge, lottery, unlock, watch ad and online time. Rewards are in
        /// diamonds, kept as strings.
        /// </summary>
        public static Config[] List = new Config[]{
            new Config(RewardType.Diam, "50", 10, "购买船只#0次",Type.BuyBoat),
            new Config(RewardType.Diam, "50", 10, "合成船只#0次",Type.MergeBoat),
            new Config(RewardType.Diam, "100", 3, "完成#0次抽奖",Type.Lottery),
            new Config(RewardType.Diam, "100", 1, "解锁新等级船只#0次",Type.UnlockBoat),
            new Config(RewardType.Diam, "300", 5, "观看视频#0次",Type.WatchAd),
            new Config(RewardType.Diam, "300", 10, "在线时长#0分钟",Type.OnLineTime),
        };

    }
}
