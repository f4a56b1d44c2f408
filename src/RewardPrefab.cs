using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One prize on the wheel of fortune: its icon, its amount and a sparkle shown when it is won.
/// </summary>
public class RewardPrefab : MonoBehaviour
{
    public Image image;
    public Text text;
    public GameObject rewardSparkle;

    /// <summary>
    /// The icon of a reward type, the same one the quests use.
    /// </summary>
    public Sprite switchImages(QuateLio.WokaRewards reward)
    {
        return Quests.rewards[reward.ToString()];
    }
}
