using UnityEngine;

/// <summary>
/// The quest list, opened on the map when a quest was completed. Its QuestHandler fills the three
/// quest fields and wires their claim, skip and play buttons; claiming a reward closes this popup
/// so the reward popup can be seen.
/// </summary>
public class QuestsPopup : Popup
{
    public QuestHandler questHandler;

    public void OnShow()
    {
        // Shown once per completion; the sidebar indicator still shows unclaimed quests.
        Map.showQuestsPopup = false;
        questHandler.del += ClosePopup;
        questHandler.OnShow();
        GetComponent<Animator>().Play("Popup_template_in");
    }

    public override void ClosePopup()
    {
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        SingletonePopupMain.Instance.HideQuestsPopup();
    }
}
