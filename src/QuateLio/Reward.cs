using System;
using System.Collections;
using System.Collections.Generic;

namespace QuateLio
{
    /// <summary>
    /// A bundle of rewards: reward names (as in WokaRewards, e.g. "Gold", "Booster4") with the
    /// amount of each at the same index.
    /// </summary>
    public struct Reward
    {
        public List<string> rewards;
        public List<int> amounts;

        public Reward(List<string> rewards, List<int> amounts)
        {
            this.rewards = rewards;
            this.amounts = amounts;
        }

        /// <summary>
        /// The keys ToReward reads back.
        /// </summary>
        public Dictionary<string, object> toDictionary()
        {
            return new Dictionary<string, object>()
            {
                { "Rewards", rewards },
                { "Amounts", amounts }
            };
        }

        public Reward ToReward(Dictionary<string, object> dic)
        {
            List<string> rewardList = new List<string>();
            List<int> amountList = new List<int>();
            object value;
            if (dic.TryGetValue("Rewards", out value) && value != null)
            {
                foreach (object item in (IList)value)
                    rewardList.Add(Convert.ToString(item));
            }
            if (dic.TryGetValue("Amounts", out value) && value != null)
            {
                foreach (object item in (IList)value)
                    amountList.Add(Convert.ToInt32(item));
            }
            return new Reward(rewardList, amountList);
        }
    }
}
