using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The server's special offer bundle (myUser.userSpecialOffer, store product specialoffer_1),
/// offered after failed levels and by deep link, while its time lasts.
/// </summary>
public class SpecialOfferPopup : Popup
{
    public Text title;
    public Text timeLeftText;
    public Text buyButtonText;

    public GameObject prefabProduct;
    public GameObject rootProducts;

    public void OnShow()
    {
        buyButtonText.text = GameSettings.priceSpecialOfferstring;
        title.text = Language.Get("special_offer");
        CreatePackage(myUser.userSpecialOffer);
        StartCoroutine(OfferCountdown());
        GetComponent<Animator>().Play("Popup_template_in");
    }

    private void CreatePackage(SuperSale offer)
    {
        if (offer.productBoosters == null)
        {
            return;
        }
        for (int i = 0; i < offer.productBoosters.Length; i++)
        {
            if (offer.productBoosters[i] != 0)
                CreateProduct(Quests.Instance.spriteBoosters[i], "x" + offer.productBoosters[i]);
        }
        // Super ball sprites follow the five booster sprites.
        for (int i = 0; i < offer.productSuperBalls.Length; i++)
        {
            if (offer.productSuperBalls[i] != 0)
                CreateProduct(Quests.Instance.spriteBoosters[5 + i], "x" + offer.productSuperBalls[i]);
        }
        if (offer.productGolds != 0)
            CreateProduct(Quests.Instance.otherSprites[1], "x" + offer.productGolds);
        if (offer.productRefillLives != 0)
            CreateProduct(Quests.Instance.otherSprites[11], "x" + offer.productRefillLives);
        if (offer.productInfinityLifes != 0)
            CreateProduct(Quests.Instance.otherSprites[10], offer.productInfinityLifes + Language.Get("date_format_minute"));
    }

    private void CreateProduct(Sprite sprite, string count)
    {
        GameObject obj = Instantiate(prefabProduct);
        obj.transform.SetParent(rootProducts.transform);
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.transform.localPosition = new Vector3(0f, 0f, 0f);
        obj.SetActive(true);
        obj.transform.GetChild(1).GetComponent<Image>().enabled = true;
        obj.transform.GetChild(1).GetComponent<Image>().sprite = sprite;
        obj.transform.GetChild(2).GetComponent<Text>().text = count;
    }

    /// <summary>
    /// Counts down to timeOfUpdate plus timeLeftInSeconds; the popup closes when the offer ends.
    /// </summary>
    private IEnumerator OfferCountdown()
    {
        while (true)
        {
            TimeSpan timeLeft = TimeSpan.Zero;
            if (!string.IsNullOrEmpty(myUser.userSpecialOffer.timeOfUpdate))
            {
                timeLeft = Convert.ToDateTime(myUser.userSpecialOffer.timeOfUpdate).AddSeconds(myUser.userSpecialOffer.timeLeftInSeconds).Subtract(DateTime.Now);
            }
            if (timeLeft.TotalSeconds <= 0)
            {
                ClosePopup();
                yield break;
            }
            timeLeftText.text = (int)timeLeft.TotalHours + Language.Get("date_format_hour") + " : " + timeLeft.Minutes + Language.Get("date_format_minute") + " : " + timeLeft.Seconds + Language.Get("date_format_secunde");
            yield return new WaitForSeconds(1f);
        }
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

    public override void ClosePopup()
    {
        GetComponent<Animator>().Play("Popup_template_out");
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
