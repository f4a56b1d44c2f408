using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gift shown after the first level is cleared; LevelCompletePopup has already added the gold
/// (GameSettings.goldAddFirstReward), this popup only shows it.
/// </summary>
public class RewardPopup : Popup
{
    public Text goldAmount;

    public void OnShow()
    {
        goldAmount.text = "x" + GameSettings.goldAddFirstReward;
        GetComponent<Animator>().Play("BoosterUnlocked_in");
        SingletoneFXManager.instance.PlaySoundFX("winPopup");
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
        SingletonePopupMain.Instance.HideRewardPopup();
    }
}
