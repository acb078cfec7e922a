/*
 * One achievement definition: its type, display text, target count, condition value and reward.
 * List is the fixed table the achievement controller turns into items. It holds 29 MegreBoatCount
 * entries with target 1 and condition 2 to 30. Each reward is in diamonds, 48 for condition 2 and
 * rising by 50 per step.
 */
using System;
using System.Collections.Generic;

namespace Achieve
{
    public class Config
    {
        /// <summary>
        /// Selects the listener class by enum name and groups items in the controller.
        /// </summary>
        public Type type;
        public string info;
        public int target;
        /// <summary>
        /// The value an event must equal for this item to progress; Models.Item.SetCondition
        /// compares against it.
        /// </summary>
        public int condition;

        public RewardType rewardType;
        /// <summary>
        /// The reward amount is kept as a string, for example "48".
        /// </summary>
        public string reward;

        public Config()
        {
        }

        /// <summary>
        /// The parameter order differs from the field order: reward type and amount come first,
        /// type last.
        /// </summary>
        public Config(RewardType rewardType, string reward, int target, int condition, string info, Type type)
        {
            this.type = type;
            this.info = info;
            this.target = target;
            this.condition = condition;
            this.rewardType = rewardType;
            this.reward = reward;
        }

        /// <summary>
        /// The saved keys combine type and condition, so each type and condition pair must appear
        /// only once; duplicates would share saved progress. Example: condition 30 gives a reward
        /// of 48 + 50 × 28 = 1448.
        /// </summary>
        public static Config[] List = new Config[]{
            new Config(RewardType.Diam, "48", 1,2, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "98", 1,3, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "148", 1,4, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "198", 1,5, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "248", 1,6, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "298", 1,7, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "348", 1,8, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "398", 1,9, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "448", 1,10, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "498", 1,11, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "548", 1,12, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "598", 1,13, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "648", 1,14, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "698", 1,15, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "748", 1,16, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "798", 1,17, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "848", 1,18, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "898", 1,19, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "948", 1,20, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "998", 1,21, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "1048", 1,22, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "1098", 1,23, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "1148", 1,24, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "1198", 1,25, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "1248", 1,26, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "1298", 1,27, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "1348", 1,28, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "1398", 1,29, "合成#0次#1级船只", Type.MegreBoatCount),
            new Config(RewardType.Diam, "1448", 1,30, "合成#0次#1级船只", Type.MegreBoatCount),
        };

    }
}
