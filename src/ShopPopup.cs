/*
 * Runs a tabbed shop popup. ShowShopPopup fills the gold-package rows from
 * GameSettings.pricePackagesString, sets up the loyalty lock panel and opens tab 0, while Update
 * copies the user's booster and super ball counts into labels every frame. CreateItem builds a
 * shop row from a prefab and wires its button to either the money or the gold purchase path. Money
 * purchases go to the store after an internet check. Gold purchases look up the ShopItem by ID,
 * check gold and purple stars, deduct both, grant the contents, save and then log analytics.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPopup : Popup
{
    /// <summary>
    /// ActivateTab matches tabs and buttonsTabs by index, so buttonsTabs needs at least as many
    /// entries as tabs.
    /// </summary>
    public GameObject[] tabs;

    public Button[] buttonsTabs;

    /// <summary>
    /// Index 0 holds the pre-placed gold package rows that FillPackages fills by child order;
    /// CreateItem parents new rows under whichever index it is given.
    /// </summary>
    public Transform[] tabItemRoot;

    public GameObject itemPrefab;

    public Sprite[] tab2Images;

    public Sprite[] tab3Images;

    public GameObject loyaltyLockParent;

    /// <summary>
    /// Update writes one entry for each myUser.Boosters element, so this array must be at least
    /// that long; superBallStock must likewise cover myUser.SuperBalls.
    /// </summary>
    public Text[] boostersStock;

    public Text[] superBallStock;

    public GameObject toolTipStars;

    /// <summary>
    /// Refreshing every frame keeps the stock labels current while purchases elsewhere change the
    /// counts.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < myUser.Boosters.Length; i++)
        {
            boostersStock[i].text = myUser.Boosters[i].ToString();
        }

        for (int i = 0; i < myUser.SuperBalls.Length; i++)
        {
            superBallStock[i].text = myUser.SuperBalls[i].ToString();
        }
    }



    public void ShowShopPopup()
    {
        FillPackages();
        ActivateTab(0);
    }

    public void HideShopPopup()
    {
    }

    /// <summary>
    /// Shows the chosen tab and makes its button non-interactable so the open tab can't be selected
    /// again; every other tab is hidden and its button enabled. An out-of-range index hides all
    /// tabs.
    /// </summary>
    public void ActivateTab(int tabIndex)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            if (i == tabIndex)
            {
                tabs[i].SetActive(true);
                buttonsTabs[i].interactable = false;
            }
            else
            {
                tabs[i].SetActive(false);
                buttonsTabs[i].interactable = true;
            }
        }
    }

    /// <summary>
    /// Walks pricePackagesString in enumeration order and pairs the n-th entry with the n-th child
    /// of tabItemRoot[0], so that root needs at least as many children as entries. For example, key
    /// 100 with value "0.99" shows 100 as the amount and 0.99 as the price, and its button buys
    /// "gold_100".
    /// </summary>
    public void FillPackages()
    {
        int index = 0;
        foreach (KeyValuePair<int,string> package in GameSettings.pricePackagesString)
        {
            GameObject item = tabItemRoot[0].transform.GetChild(index).gameObject;
            string storeID = "gold_" + package.Key;
            item.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = package.Key.ToString();

            item.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = package.Value + "";
            // storeID is declared inside the loop body, so each lambda captures that iteration's
            // ID rather than the last one.
            UnityEngine.Events.UnityAction action = () => { BtnBuyPackageWithMoney(storeID); };
            item.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(action);

            index++;
        }

        index = 0;
        // The lock hides once any single condition is met. Otherwise it shows progress against the
        // same thresholds the IsLoyalty methods use, e.g. 7 days in a row shows "7/15".
        if(AreAnyLoyaltyDone())
        {
            loyaltyLockParent.SetActive(false);
        }
        else
        {
            loyaltyLockParent.SetActive(true);
       
            loyaltyLockParent.transform.GetChild(1).GetComponent<Text>().text = Language.Get("days_played");
            loyaltyLockParent.transform.GetChild(2).GetComponent<Text>().text = myUser.DaysPlayedRowCounter + "/" + 15;

            loyaltyLockParent.transform.GetChild(3).GetComponent<Text>().text = Language.Get("lvls_unlocked");
            loyaltyLockParent.transform.GetChild(4).GetComponent<Text>().text = myUser.LevelsScores.Count + "/" + 50;

            loyaltyLockParent.transform.GetChild(5).GetComponent<Text>().text = Language.Get("coins_purchased");
            loyaltyLockParent.transform.GetChild(6).GetComponent<Text>().text = myUser.GoldPurchased + "/" + 110d;
        }
    }

    /// <summary>
    /// Relies on the prefab layout: child 0 holds the image (0) and title (1); child 1 is the
    /// button, holding the price text (0), the gold-price group (1) and the discount badge (2).
    /// </summary>
    public GameObject CreateItem(ShopItem shopItem, Sprite packageImage, int indexTabRoot)
    {
        var item = Object.Instantiate(itemPrefab);
        item.transform.SetParent(tabItemRoot[indexTabRoot]);
        // SetParent keeps the world transform by default, so local scale and position are reset
        // afterwards to fit the row to its parent.
        item.transform.localScale = new Vector3(1f,1f,1f);
        item.transform.localPosition = new Vector3(0f, 0f, 0f);
        item.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = packageImage;
        item.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = shopItem.packageTitle;
        if (shopItem.packageDiscount > 0)
        {
            item.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
            // For example, a discount of 20 shows "-20 %".
            item.transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>().text = "-" + shopItem.packageDiscount.ToString() + " %";
        }
        else
        {
            item.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);      
        }
        // Pay types other than money and gold leave both price children as the prefab has them and
        // add no click listener.
        switch (shopItem.packagePayType)
        {
            case ShopItem.ShopItemPayType.money:
                item.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
                item.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
                item.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = shopItem.packageAmountGold + " $";
                UnityEngine.Events.UnityAction actionM = () => { BtnBuyPackageWithMoney(shopItem.packageID); };
                item.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(actionM);
             
                break;
            case ShopItem.ShopItemPayType.gold:
                item.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
                item.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = shopItem.packageAmountGold + "";
                UnityEngine.Events.UnityAction actionG = () => { BtnBuyPackageWithGold(shopItem.packageID); };
                item.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(actionG);
                break;
            default:
                break;
        }
      
        return item;
    }

    /// <summary>
    /// Linear search over shopAllItems that stops at the first matching ID. Gold is checked before
    /// purple stars, and either shortfall returns before anything is deducted or saved.
    /// </summary>
    public void BtnBuyPackageWithGold(string packageID)
    {
       string pack_title = string.Empty;
        foreach (ShopItem item in GameSettings.shopAllItems)
        {
            if (item.packageID == packageID)
            {
                if (myUser.Gold < item.packageAmountGold)
                {             
                    SingletoneAnalytics.Instance.EvFbShowPopup(SingletoneAnalytics.EnumFBEvents.shwPop_buyGold, null, "Pop_shop");
                    return;
                }
                if (myUser.PurpleStars < item.packageAmountPurple)
                {
                    CreateTooltipPurpleStar();
                    return;
                }
                pack_title = Language.Get(item.packageTitle);
                myUser.RemoveUserGold(item.packageAmountGold, packageID, SingletoneAnalytics.EnumEventGoldWhereSpent.ShopPackage);
                myUser.RemoveUserPurpleStars(item.packageAmountPurple);
                // Position i in amountOfBoosters is passed as booster index i, and the super ball
                // loop below does the same.
                for (int i = 0; i < item.amountOfBoosters.Length; i++)
                {
                    myUser.AddUserBooster(i, item.amountOfBoosters[i], SingletoneAnalytics.EnumEventBoosterGet.Shop);
                }
                for (int i = 0; i < item.amountOfSuperBalls.Length; i++)
                {
                    myUser.AddUserSuperBall(i, item.amountOfSuperBalls[i], SingletoneAnalytics.EnumEventBoosterGet.Shop);
                }
                if (item.amountOfRefillPacks != 0)
                {

                    // Each refill pack becomes one message whose text gets a timestamp offset by
                    // i+1 seconds, so 3 packs produce now+1s, now+2s and now+3s.
                    for (int i = 0; i < item.amountOfRefillPacks; i++)
                    {
                        Message message = new Message("pack_life", Language.Get("refill_pack") + System.DateTime.Now.AddSeconds(i+1).ToString(), string.Empty, Language.Get("number_of_lives"));
                      
                        myUser.AddMessageToList(message);
                    }
                }
                break;

            }
        }
        // Also reached when no item matched; then nothing was deducted and pack_title is still
        // empty, but the save, popup and analytics still run.
        SaveLoadData.Instance.SaveUserDataInstance("BuyShopPackage" + packageID);
        SingletonePopupMain.Instance.ShowPurchaseCompletePopup(pack_title, Language.Get("grand_pack_purchased") + pack_title + ".");
        BuyPackageWithGoldAnalytics(packageID);
    }

    /// <summary>
    /// Only these six pack IDs produce an analytics event; any other ID logs nothing.
    /// </summary>
    private void BuyPackageWithGoldAnalytics(string itemID)
    {
        switch (itemID)
        {
            case "pack_essentials":
           
                SingletoneAnalytics.Instance.SpecialPackBoughtAnalytics(itemID, StoreProductList.SpecialPackType.SpecialEssentials);
                break;
            case "pack_starter":
          
                SingletoneAnalytics.Instance.SpecialPackBoughtAnalytics(itemID, StoreProductList.SpecialPackType.SpecialStarter);
                break;
            case "pack_surprise":
               
          
                SingletoneAnalytics.Instance.SpecialPackBoughtAnalytics(itemID, StoreProductList.SpecialPackType.SpecialSurprise);
                break;
            case "pack_grand":
          
                SingletoneAnalytics.Instance.SpecialPackBoughtAnalytics(itemID, StoreProductList.SpecialPackType.SpecialGrand);
                break;
            case "pack_loy_special":
           
                SingletoneAnalytics.Instance.LoyalityPackBoughtAnalytics(itemID, StoreProductList.LoyalityPackType.LoyalitySpecial);
                break;
            case "pack_loy_grand":
            
                SingletoneAnalytics.Instance.LoyalityPackBoughtAnalytics(itemID, StoreProductList.LoyalityPackType.LoyalityGrand);
                break;
            default:
                break;
        }

    }

    private void CreateTooltipPurpleStar()
    {
        SingletonePopupMain.Instance.CreateTooltipPurpleStar(transform);
    }

    /// <summary>
    /// The store is only called after the connectivity check passes; otherwise the player sees the
    /// localized no-connection popup instead.
    /// </summary>
    public void BtnBuyPackageWithMoney(string packageID)
    {
        if(Loading.CheckInternetConnectivity())
        {
            SingletoneStore.storeInstance.BuyProduct(packageID, "Pop_shop");
        }
        else
        {
            SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
        }
      
    }

   
    /// <summary>
    /// The three loyalty conditions are at least 110 gold purchased, at least 50 scored levels and
    /// at least 15 days played in a row; FillPackages prints the same thresholds.
    /// </summary>
    private bool IsLoyaltyMoneyDone()
    {
        if (myUser.GoldPurchased >= 110d)
            return true;
        return false;
    }

    private bool IsLoyaltyLevelDone()
    {
        if (myUser.LevelsScores.Count >= 50)
            return true;
        return false;
    }

    private bool IsLoyaltyEntranceDone()
    {
        if (myUser.DaysPlayedRowCounter >= 15)
            return true;
        return false;
    }


    /// <summary>
    /// True only when all three conditions hold; the &amp;&amp; chain stops at the first one that
    /// fails.
    /// </summary>
    private bool AreAllLoyaltyDone()
    {
        if (IsLoyaltyLevelDone() && IsLoyaltyEntranceDone() && IsLoyaltyMoneyDone())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// FillPackages uses this to unlock the loyalty packs once any one condition holds.
    /// </summary>
    private bool AreAnyLoyaltyDone()
    {
        if (IsLoyaltyLevelDone() || IsLoyaltyEntranceDone() || IsLoyaltyMoneyDone())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both close paths route to HideShopPopup.
    /// </summary>
    public override void ClosePopup()
    {
        HideShopPopup();
    }

    public override void OnClosePopup()
    {
        HideShopPopup();
    }
}
