/*
 * How-to popup whose back key only plays the out animation, while closing on level load hides it
 * through the main popup singleton and loads level zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class HalloweenHowToPopup : Popup
{
    public Animator animator;

    public void OnShow()
    {
        animator.Play("Welcome_in");
    }

    public void HidePopupHalloweenHowTo()
    {
        SingletonePopupMain.Instance.HideHalloweenHowToPopup();

    }
    public override void ClosePopup() //override for back key Android
    {
        animator.Play("Popup_template_out");
    }

    public override void OnClosePopup() //override for on load level
    {
        HidePopupHalloweenHowTo();
        SceneArena._instance.LoadLevel(0);
    }
}
