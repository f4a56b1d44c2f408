/*
 * Passes chest calls through to the assigned TreasureChestRewardPopup: opening sets pictures and
 * then adds the popup's pending rewards, closing hides it, and hiding rewards plays each reward
 * child's out animation.
 */
using UnityEngine;

using Priverio.WokaDB;

using Michsky.UI.ModernUIPack;

public class ChestAnimEventHolder : MonoBehaviour
{
    public TreasureChestRewardPopup chestPopup;


    public void chestOpen()
    {
        chestPopup.SetPicture(chestPopup.rewardsList, chestPopup.countsList);
        chestPopup.AddReward(chestPopup.rewardsList, chestPopup.countsList);

    }

    public void chestClose()
    {
        chestPopup.Hide();
    }

    public void chestHideRewards()
    {
        foreach(Transform child in chestPopup.rootRewards.transform)
        {
            child.gameObject.GetComponent<Animator>().Play("PulsingRewardAnim_out");
        }
    }

}
