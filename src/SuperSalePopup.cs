/*
 * Shows the server's super sale bundle. OnShow uses superSaleType to pick the price text and
 * title. It adds one item under rootProducts for each nonzero amount, starts a countdown that
 * ticks once per second, and plays the in-animation. The countdown ending and a finished purchase
 * both call ClosePopup, which only plays the out-animation. OnClosePopup hides the popup and, on
 * the map, goes on to the next first-entry popup. Any type other than 2, 3 or 4 falls back to the
 * supersale1 price and product. SpecialOfferPopup reuses CreatePackage and SaleCountdown.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The server's super sale bundle (myUser.userSuperSale) for real money, while its time lasts. Type
/// 4 is the Valentine sale; types 1 to 3 are store products supersale1 to supersale3.
/// </summary>
public class SuperSalePopup : Popup
{
    public Text title;
    public Text timeLeftText;
    public Text buyButtonText;

    public GameObject prefabProduct;
    public GameObject rootProducts;

    public void OnShow()
    {
        SuperSale sale = myUser.userSuperSale;
        switch (sale.superSaleType)
        {
            case 2:
                buyButtonText.text = GameSettings.priceSuperSale2string;
                break;
            case 3:
                buyButtonText.text = GameSettings.priceSuperSale3string;
                break;
            case 4:
                buyButtonText.text = GameSettings.priceValentinesOfferstring;
                break;
            default:
                buyButtonText.text = GameSettings.priceSuperSale1string;
                break;
        }
        title.text = sale.superSaleType == 4 ? Language.Get("valentines_super_sale") : Language.Get("super_sale");
        CreatePackage(sale);
        StartCoroutine(SaleCountdown(() => myUser.userSuperSale));
        GetComponent<Animator>().Play("Popup_template_in");
    }

    protected void CreatePackage(SuperSale sale)
    {
        // With no booster array, no items are created at all, including golds and lives.
        if (sale.productBoosters == null)
        {
            return;
        }
        for (int i = 0; i < sale.productBoosters.Length; i++)
        {
            if (sale.productBoosters[i] != 0)
                CreateProduct(Quests.Instance.spriteBoosters[i], "x" + sale.productBoosters[i]);
        }
        // Super ball sprites follow the five booster sprites.
        for (int i = 0; i < sale.productSuperBalls.Length; i++)
        {
            if (sale.productSuperBalls[i] != 0)
                CreateProduct(Quests.Instance.spriteBoosters[5 + i], "x" + sale.productSuperBalls[i]);
        }
        if (sale.productGolds != 0)
            CreateProduct(Quests.Instance.otherSprites[1], "x" + sale.productGolds);
        if (sale.productRefillLives != 0)
            CreateProduct(Quests.Instance.otherSprites[11], "x" + sale.productRefillLives);
        // Infinite lives are shown as minutes, e.g. 30 becomes "30" plus the minute suffix.
        if (sale.productInfinityLifes != 0)
            CreateProduct(Quests.Instance.otherSprites[10], sale.productInfinityLifes + Language.Get("date_format_minute"));
    }

    private void CreateProduct(Sprite sprite, string count)
    {
        GameObject obj = Instantiate(prefabProduct);
        // SetParent keeps the world transform, so the local scale and position are reset
        // afterwards.
        obj.transform.SetParent(rootProducts.transform);
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.transform.localPosition = new Vector3(0f, 0f, 0f);
        obj.SetActive(true);
        // The prefab is expected to hold the icon Image at child 1 and the count Text at child 2.
        obj.transform.GetChild(1).GetComponent<Image>().enabled = true;
        obj.transform.GetChild(1).GetComponent<Image>().sprite = sprite;
        obj.transform.GetChild(2).GetComponent<Text>().text = count;
    }

    /// <summary>
    /// Counts down to timeOfUpdate plus timeLeftInSeconds of the sale; the popup closes when it ends.
    /// </summary>
    protected IEnumerator SaleCountdown(Func<SuperSale> current)
    {
        while (true)
        {
            TimeSpan timeLeft = TimeSpan.Zero;
            // The sale is read again on each tick, so a sale the server has updated changes the
            // remaining time.
            SuperSale sale = current();
            if (!string.IsNullOrEmpty(sale.timeOfUpdate))
            {
                // A timeOfUpdate of 10:00 with 3600 seconds, read at 10:30, leaves 30 minutes.
                timeLeft = Convert.ToDateTime(sale.timeOfUpdate).AddSeconds(sale.timeLeftInSeconds).Subtract(DateTime.Now);
            }
            // An empty timeOfUpdate keeps timeLeft at zero, so the popup closes on the first tick.
            if (timeLeft.TotalSeconds <= 0)
            {
                ClosePopup();
                yield break;
            }
            // Hours come from TotalHours, so 27.5 hours shows as 27 : 30 : 0 instead of wrapping
            // at a day; minutes and seconds stay within 0 to 59.
            timeLeftText.text = (int)timeLeft.TotalHours + Language.Get("date_format_hour") + " : " + timeLeft.Minutes + Language.Get("date_format_minute") + " : " + timeLeft.Seconds + Language.Get("date_format_secunde");
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// The store tells a super sale purchase by this popup being open, so it stays open during the
    /// purchase; a finished purchase closes it.
    /// </summary>
    public void BtnBuySuperSale()
    {
        if (Loading.CheckInternetConnectivity())
        {
            string purchaseItemName;
            // The type is read at click time and must match the one OnShow used for the price
            // text.
            switch (myUser.userSuperSale.superSaleType)
            {
                case 2:
                    purchaseItemName = StoreProductList.INGAME_SUPERSALE2_PACK_PRODUCT_ID;
                    break;
                case 3:
                    purchaseItemName = StoreProductList.INGAME_SUPERSALE3_PACK_PRODUCT_ID;
                    break;
                case 4:
                    purchaseItemName = StoreProductList.INGAME_VALENTINESOFFER_PACK_PRODUCT_ID;
                    break;
                default:
                    purchaseItemName = StoreProductList.INGAME_SUPERSALE1_PACK_PRODUCT_ID;
                    break;
            }
            // ClosePopup is passed as the completion callback, so the popup closes once the
            // purchase finishes.
            SingletoneStore.storeInstance.BuyProduct(purchaseItemName, "Pop_superSale", ClosePopup);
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
        SingletonePopupMain.Instance.HideSuperSalePopup();
        // Map._instance is null outside the map scene, where nothing follows the close.
        if (Map._instance != null)
        {
            Map._instance.CheckFirstEnteringPopups();
        }
    }
}
