/*
 * Lets the player pick which Facebook account data to keep, this device's or the remote one. Each
 * choice is forwarded to the Facebook singleton and then the out animation plays; closing by
 * either path hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookAccountPopup : Popup
{
    public void ShowFacebookAccountPopup()
    {
        this.GetComponent<Animator>().Play("Popup_template_in");
    }

    public void HideFbAccountPopup()
    {
        SingletonePopupMain.Instance.HideFacebookAccountPopup();
    }

    /// <summary>
    /// The popup is not hidden here; it is hidden once OnClosePopup runs after the out animation.
    /// </summary>
    public void UseThisDevice()
    {
        SingletoneFacebook.fbInstance.UseThisDeviceFacebookAccount();
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public void UseRemoteDevice()
    {
        SingletoneFacebook.fbInstance.UseRemoteDeviceFacebookAccount();
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public override void ClosePopup()
    {
        HideFbAccountPopup();
    }

    public override void OnClosePopup()
    {
        HideFbAccountPopup();
    }

}
