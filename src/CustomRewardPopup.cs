/*
 * Shows a reward popup whose kind and amount come from myUser.CustomRewardPriceType and
 * myUser.CustomRewardAmountToGive, and grants that reward when the popup closes. OnShow picks a
 * sprite and a language key through two helpers that read the type string by the same rules as the
 * grant code. It also stores the amount in priceAmountToGive. ClosePopup plays the exit animation,
 * and OnClosePopup calls HideCustomRewardPopup, which applies the reward, saves user data and
 * reruns the map's entry popup checks. HideCustomRewardPopup reads the stored amount, so OnShow
 * must run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CustomRewardPopup : Popup
{
	public Text lblGoldAmountTitle;
	public Text lblGoldAmountBody;
	public Text lblGoldAmountScaleAnim;
	public Text lblGoldAmountleftUper;
	public Image priceImage;
	/// <summary>
	/// Set from the user in OnShow and read again when the reward is granted; nothing else in this
	/// class changes it.
	/// </summary>
	public int priceAmountToGive;
    public Animator animator;

    /// <summary>
    /// Each type matches either exactly as written or fully lowercased, and any other casing falls
    /// through. Booster and SuperBall are prefixes followed by a number, while the other types must
    /// match the whole string.
    /// </summary>
    public const string goldAmountString = "GoldAmount";
    public const string boosterString = "Booster";
    public const string superBallString = "SuperBall";
    public const string refilPackString = "RefillPack";
    public const string infinityLivesString = "InfinityLives";
    public const string infinityArenaLivesString = "InfinityArenaLives";

    public void OnShow()
    {
        priceImage.sprite = GetImageByType();
        priceAmountToGive = myUser.CustomRewardAmountToGive;
        string languageKey = GetLanguageKeyByType();

        SingletoneFXManager.instance.PlaySoundFX("winPopup");
        lblGoldAmountTitle.text = Language.Get(languageKey) + " x " + priceAmountToGive;
        lblGoldAmountScaleAnim.text = lblGoldAmountTitle.text;
        lblGoldAmountleftUper.text = "x" + priceAmountToGive;

        // Only the infinite-lives key gets the minute word between the amount and the name, so its
        // amount reads as a number of minutes.
        if (languageKey.Equals("unlimited_lives"))
        { lblGoldAmountBody.text = Language.Get("custom_reward_body1") + " " + priceAmountToGive + " "+Language.Get("date_format_minute") +" "+ Language.Get(languageKey) + "!"; }
        else { lblGoldAmountBody.text = Language.Get("custom_reward_body1") + " " + priceAmountToGive + " " + Language.Get(languageKey) + "!"; }
        // Uses the Animator found on this object, while ClosePopup uses the animator field.
        GetComponent<Animator>().Play("BoosterUnlocked_in");
    }

    public void HideCustomRewardPopup()
    {
        if (myUser.CustomRewardPriceType == goldAmountString || myUser.CustomRewardPriceType == goldAmountString.ToLower())
        {
            myUser.AddUserGold(priceAmountToGive, "customGift" + priceAmountToGive.ToString(), SingletoneAnalytics.EnumEventGoldWhereSpent.GiftWoka);
            // fly coins to gold
            if (SceneManager.GetActiveScene().name == "SceneMap"){Map._instance.CreateFlyingCoins(priceAmountToGive);}
            else if(SceneManager.GetActiveScene().name == "SceneArena"){SceneArena._instance.CreateFlyingCoins(priceAmountToGive);}
        }
        else if (myUser.CustomRewardPriceType.StartsWith(boosterString) || myUser.CustomRewardPriceType.StartsWith(boosterString.ToLower()))
        {
            // Remove(0, 7) strips the seven-letter prefix, so "Booster3" yields 3 and the user
            // gets booster index 2. A missing or non-numeric suffix makes Convert.ToInt32 throw.
            int currentBooster = Convert.ToInt32(myUser.CustomRewardPriceType.Remove(0, 7));
            myUser.AddUserBooster(currentBooster - 1,priceAmountToGive, SingletoneAnalytics.EnumEventBoosterGet.GiftWoka);
        }
        else if (myUser.CustomRewardPriceType.StartsWith(superBallString) || myUser.CustomRewardPriceType.StartsWith(superBallString.ToLower()))
        {
            // The same parse with the nine-letter SuperBall prefix: "superball2" yields 2, granted
            // at index 1.
            int currentBooster = Convert.ToInt32(myUser.CustomRewardPriceType.Remove(0, 9));
            myUser.AddUserSuperBall(currentBooster - 1,priceAmountToGive,SingletoneAnalytics.EnumEventBoosterGet.GiftWoka);
        }
        else if (myUser.CustomRewardPriceType == refilPackString || myUser.CustomRewardPriceType == refilPackString.ToLower())
        {
            string sendTime = System.DateTime.Now.ToString();
            // The refill is delivered as a message in the user's list instead of being applied
            // here. The current time is appended to its second argument, and the amount is not
            // used.
            Message message = new Message("pack_life", "Refill pack" + sendTime, "", Language.Get("number_of_lives"));
            myUser.AddMessageToList(message);
        }
        else if (myUser.CustomRewardPriceType == infinityLivesString || myUser.CustomRewardPriceType == infinityLivesString.ToLower())
        {
            // The amount is multiplied by 60 before it is stored; for example, 30 becomes 1800.
            myUser.SetInfinityLivesPlay(priceAmountToGive * 60);
        }
        else if (myUser.CustomRewardPriceType == infinityArenaLivesString || myUser.CustomRewardPriceType == infinityArenaLivesString.ToLower())
        {
            myUser.SetInfinityArenaLivesPlay(priceAmountToGive * 60);
        }

        // Runs after every branch, including when no type matched, so the save, the flag reset and
        // the popup hand-off always happen.
        SaveLoadData.Instance.SaveUserDataInstance("CustomGift" + priceAmountToGive.ToString(), false);
        Map.showCustomRewardPopup = false;
        Map._instance.CheckFirstEnteringPopups();
        SingletonePopupMain.Instance.HideCustomRewardPopup();
    }

    /// <summary>
    /// Mirrors the grant branches. Boosters index spriteBoosters from 0 (Booster1 at 0), while
    /// SuperBalls start at 5 (SuperBall1 at 5, SuperBall2 at 6). An unmatched type gets the gold
    /// sprite.
    /// </summary>
    private Sprite GetImageByType()
    {
        if (myUser.CustomRewardPriceType == goldAmountString || myUser.CustomRewardPriceType == goldAmountString.ToLower())
        {
            return Quests.Instance.otherSprites[1];
        }
        else if (myUser.CustomRewardPriceType.StartsWith(boosterString) || myUser.CustomRewardPriceType.StartsWith(boosterString.ToLower()))
        {
            int currentBooster = Convert.ToInt32(myUser.CustomRewardPriceType.Remove(0, 7));
            return Quests.Instance.spriteBoosters[currentBooster - 1];
        }
        else if (myUser.CustomRewardPriceType.StartsWith(superBallString) || myUser.CustomRewardPriceType.StartsWith(superBallString.ToLower()))
        {
            int currentBooster = Convert.ToInt32(myUser.CustomRewardPriceType.Remove(0, 9));
            return Quests.Instance.spriteBoosters[4 + currentBooster];
        }
        else if (myUser.CustomRewardPriceType == refilPackString || myUser.CustomRewardPriceType == refilPackString.ToLower())
        {
            return Quests.Instance.otherSprites[6];
        }
        else if (myUser.CustomRewardPriceType == infinityLivesString || myUser.CustomRewardPriceType == infinityLivesString.ToLower())
        {
            return Quests.Instance.otherSprites[10];
        }
        else
        { // default 
            return Quests.Instance.otherSprites[1];
        }
    }

    /// <summary>
    /// Booster numbers 1 to 5 and SuperBall numbers 1 and 2 each have their own key. Any other
    /// number falls back to the first booster key or the second superball key, and an unmatched
    /// type falls back to the gold key.
    /// </summary>
    private string GetLanguageKeyByType()
    {
        if (myUser.CustomRewardPriceType == goldAmountString || myUser.CustomRewardPriceType == goldAmountString.ToLower())
        {
            return "gold_number";
        }
        else if (myUser.CustomRewardPriceType.StartsWith(boosterString) || myUser.CustomRewardPriceType.StartsWith(boosterString.ToLower()))
        {
            int currentBooster = Convert.ToInt32(myUser.CustomRewardPriceType.Remove(0, 7));
            switch (currentBooster)
            {
                case 1:
                    return "rapid_name";
                case 2:
                    return "torpedo_name";
                case 3:
                    return "twister_name";
                case 4:
                    return "smasher_name";
                case 5:
                    return "laser_name";
                default:
                    return "rapid_name";
            }
        }
        else if (myUser.CustomRewardPriceType.StartsWith(superBallString) || myUser.CustomRewardPriceType.StartsWith(superBallString.ToLower()))
        {
            int currentBooster = Convert.ToInt32(myUser.CustomRewardPriceType.Remove(0, 9));
            switch (currentBooster)
            {
                case 1:
                    return "alabaster_name";
                case 2:
                    return "sticky_name";
                default:
                    return "sticky_name";
            }
        }
        else if (myUser.CustomRewardPriceType == refilPackString || myUser.CustomRewardPriceType == refilPackString.ToLower())
        {
            return "refill";
        }
        else if (myUser.CustomRewardPriceType == infinityLivesString || myUser.CustomRewardPriceType == infinityLivesString.ToLower())
        {
            return "unlimited_lives";
        }
        else
        { // default 
            return "gold_number";
        }
    }

    /// <summary>
    /// Only starts the exit animation on the animator field; the reward is granted later in
    /// OnClosePopup.
    /// </summary>
    public override void ClosePopup()
    {
        animator.Play("Popup_template_out");
    }

    /// <summary>
    /// Forwards to HideCustomRewardPopup, which grants the reward and asks SingletonePopupMain to
    /// hide this popup.
    /// </summary>
    public override void OnClosePopup()
    {
        HideCustomRewardPopup();
    }

}
