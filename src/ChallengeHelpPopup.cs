/*
 * Shows help entries for the special ball types that the current challenge requires. OnShow walks
 * the keys of MetaData.cylevexOrderRequiredBalls and activates the matching item object. Closing
 * hides the popup through SingletonePopupMain and then tells the tutorial manager that the help
 * was closed.
 */
using UnityEngine;

public class ChallengeHelpPopup : Popup
{
    public GameObject itemBomb;
    public GameObject itemColor;
    public GameObject itemColorBomb;
    public GameObject itemFireBall;
    public GameObject itemReplacer;
    public GameObject itemCloud;
    public GameObject itemGold;
    public GameObject itemSilver;

    public void OnShow()
    {
        EnableHelpItems();
    }    

    private void EnableHelpItems()
    {
        // Keys must match these strings exactly, and unknown keys fall through the default without
        // effect. Items are only ever activated here, so any item without a matching key keeps
        // whatever active state it already had.
        foreach (var item in MetaData.cylevexOrderRequiredBalls)
        {
            switch (item.Key)
            {
                case "bomb":
                    itemBomb.SetActive(true);
                    break;
                case "color":
                    itemColor.SetActive(true);
                    break;
                case "color_bomb":
                    itemColorBomb.SetActive(true);
                    break;
                case "fireBall":
                    itemFireBall.SetActive(true);
                    break;
                case "purple_replacer":
                    itemReplacer.SetActive(true);
                    break;
                case "red_cloud":
                    itemCloud.SetActive(true);
                    break;
                case "gold":
                    itemGold.SetActive(true);
                    break;
                case "silver":
                    itemSilver.SetActive(true);
                    break;
                default:
                    break;
            }
        }        
    }

    public void btnHidePopup()
    {
        SingletonePopupMain.Instance.HideChallengeHelpPopup();
        // Runs after the hide call, so the tutorial condition is raised once the popup is gone.
        Main.instance.tutorialManager.ActivateConditionChallengeHelpClosed();
    }

	/// <summary>
	/// Closing calls the hide logic directly with no out-animation, which is why OnClosePopup has
	/// nothing to do.
	/// </summary>
	public override void ClosePopup() {
        btnHidePopup();
    }

	public override void OnClosePopup() {
    }
}
