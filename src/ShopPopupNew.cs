/*
 * Runs the newer shop popup, which shows its packs in a scroll view. ShowShopPopupNew picks the
 * next ad service, plays the entry animation, fills gold prices and the loyalty lock, applies a
 * fixed layout to the gold group, and shows the video button only when a shop-coin ad is ready.
 * Update mirrors gold and purple star counts each frame. Gold purchases follow a look-up, check,
 * deduct and grant flow that adds map-scene message updates and timed unlimited lives, while money
 * purchases go to the store with ClosePopup as callback. ClosePopup plays the exit animation, and
 * OnClosePopup asks the popup manager to hide this shop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopPopupNew : Popup
{
	public ScrollRect ScrollView;
	public Animator animator;
	public GameObject EssentialsPack;
	public GameObject StarterPack;
	public GameObject SurprisePack;
	public GameObject GrandPack;
	public GameObject SpecialLoyality;
	public GameObject GrandLoyality;
	public GameObject VideoAD;
	public GameObject[] Golds;
	public GameObject GoldShowMore;
	public GameObject loyalityLock;
	public GameObject ScrollRootOneRow;
	public GameObject ShowMoreBtnRoot;
	public ScrollRect MyScrollRect;
	public Text GoldText;
	public Text StarsText;

	public Text[] goldValues;
	public Text[] pricePackages;
	public GameObject toolTipGoldRoot;
	public GameObject[] hidePackage;
	public GameObject[] showPackage;
	public LayoutElement goldGroupWidth;
	public GridLayoutGroup goldGroup2Col;
	public GameObject videoAdButton;
	/// <summary>
	/// Set once per opening in ShowShopPopupNew; btnWatchVideoForCoin routes the ad to ADMOB or
	/// VUNGLE by this value, and any other value shows nothing.
	/// </summary>
	private AdService adType;

	void Update()
	{
		GoldText.text = myUser.Gold.ToString();
		StarsText.text = myUser.PurpleStars.ToString();
	}


	public void ShowShopPopupNew()
	{
		// Must run before the video button is usable, since btnWatchVideoForCoin reads adType.
		adType = UnityAds.Instance.GetNextService();
		animator.Play("Shop_in");
		GoldText.text = myUser.Gold.ToString();
		StarsText.text = myUser.PurpleStars.ToString();
		FillPackages();
		SetIOSDifference();
		SetVideoButton();
		SingletoneAnalytics.Instance.LogUAEventVisitShop();
	}

	/// <summary>
	/// Readiness is always checked against ADMOB, whatever service adType holds.
	/// </summary>
	private void SetVideoButton()
	{
		if (UnityAds.Instance.IsCoinShopAdReady(AdService.ADMOB, AdPlacement.shopCoin))
		{
			videoAdButton.SetActive(true);
		}
		else
		{
			videoAdButton.SetActive(false);
		}
	}

	/// <summary>
	/// Readiness is checked again at click time, because the button was only set up when the popup
	/// opened.
	/// </summary>
	public void btnWatchVideoForCoin()
	{
		if (UnityAds.Instance.IsCoinShopAdReady(AdService.ADMOB, AdPlacement.shopCoin))
		{
			if (adType == AdService.ADMOB)
			{
				UnityAds.Instance.ShowAd(CallbackVideo, AdPlacement.shopCoin, null);
			}
			else if (adType == AdService.VUNGLE)
			{
				UnityAds.Instance.ShowVungle(CallbackVideo, null);
			}
		}
	}

	/// <summary>
	/// Reward path: closes the shop, hides the button, records the ad time, grants 1 gold and
	/// saves. The flying-coin effect plays only in SceneMap or SceneArena; other scenes get the
	/// gold without it.
	/// </summary>
	private void CallbackVideo()
	{
		ClosePopup();
		videoAdButton.SetActive(false);
		UnityAds.Instance.SetCoinShopAdTime();
		myUser.AddUserGold(1, "shopVideo", SingletoneAnalytics.EnumEventGoldWhereSpent.ShopPackage);
		SaveLoadData.Instance.SaveUserDataInstance("VideoShop");
		string sceneName = SceneManager.GetActiveScene().name;
		if (sceneName == "SceneMap")
		{
			Map._instance.CreateFlyingCoins(1);
		}
		else if (sceneName == "SceneArena")
		{
			SceneArena._instance.CreateFlyingCoins(1);
		}
	}

	/// <summary>
	/// Runs on every opening regardless of platform: each hidePackage object is activated, each
	/// showPackage object is deactivated, and the gold group gets a 460 minimum width and a
	/// two-column grid.
	/// </summary>
	private void SetIOSDifference()
	{
		foreach (GameObject package in hidePackage)
		{
			package.SetActive(true);
		}
		foreach (GameObject package in showPackage)
		{
			package.SetActive(false);
		}
		goldGroupWidth.minWidth = 460f;
		goldGroup2Col.constraintCount = 2;
	}

	/// <summary>
	/// Pairs the n-th price entry with the n-th pricePackages and goldValues labels, so both arrays
	/// need at least as many entries; key 500 shows as "x500".
	/// </summary>
	public void FillPackages()
	{
		int index = 0;
		foreach (KeyValuePair<int, string> package in GameSettings.pricePackagesString)
		{

			pricePackages[index].text = package.Value + "";
			goldValues[index].text = "x" + package.Key;

			index++;
		}
		if (AreAnyLoyaltyDone())
		{
			loyalityLock.SetActive(false);
		}
		else
		{
			loyalityLock.SetActive(true);

			loyalityLock.transform.GetChild(0).GetComponent<Text>().text = Language.Get("loyalty_program_conditions");
			loyalityLock.transform.GetChild(1).GetComponent<Text>().text = Language.Get("days_played");
			loyalityLock.transform.GetChild(2).GetComponent<Text>().text = myUser.DaysPlayedRowCounter + "/" + 15;

			loyalityLock.transform.GetChild(3).GetComponent<Text>().text = Language.Get("lvls_unlocked");
			loyalityLock.transform.GetChild(4).GetComponent<Text>().text = myUser.LevelsScores.Count + "/" + 50;

			loyalityLock.transform.GetChild(5).GetComponent<Text>().text = Language.Get("coins_purchased");
			loyalityLock.transform.GetChild(6).GetComponent<Text>().text = myUser.GoldPurchased + "/" + 110d;
		}
	}
	/// <summary>
	/// Enables scrolling, reveals the extra packs, swaps Golds[3] for Golds[4] (so Golds needs at
	/// least five entries), hides the show-more button and scrolls back to the left edge.
	/// </summary>
	public void ShowMoreBtnClicked()
	{
		ScrollView.enabled = true;
		EssentialsPack.SetActive(true);
		SurprisePack.SetActive(true);
		GrandPack.SetActive(true);
		SpecialLoyality.SetActive(true);
		GrandLoyality.SetActive(true);
		Golds[3].SetActive(false);
		Golds[4].SetActive(true);
		GoldShowMore.SetActive(true);
		ShowMoreBtnRoot.SetActive(false);
		MyScrollRect.horizontalNormalizedPosition = 0f;
	}

	public void BtnBuyPackageWithGold(string packageID)
	{
		string pack_title = string.Empty;
		foreach (ShopItem item in GameSettings.shopAllItems)
		{
			if (item.packageID == packageID)
			{
				if (myUser.Gold < item.packageAmountGold)
				{

					// On a gold shortfall the view scrolls to the left edge before the tooltip is
					// created under toolTipGoldRoot.
					MyScrollRect.horizontalNormalizedPosition = 0f;
					CreateTooltipGold();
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

					for (int i = 0; i < item.amountOfRefillPacks; i++)
					{
						Message message = new Message("pack_life", Language.Get("refill_pack") + System.DateTime.Now.AddSeconds(i + 1).ToString(), string.Empty, Language.Get("number_of_lives"));

						myUser.AddMessageToList(message);
					}
					// The message indicator exists only in the map scene; elsewhere the messages
					// are added without updating it.
					if (SceneManager.GetActiveScene().name == "SceneMap")
					{
						Map._instance.messageIndicator.SetActive(true);
						Map._instance.messageCounterTxt.text = item.amountOfRefillPacks.ToString();
					}
				}
				// Minutes are converted to seconds, so a 30-minute pack passes 1800.
				if (item.unlimitedLivesMinutes != 0)
				{
					CylevexDebug.Log(item.unlimitedLivesMinutes + "minutes unlimited lives added");
					myUser.SetInfinityLivesPlay(item.unlimitedLivesMinutes * 60);
				}
				break;
			}
		}
		// As in ShopPopup, this also runs when no item matched, with pack_title left empty and
		// nothing deducted.
		SaveLoadData.Instance.SaveUserDataInstance("BuyShopPackage" + packageID);
		SingletonePopupMain.Instance.ShowPurchaseCompletePopup(packageID, pack_title, null);
		BuyPackageWithGoldAnalytics(packageID);
	}

	private void CreateTooltipPurpleStar()
	{
		SingletonePopupMain.Instance.CreateTooltipPurpleStar(transform);
	}
	private void CreateTooltipGold()
	{
		SingletonePopupMain.Instance.CreateTooltipGold(toolTipGoldRoot.transform);
	}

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

	public void BtnBuyPackageWithMoney(string packageID)
	{
		if (Loading.CheckInternetConnectivity())
		{
			// ClosePopup is handed to the store as a callback, so the store code decides when the
			// shop closes after a purchase.
			SingletoneStore.storeInstance.BuyProduct(packageID, "Pop_shop", ClosePopup);
		}
		else
		{
			SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
		}
	}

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


	private bool AreAllLoyaltyDone()
	{
		if (IsLoyaltyLevelDone() && IsLoyaltyEntranceDone() && IsLoyaltyMoneyDone())
		{
			return true;
		}
		return false;
	}

	private bool AreAnyLoyaltyDone()
	{
		if (IsLoyaltyLevelDone() || IsLoyaltyEntranceDone() || IsLoyaltyMoneyDone())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only starts the "Shop_out" animation; the popup is hidden through OnClosePopup via the popup
	/// manager.
	/// </summary>
	public override void ClosePopup()
	{
		animator.Play("Shop_out");
	}

	public override void OnClosePopup()
	{
		SingletonePopupMain.Instance.HideShopPopupNew();
	}
}
