/*
 * Debug panel whose public methods serve as button handlers for test notifications, fake progress,
 * a forced level win and test fetches from the web service. Awake keeps the object active only
 * when CylevexDebug.isCylevexDebugActive is already true, and that flag starts false.
 */
using UnityEngine;

public class UtilityNotificationTest : MonoBehaviour {


	void Awake()
	{
		if (CylevexDebug.isCylevexDebugActive) {
			gameObject.SetActive(true);		}
		else {
			gameObject.SetActive(false);		}
	}

	public void CreateFakeLocaLnotification()
	{
		LocalNotification.LocalNotificationManager.SetNotification( "test notification Cylevex", 10, "Meldavan", 8 );
		this.gameObject.SetActive(false);
	}

    public void GiveFake72Lvls()
    {
        SaveLoadData.LoadUserDataDebug();
    }

    public void passLevel()
    {
        Main.instance.scoreInCurrentLevel = 150000;
        // The score is set before the success coroutine starts. The coroutine runs on this object,
        // so deactivating the panel stops it.
        StartCoroutine(Main.instance.TriggerSuccssesLevel());
    }

    public void GetTChests()
    {
        SingletoneDBWebService.Instance.WGetTreasureChestsTEST();
    }

    public void GetArena()
    {
        SingletoneDBWebService.Instance.GetArenaCoroutineTest();
    }

	public void GetArenaChallenge()
    {
        SingletoneDBWebService.Instance.GetArenaChallengeCoroutineTest();
    }

	public void GetArenaHalloween()
	{
		SingletoneDBWebService.Instance.GetHalloweenArenaCoroutineTest();
	}

	public void GetSuperSale()
	{
		SingletoneDBWebService.Instance.WGetSuperSaleTEST();
	}

	public void GetSpecialOffer()
	{
		SingletoneDBWebService.Instance.WGetSpecialOfferTEST();
	}

    public void GetRewinfrevard()
    {
        SingletoneDBWebService.Instance.WGetRewindRewardTEST();
    }

    public void PlayViolaAd()
    {
        SingletonePopupMain.Instance.ShowVideoAdsPopup("Test");
    }
}
