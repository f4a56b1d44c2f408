/*
 * Shows the gold packages for sale and starts a store purchase. OnShow fills the price and gold
 * labels from GameSettings.pricePackagesString in the dictionary's enumeration order, sets the
 * platform-specific objects and plays the in-animation. A purchase goes to SingletoneStore only
 * when the connectivity check passes, otherwise an info popup is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyGoldPopup : Popup {

	public Animator animator;
	public Text[] goldValues;
	public Text[] pricePackages;
	public GameObject[] goIosHide;
	public GameObject[] goIosShow;
	public Transform cancelButton;
	

	public void OnShow()
	{
		int i = 0;
		// i walks both label arrays in step, so each needs as many entries as the dictionary; the
		// key is shown as the gold amount and the value as the price.
		foreach(KeyValuePair<int, string> package in GameSettings.pricePackagesString)
		{
			pricePackages [i].text = package.Value.ToString ();
			goldValues [i].text = package.Key.ToString ();
			i++;
		}
			
		SetIOSDifference ();
		animator.Play ("Popup_template_in");
	}

	/// <summary>
	/// There is no platform check here: goIosHide objects are always activated and goIosShow
	/// objects always deactivated.
	/// </summary>
	void SetIOSDifference()
	{
		for(int i = 0; i < goIosHide.Length; i++)
		{
			goIosHide[i].SetActive(true);
		}
		for (int i = 0; i < goIosShow.Length; i++)
		{
			goIosShow[i].SetActive(false);
		}
	}

	public void HideBuyGoldsPopup()
	{
		SingletonePopupMain.Instance.HideBuyGoldPopup ();
	}

	public void BuyPackageOfGold(string packageID)
	{		
		if (Loading.CheckInternetConnectivity ())
		{
			// ClosePopup is handed to the store as its callback, with "Pop_buyGold" as the source
			// label.
			SingletoneStore.storeInstance.BuyProduct (packageID,"Pop_buyGold",ClosePopup);
		} else
		{
			SingletonePopupMain.Instance.ShowInfoPopup (Language.Get ("internet_issue"), Language.Get ("no_internet_connection"), 50);
		}
	}

	public override void ClosePopup()
	{
		animator.Play ("Popup_template_out");
	}

	public override void OnClosePopup()
	{
		HideBuyGoldsPopup ();
	}
}
