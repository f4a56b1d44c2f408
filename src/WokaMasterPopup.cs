/*
 * Fills and animates a popup showing a title, a description and the current user's name and
 * picture, using a random avatar when the profile image is null. The caller's text size sets both
 * the font size and the best-fit maximum. The one button is relabelled as a share button or an ok
 * button depending on the Facebook login state. Both paths end by playing the out animation, and
 * OnClosePopup then asks the popup manager to hide this popup.
 */
using System.Runtime.InteropServices.ComTypes;
using UnityEngine;
using UnityEngine.UI;

public class WokaMasterPopup : Popup
{
    public Animator animator;
    public Text title;
    public Text description;
    public Text txtShare;

    public Image playerImage;
    public Text playerName;

    public Button okShareButton;

    public void ShowWokaMasterPopup(string title, string description, int textSize)
    {
        this.title.text = title;
        this.description.text = description;

        this.description.fontSize = textSize;
        // Setting the best-fit maximum as well keeps resized text from growing past textSize.
        this.description.resizeTextMaxSize = textSize;

        string name = myUser.FBName;
        // A random avatar is fetched on every show, even when the profile image is used instead.
        Sprite img = SingletoneFacebook.fbInstance.GetRandomAvatarImage();

        if (myUser.FBProfileImage != null)
        {
            playerImage.sprite = myUser.FBProfileImage;
        }
        else
        {
            playerImage.sprite = img;
        }

        // Old handlers are cleared first so that showing the popup again doesn't stack listeners;
        // otherwise one click could share or close more than once.
        okShareButton.onClick.RemoveAllListeners();
        if (SingletoneFacebook.fbInstance.IsFbLoggedIn())
        {
            txtShare.text = Language.Get("share");
            okShareButton.onClick.AddListener(delegate { BtnShare(); });
        }
        else
        {
            txtShare.text = Language.Get("ok");
            okShareButton.onClick.AddListener(delegate { animator.Play("Popup_template_out"); });
        }

        playerName.text = name;

        animator.Play("WokaMaster_in");
    }

    public void HidePopup()
    {
        SingletonePopupMain.Instance.HideWokaMasterPopup();
    }

    public void BtnShare()
    {
        SingletoneFacebook.fbInstance.ShareOnFb("https://applink.example/share", "Marble Woka Woka", Language.GetWithoutCaps("woka_master"), "https://share-images.example/fb_share.jpg");
        // The popup closes right after the share call, without waiting for the result.
        animator.Play("Popup_template_out");
    }

    public override void ClosePopup()
    {
        animator.Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        HidePopup();
    }
}
