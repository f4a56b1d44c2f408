using UnityEngine;

/// <summary>
/// Shown at start-up until the player accepts the privacy policy; loading waits for
/// myUser.privacyPolicyAccepted, so this popup cannot be closed any other way.
/// </summary>
public class PrivacyPolicyPopup : Popup
{
    public void OnShow()
    {
        canBeClosed = false;
        GetComponent<Animator>().Play("Popup_template_in");
    }

    public void BtnAccept()
    {
        myUser.privacyPolicyAccepted = true;
        // Only the device keeps this flag, so there is nothing to send to the server.
        SaveLoadData.Instance.SaveUserDataInstance("PrivacyPolicyAccepted", true);
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public override void ClosePopup()
    {
    }

    public override void OnClosePopup()
    {
        SingletonePopupMain.Instance.HidePrivacyPolicyPopup();
    }
}
