/*
 * Grants and displays the gifts listed in myUser.userGiftCylevex: gold, a refill pack, and each
 * booster and super ball slot. OnShow turns every positive amount into a display item and a grant.
 * It then empties the dictionary and saves, so the same gifts are not granted again. Closing by
 * any path shows flying coins for the gold given, on the map or arena scene, and asks the map to
 * check its first-entering popups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GiftWokaPopup : Popup
{
    public GameObject productRoot, productPrefab;
    public Sprite[] boosterSprites, superBallSprites;
    public Sprite goldSprite, refillPackSprite;

    /// <summary>
    /// Remembered from OnShow so the close path knows how many flying coins to show; zero means no
    /// coin animation.
    /// </summary>
    private int goldGived = 0;

    public void OnShow()
    { 
        int giftAmount = GetGiftAmount("Gold");
        if (giftAmount > 0)
        {
            CreateGiftProduct(goldSprite, giftAmount);
            myUser.AddUserGold(giftAmount, "giftWoka", SingletoneAnalytics.EnumEventGoldWhereSpent.GiftWoka);
            goldGived = giftAmount;
        }

        giftAmount = GetGiftAmount("RefillPack");
        if (giftAmount > 0)
        {
            CreateGiftProduct(refillPackSprite, giftAmount);

            // Only one refill message is added whatever the amount; the amount is only displayed.
            // The title includes the current time plus one second.
            string dateForGiftW = System.DateTime.Now.AddSeconds(1.0f).ToString();
            Message message = new Message("pack_life", "Refill pack" + dateForGiftW, string.Empty, Language.Get("number_of_lives"));
            myUser.AddMessageToList(message);
        }

        for (int i = 0; i < GameSettings.defaultBoosters.Length; i++)
        {
            // Keys are built from the 1-based slot, Booster1 for index 0, and the loop runs for as
            // many slots as GameSettings.defaultBoosters has.
            giftAmount = GetGiftAmount("Booster" + (i + 1));
            if (giftAmount > 0)
            {
                CreateGiftProduct(boosterSprites[i], giftAmount);
                myUser.AddUserBooster(i, giftAmount, SingletoneAnalytics.EnumEventBoosterGet.GiftWoka);
            }
        }

        for (int i = 0; i < GameSettings.defaultSuperBalls.Length; i++)
        {
            giftAmount = GetGiftAmount("SuperBall" + (i + 1));
            if (giftAmount > 0)
            {
                CreateGiftProduct(superBallSprites[i], giftAmount);
                myUser.AddUserSuperBall(i, giftAmount, SingletoneAnalytics.EnumEventBoosterGet.GiftWoka);
            }
        }

        // Replacing the dictionary before saving stops these gifts from being granted again on a
        // later show.
        myUser.userGiftCylevex = new Dictionary<string, object>();

        SaveLoadData.Instance.SaveUserDataInstance("GiftWoka", false);

    }

    private void CreateGiftProduct(Sprite productImage, int productAmount)
    {
        GameObject product_clone = Instantiate(productPrefab);
        product_clone.transform.SetParent(productRoot.transform);
        product_clone.SetActive(true);
        product_clone.transform.localPosition = new Vector3(0f, 0f, 0f);
        product_clone.transform.GetChild(0).GetComponent<Image>().sprite = productImage;
        product_clone.transform.GetChild(1).GetComponent<Text>().text = "x" + productAmount;

    }

    /// <summary>
    /// A missing key or a value Convert.ToInt32 cannot convert gives 0, which OnShow treats as no
    /// gift.
    /// </summary>
    private int GetGiftAmount(string giftName)
    {
        int amount = 0;

        object obj = 0;
        if (myUser.userGiftCylevex.TryGetValue(giftName, out obj))
        {
            try {
                amount = System.Convert.ToInt32(obj);
            } catch{
            }
        }

        return amount;
    }

    private void HideGiftWokaPopup()
    {
        // Runs before the popup is hidden, so the map checks its first-entering popups first.
        Map._instance.CheckFirstEnteringPopups();
        SingletonePopupMain.Instance.HideGiftWokaPopup();
    }

    public void btnHidePopup()
    {
        if (SceneManager.GetActiveScene().name == "SceneMap" && goldGived > 0)
        {
            Map._instance.CreateFlyingCoins(this.goldGived);
        }
        else if (SceneManager.GetActiveScene().name == "SceneArena" && goldGived > 0)
        {
            SceneArena._instance.CreateFlyingCoins(this.goldGived);
        }

        HideGiftWokaPopup();
    }
    public override void ClosePopup()
    {
        btnHidePopup();
    }

    public override void OnClosePopup()
    {
        btnHidePopup();
    }


}
