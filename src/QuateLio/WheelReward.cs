/*
 * Holds one wheel slot, a reward-to-amount map with its percentage, and converts it to and from a
 * string-keyed dictionary for storage. ToDictionary writes the map as a JSON string and the
 * percentage as text. ToReward reads such a dictionary back into a new WheelReward and ignores the
 * instance it is called on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuateLio{
	public struct WheelReward
    {
        public Dictionary<WokaRewards, int> rewards;
        public float percentage;

		public WheelReward(Dictionary<WokaRewards, int> rewards, float percentage)
        {
            this.rewards = rewards;
			this.percentage = percentage;
		}

        public Dictionary<string, object> ToDictionary()
        {
            return new Dictionary<string, object>()
            {
                {"Rewards", Cylevex.MiniJSON.Json.Serialize(rewards) },
                {"Percentage", percentage.ToString() },
            };
        }

        /// <summary>
        /// Turns each enum value into its underlying integer as decimal text; a member whose value
        /// is 3 becomes "3".
        /// </summary>
        private string[] EnumToString(List<WokaRewards> list)
        {
            string[] a = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                a[i] = Convert.ToInt32(list[i]).ToString();
            }
            return a;
        }

        /// <summary>
        /// A missing Rewards entry gives one SuperBall2, and a missing Percentage gives 14.
        /// Percentage goes through Convert.ToSingle, so any fraction is kept. Unknown
        /// reward keys make Enum.Parse throw, and duplicate keys make Add throw.
        /// </summary>
        public WheelReward ToReward(Dictionary<string, object> dic)
        {
            object p = 14.0f;

            
            object reward = string.Empty;
            if(!dic.TryGetValue("Rewards", out reward) || reward == null){
                reward = string.Empty;
            }

            if (!dic.TryGetValue("Percentage", out p) || p == null)
            {
                p = 14.0f;
            }


            Dictionary<WokaRewards, int> rDic = new Dictionary<WokaRewards, int>();


            // A null or empty-string Rewards entry also lands here, since both were replaced by
            // string.Empty above.
            if (reward.Equals(string.Empty))
            {
                rDic = new Dictionary<WokaRewards, int>() { { WokaRewards.SuperBall2, 1 } };
            }
            else
            {

                // The Rewards text must parse as a JSON object, since the cast fails for any other
                // JSON shape.
                Dictionary<string, object> jsonParse = (Dictionary<string, object>)Cylevex.MiniJSON.Json.Deserialize(reward.ToString());

                
                foreach (KeyValuePair<string, object> a in jsonParse)
                {
                    // Enum.Parse accepts either a member name or its numeric text, and
                    // Convert.ToInt32 turns the parsed JSON number into the amount.
                    rDic.Add((WokaRewards)Enum.Parse(typeof(WokaRewards), a.Key), Convert.ToInt32(a.Value));
                }
            }

            return new WheelReward(rDic, Convert.ToSingle(p));
        }
    }
}
