using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The piggy bank: stars won on levels fill it with gold (up to GameSettings.piggyFullLimit), and
/// a full bank can be bought (store product piggybank1) to get that gold. The first show of a
/// Ready bank starts its filling.
/// </summary>
public class PiggyBankPopup : Popup
{
    public Text progressText;
    public Image progressBar;
    public Text priceText;
    public Button buyButton;

    public void OnShow()
    {
        if (myUser.PiggyState == PiggyState.Ready)
        {
            myUser.PiggyBankSetState(PiggyState.Progressing, true);
        }
        if (Map._instance != null)
        {
            Map._instance.piggyBankButton.UpdateState();
        }

        progressText.text = myUser.PiggyProgress + "/" + GameSettings.piggyFullLimit;
        progressBar.fillAmount = myUser.PiggyProgressPercentage;
        priceText.text = GameSettings.pricePiggyBankString;
        // Only a full bank is for sale.
        buyButton.interactable = myUser.IsPiggyFull;
        GetComponent<Animator>().Play("Popup_template_in");
    }

    /// <summary>
    /// The store shows the result; a finished purchase closes this popup.
    /// </summary>
    public void BtnBuyPiggyBank()
    {
        if (Loading.CheckInternetConnectivity())
        {
            SingletoneStore.storeInstance.BuyProduct(StoreProductList.STORE_PIGGY_BANK_PRODUCT_ID, "Pop_piggyBank", ClosePopup);
        }
        else
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
        }
    }

    public override void ClosePopup()
    {
        GetComponent<Animator>().Play("Popup_template_out");
    }

    /// <summary>
    /// On the map the next first-entry popup follows.
    /// </summary>
    public override void OnClosePopup()
    {
        SingletonePopupMain.Instance.HidePiggyBankPopup();
        if (Map._instance != null)
        {
            Map._instance.CheckFirstEnteringPopups();
        }
    }
}
