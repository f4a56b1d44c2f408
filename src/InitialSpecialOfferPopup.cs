/*
 * Offers a one-time purchase package when the player needs help with a level, building one product
 * tile per item from the user's package description. OnShow must run first: it bumps the offer
 * counter, records whether the player came from a retry, sets the texts and creates the tiles.
 * Buying goes through the store and closes the popup afterward. Closing hides the popup and then
 * either sends the player to the map or reopens the level popup, depending on remaining lives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InitialSpecialOfferPopup : Popup
{
	public Text buyButtonText;

	public Text description;

	public Text specialOffer;

	public GameObject prefabProduct;

	public GameObject rootProducts;

	public GameObject[] plusSign;

	/// <summary>
	/// Recorded in OnShow and read after closing to pick the follow-up screen.
	/// </summary>
	private bool isClickedRetryLevel;

	private Action closePopup;

	public void OnShow(bool isRetry)
	{
		GetComponent<Animator>().Play("Popup_template_in");
		myUser.IncreaseInitialOfferCounter();
		isClickedRetryLevel = isRetry;
		buyButtonText.text = GameSettings.priceSpecialOffer2string;
		description.text = Language.Get("need_help");
		specialOffer.text = Language.Get("try_offer");
		CreatePackage();
	}

	private void CreatePackage()
	{
		// Keys are either a numbered prefix such as "Booster3" or "SuperBall2", or a plain item
		// name.
		Dictionary<string, int> initialOfferPackageItems = myUser.GetInitialOfferPackageItems();
		foreach (KeyValuePair<string, int> item in initialOfferPackageItems)
		{
			if (item.Key.StartsWith("Booster"))
			{
				// "Booster" is 7 characters long, so "Booster3" yields 3 and type 2. A non-numeric
				// suffix throws.
				CreateProduct("booster", Convert.ToInt32(item.Key.Remove(0, 7)) - 1, item.Value);
				continue;
			}
			if (item.Key.StartsWith("SuperBall"))
			{
				// "SuperBall2" strips 9 characters to give type 1, and CreateProduct then offsets
				// it to sprite 6.
				CreateProduct("superball", Convert.ToInt32(item.Key.Remove(0, 9)) - 1, item.Value);
				continue;
			}
			CreateProduct(item.Key.ToLower(), 0, item.Value);
		}
		// Plus signs are shown only for package sizes 2 (the middle sign) or 0 and 3 (the outer
		// two); any other size shows none.
		switch (initialOfferPackageItems.Count)
		{
		case 2:
			plusSign[1].transform.gameObject.SetActive(value: true);
			break;
		case 0:
		case 3:
			CylevexDebug.Log("case 3");
			plusSign[0].transform.gameObject.SetActive(value: true);
			plusSign[2].transform.gameObject.SetActive(value: true);
			break;
		}
	}

	private void CreateProduct(string name, int type, int count)
	{
		GameObject obj = UnityEngine.Object.Instantiate(prefabProduct);
		obj.transform.SetParent(rootProducts.transform);
		obj.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		obj.transform.localPosition = new Vector3(0f, 0f, 0f);
		obj.transform.GetChild(1).GetComponent<Image>().enabled = true;
		// A name matching no case still produces a tile, with its image enabled but sprite and
		// text left as in the prefab.
		switch (name)
		{
		case "booster":
			obj.transform.GetChild(1).GetComponent<Image>().sprite = Quests.Instance.spriteBoosters[type];
			obj.transform.GetChild(2).GetComponent<Text>().text = "x" + count;
			break;
		case "superball":
			obj.transform.GetChild(1).GetComponent<Image>().sprite = Quests.Instance.spriteBoosters[5 + type];
			obj.transform.GetChild(2).GetComponent<Text>().text = "x" + count;
			break;
		case "gold":
			obj.transform.GetChild(1).GetComponent<Image>().sprite = Quests.Instance.otherSprites[1];
			obj.transform.GetChild(2).GetComponent<Text>().text = "x" + count;
			break;
		case "refill":
			obj.transform.GetChild(1).GetComponent<Image>().sprite = Quests.Instance.otherSprites[11];
			obj.transform.GetChild(2).GetComponent<Text>().text = "x" + count;
			break;
		case "infinity":
			obj.transform.GetChild(1).GetComponent<Image>().sprite = Quests.Instance.otherSprites[10];
			// Infinity items show their count as minutes instead of a multiplier.
			obj.transform.GetChild(2).GetComponent<Text>().text = count + Language.Get("date_format_minute");
			break;
		}
	}

	private void ActionAfterClose()
	{
		GetComponent<Animator>().Play("Popup_template_out");
	}

	public void btnBuyInitaialSpecalOffer()
	{
		if (Loading.CheckInternetConnectivity())
		{
			string purchaseItemName = "specialoffer_2";
			// The store calls ActionAfterClose back, which plays the same out animation as
			// ClosePopup.
			SingletoneStore.storeInstance.BuyProduct(purchaseItemName, "Pop_specialOffer2", ActionAfterClose);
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

	public override void OnClosePopup()
	{
		// Any stored callback runs before the popup is hidden.
		if (closePopup != null)
		{
			closePopup();
		}
		SingletonePopupMain.Instance.HideInitialSpecialOfferPopup();
		// Whether or not the offer came from a retry, zero lives sends the player to the map
		// scene; otherwise the level popup reopens for the current level.
		if (isClickedRetryLevel)
		{
			if (myUser.GetUserLives() == 0)
			{
				LoadingScene.LoadScene("SceneMap");
			}
			else
			{
				SingletonePopupMain.Instance.ShowLevelPlayPopup(MetaData.currentLevel, "Pop_lvlFailed");
			}
		}
		else if (myUser.GetUserLives() == 0)
		{
			LoadingScene.LoadScene("SceneMap");
		}
		else
		{
			SingletonePopupMain.Instance.ShowLevelPlayPopup(MetaData.currentLevel, "Pop_lvlFailed");
		}
	}
}
