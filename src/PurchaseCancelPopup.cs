using UnityEngine;

/// <summary>
/// Tells the player that a purchase was cancelled or failed; nothing was charged or given.
/// </summary>
public class PurchaseCancelPopup : Popup
{
    public void OnShow()
    {
        GetComponent<Animator>().Play("Popup_template_in");
    }

    public void BtnOk()
    {
        ClosePopup();
    }

    public override void ClosePopup()
    {
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        SingletonePopupMain.Instance.HidePurchaseCancelPopup();
    }
}
