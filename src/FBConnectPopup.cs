/*
 * Shows a Facebook connect result with the given title, description and one of several images.
 * After the out animation, OnClosePopup sends flying coins on the map or arena scene for a first
 * login and then hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FBConnectPopup : Popup
{

    public Text title;
    public Text description;
    public Animator animator;
    public GameObject[] fbImageType;
    private bool isFirstLogin = false;

    public void OnShow(string title, string description, int imageType , bool firstLoging)
    {
        animator.Play("Popup_template_in");
        // Stored for OnClosePopup, which runs after the out animation and decides whether to
        // reward coins.
        isFirstLogin = firstLoging;
        //title
        this.title.text = title;
        //description
        this.description.text = description;
        //set image type
        fbImageType[imageType].SetActive(true);
    }

    public override void ClosePopup()
    {
        animator.Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        // Other scenes, or a non-first login, get no coin animation, but the popup is hidden
        // either way.
        if (SceneManager.GetActiveScene().name == "SceneMap" && isFirstLogin == true)
        {
            Map._instance.CreateFlyingCoins(GameSettings.goldAddFirstFBConnect);
        }
        else if (SceneManager.GetActiveScene().name == "SceneArena" && isFirstLogin == true)
        {
            SceneArena._instance.CreateFlyingCoins(GameSettings.goldAddFirstFBConnect);
        }

        SingletonePopupMain.Instance.HideFBConnectPopup();
    }
}
