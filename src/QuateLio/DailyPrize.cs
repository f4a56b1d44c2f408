using System.Collections.Generic;

namespace QuateLio
{
    /// <summary>
    /// The daily prize table: one reward per day of the row played, and the extra reward a video
    /// adds on that day. A server version higher than this one replaces it.
    /// </summary>
    public struct DailyPrize
    {
        public int version;
        public List<Reward> rewards;
        public List<Reward> videoRewards;

        public DailyPrize(int version, List<Reward> rewards, List<Reward> videoRewards)
        {
            this.version = version;
            this.rewards = rewards;
            this.videoRewards = videoRewards;
        }
    }
}
