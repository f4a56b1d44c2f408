using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The server's special offer bundle (myUser.userSpecialOffer, store product specialoffer_1),
/// offered after failed levels and by deep link, while its time lasts.
/// </summary>
public class SpecialOfferPopup : SuperSalePopup
{
    public new void OnShow()
    {
        buyButtonText.text = GameSettings.priceSpecialOfferstring;
        title.text = Language.Get("special_offer");
        CreatePackage(myUser.userSpecialOffer);
        StartCoroutine(SaleCountdown(() => myUser.userSpecialOffer));
        GetComponent<Animator>().Play("Popup_template_in");
    }

    /// <summary>
    /// The store tells a special offer purchase by this popup being open, so it stays open during
    /// the purchase; a finished purchase closes it.
    /// </summary>
    public void BtnBuySpecialOffer()
    {
        if (Loading.CheckInternetConnectivity())
        {
            SingletoneStore.storeInstance.BuyProduct(StoreProductList.INGAME_SPECIALOFFER_PACK_PRODUCT_ID, "Pop_specialOffer", ClosePopup);
        }
        else
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
        }
    }

    /// <summary>
    /// After a failed level the retry goes on with level play; on the map or arena the offer has
    /// been shown and is not offered again on entry.
    /// </summary>
    public override void OnClosePopup()
    {
        SingletonePopupMain.Instance.HideSpecialOfferPopup();
        if (SceneManager.GetActiveScene().name == "SceneGame")
        {
            SingletonePopupMain.Instance.ShowLevelPlayPopup(MetaData.currentLevel, "Pop_lvlFailed");
        }
        else
        {
            Map.showingSpecialOfferPopup = false;
            SceneArena.showingSpecialOfferPopup = false;
        }
    }
}
