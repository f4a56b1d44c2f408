using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Thanks the player for a purchase (real money or gold). The action handed over by the store runs
/// once this popup has closed, so the popup the purchase was made from closes after it.
/// </summary>
public class PurchaseCompletePopup : Popup
{
    public Text description;

    private Action closeAction;

    public void OnShow(string packageName, string description, Action onClose)
    {
        // packageName is the bought item (a store product or a shop pack); the text says what the
        // player got.
        closeAction = onClose;
        this.description.text = description;
        GetComponent<Animator>().Play("Popup_template_in");
        SingletoneFXManager.instance.PlaySoundFX("winPopup");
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
        SingletonePopupMain.Instance.HidePurchaseCompletePopup();
        if (closeAction != null)
            closeAction();
    }
}
