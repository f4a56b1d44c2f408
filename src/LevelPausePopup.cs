/*
 * A pause popup with no setup of its own. Any request to close it is forwarded to the popup
 * manager, which hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPausePopup : Popup
{
    public void OnShow()
    {
    }

    public void HideLevelPausePopup()
    {
        SingletonePopupMain.Instance.HideLevelPausePopup();
    }

    public override void ClosePopup()
    {
        HideLevelPausePopup();
    }

    public override void OnClosePopup()
    {
    }
}
