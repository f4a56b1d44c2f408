/*
 * Lets the player spend gold on a booster or a superball during a level. OnShow pauses the game,
 * stores the chosen index and fills the name, sprite, price and title texts. BuyBooster either
 * sends the player to the buy-gold popup when gold is short, or grants three of the item, charges
 * the price, saves and plays the out-animation. OnClosePopup lifts the pause and hides the popup
 * through SingletonePopupMain.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyBoosterPopup : Popup
{
	public Animator animator;
	public Text boosterName;
	public Text boosterCost;
	public Text popupTitleTxt;
	public Text popupDescriptionTxt;
	public Image boosterImage;
	public Sprite[] boostersImages;

	/// <summary>
	/// Index into GameSettings.boostersNames and boostersPrices and into boostersImages. OnShow
	/// sets it and BuyBooster reads it, so OnShow has to run first.
	/// </summary>
	private int selectedBooster;

	public void OnShow(int boosterNum)
	{		
		Main.isGamePaused = true;
		// The pause is lifted only in OnClosePopup.
		Time.timeScale = 0;

		selectedBooster = boosterNum;

		boosterName.text = Language.Get (GameSettings.boostersNames [selectedBooster]);
		boosterImage.sprite = boostersImages [selectedBooster];
		boosterCost.text = GameSettings.boostersPrices [selectedBooster].ToString ();

		// Indices below 5 get the booster texts, 5 and above get the superball texts.
		if(selectedBooster < 5)
		{
			popupTitleTxt.text = Language.Get ("buy_booster");
			popupDescriptionTxt.text = Language.Get ("buy_booster_d");
		}
		else
		{
			popupTitleTxt.text = Language.Get ("buy_superball");
			popupDescriptionTxt.text = Language.Get ("buy_superball_d");
		}


		animator.Play ("Popup_template_in");

	}

	public void HideBuyBoosterPopup()
	{
		animator.Play ("Popup_template_out");
	}

	public void BuyBooster()
	{
		string boosterPurchased = string.Empty;

		// A strict comparison, so gold equal to the price is enough to buy.
		if (myUser.Gold < GameSettings.boostersPrices [selectedBooster])
		{
			SingletoneAnalytics.Instance.EvFbShowPopup (SingletoneAnalytics.EnumFBEvents.shwPop_buyBooster, "clk_buyBoosterNoGold", null, selectedBooster);
			SingletonePopupMain.Instance.ShowBuyGoldPopup ();
			SingletoneAnalytics.Instance.EvFbShowPopup (SingletoneAnalytics.EnumFBEvents.shwPop_buyGold,null,"Pop_buyBooster");
		} else
		{
			// Indices 5 and 6 are superballs, shifted down by 5 to superball slots 0 and 1. For
			// example, 6 gives "BuySuperBall2" and AddUserSuperBall(1, ...), while 2 gives
			// "BuyBooster3".
			if(selectedBooster != 5 && selectedBooster != 6)
			{
				boosterPurchased = "BuyBooster" + (selectedBooster + 1);
				myUser.AddUserBooster (selectedBooster, 3, SingletoneAnalytics.EnumEventBoosterGet.Buy);
				HUD.instance.SetBoostersInLevelHUD ();
				HUD.instance.TriggerBooster (selectedBooster);
			}else
			{
				boosterPurchased = "BuySuperBall" + ((selectedBooster - 5) + 1);
				myUser.AddUserSuperBall (selectedBooster - 5 , 3, SingletoneAnalytics.EnumEventBoosterGet.Buy);
				UnityEngine.Object.FindObjectOfType<LevelPlayPopup>().SetSuperBallsButtons ();
			}
				
			SingletoneAnalytics.Instance.EvFbShowPopup (SingletoneAnalytics.EnumFBEvents.shwPop_buyBooster, "clk_buyBoosterHaveGold", null, selectedBooster);
			// Gold is removed after the item is added and before SaveUserDataInstance, so the save
			// runs after both changes.
			myUser.RemoveUserGold (GameSettings.boostersPrices [selectedBooster], "spendGold", SingletoneAnalytics.EnumEventGoldWhereSpent.Booster);
			animator.Play ("Popup_template_out");
			SaveLoadData.Instance.SaveUserDataInstance(boosterPurchased, false);
			CylevexDebug.Log("skini zlata i dodaj booster " + GameSettings.boostersNames[selectedBooster]);
		}
	}

	public override void ClosePopup()
	{
		HideBuyBoosterPopup ();
	}

	public override void OnClosePopup()
	{
		// Undoes the pause set in OnShow.
		Main.isGamePaused = false;
		Time.timeScale = 1;
		SingletonePopupMain.Instance.HideBuyBoosterPopup ();
	}
}
