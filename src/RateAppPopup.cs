using UnityEngine;

/// <summary>
/// Asks the player to rate the game after a won level (myUser.RateApp). Rating or refusing ends the
/// prompt for good; later asks again after a day or two.
/// </summary>
public class RateAppPopup : Popup
{
    public void OnShow()
    {
        GetComponent<Animator>().Play("Popup_template_in");
    }

    public void BtnRate()
    {
        Application.OpenURL(GameSettings.storeLink);
        myUser.KillRateApp(true);
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public void BtnLater()
    {
        myUser.PostponedRateApp();
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public void BtnNever()
    {
        myUser.KillRateApp(false);
        GetComponent<Animator>().Play("Popup_template_out");
    }

    /// <summary>
    /// Closing without an answer counts as later.
    /// </summary>
    public override void ClosePopup()
    {
        BtnLater();
    }

    public override void OnClosePopup()
    {
        SingletonePopupMain.Instance.HideRateAppPopup();
    }
}
