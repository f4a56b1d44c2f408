/*
 * Welcome popup that plays its in clip and a sound when shown. Closing plays the out clip, and
 * OnClosePopup runs the map's first-entering popup check before hiding the popup.
 */
using UnityEngine.UI;
using UnityEngine;

public class WelcomePopup : Popup
{
    public Animator animator;


    public void OnShow()
    {
        animator.Play("Welcome_in");
        SingletoneFXManager.instance.PlaySoundFX("winPopup");
    }

    public void HidePopupWelcome()
    {
        Map._instance.CheckFirstEnteringPopups();
        SingletonePopupMain.Instance.HideWelcomePopup();
    }

    public override void ClosePopup()
    {
        animator.Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        HidePopupWelcome();
    }
}
