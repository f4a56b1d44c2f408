using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows what a claimed quest or the daily prize gave. The caller has already granted the rewards;
/// each one gets an item (icon at child 0, amount at child 1) under rewardsRoot.
/// </summary>
public class QuestRewardPopup : Popup
{
    public GameObject rewardPrefab;
    public GameObject rewardsRoot;

    public void OnShow(List<string> rewards, List<int> amounts)
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            CreateReward(rewards[i], amounts[i]);
        }
        GetComponent<Animator>().Play("BoosterUnlocked_in");
        SingletoneFXManager.instance.PlaySoundFX("winPopup");
    }

    private void CreateReward(string reward, int amount)
    {
        GameObject reward_clone = Instantiate(rewardPrefab);
        reward_clone.transform.SetParent(rewardsRoot.transform);
        reward_clone.transform.localScale = new Vector3(1f, 1f, 1f);
        reward_clone.transform.localPosition = new Vector3(0f, 0f, 0f);
        reward_clone.SetActive(true);
        reward_clone.transform.GetChild(0).GetComponent<Image>().sprite = Quests.GetRewardSprite(reward);
        reward_clone.transform.GetChild(1).GetComponent<Text>().text = "x" + amount;
    }

    public void BtnCollect()
    {
        ClosePopup();
    }

    public override void ClosePopup()
    {
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        SingletonePopupMain.Instance.HideQuestRewardPopup();
    }
}
