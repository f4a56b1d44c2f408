/*
 * Fills a popup from caller text, sets the description's font size and the connect button's
 * visibility, and plays show and hide animations; the back key goes through HidePopup, which also
 * tells the main popup singleton to hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoogleServicePopup : Popup {

    public Text title;
    public Text description;
    public Button connectButton;

    public void ShowGoogleServicePopup(string title, string description, bool connectButton, int textSize)
    {
        GetComponent<Animator>().Play("Popup_template_in");
        this.title.text = title;
        this.description.text = description;
        this.description.fontSize = textSize;
        // Also caps best-fit resizing at that same size.
        this.description.resizeTextMaxSize = textSize;
        this.connectButton.gameObject.SetActive(connectButton);
    }

    public void HidePopup()
    {
        GetComponent<Animator>().Play("Popup_template_out");
        SingletonePopupMain.Instance.HideGoogleServicePopup();
    }

    public void btnConnect()
    {
        GetComponent<Animator>().Play("Popup_template_out");
        SingletoneAchievements.gsInstance.LoginGameSocialPlatform();
    }

    public override void ClosePopup() //override for back key Android
    {
        HidePopup();
    }

    public override void OnClosePopup() //override for on load level
    {
    }
}
