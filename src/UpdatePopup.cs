/*
 * Update prompt: the update button opens a store page through Application.OpenURL and plays the
 * out clip. ClosePopup only plays that clip, and OnClosePopup asks the popup manager to hide the
 * popup.
 */
using UnityEngine;

public class UpdatePopup : Popup
{
    public void OnShow()
    {
        gameObject.GetComponent<Animator>().Play("Popup_template_in");
    }

    public void HideUpdatePopup()
    {
        SingletonePopupMain.Instance.HideUpdatePopup();
    }

    public void btnUpdateGame()
    {
        Application.OpenURL("market://details?id=com.IxtaTec.WokaWoka");
        gameObject.GetComponent<Animator>().Play("Popup_template_out");
    }

    public override void ClosePopup()
    {
        gameObject.GetComponent<Animator>().Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        HideUpdatePopup();
    }
}
