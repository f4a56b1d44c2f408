/*
 * Copies Unity Remote Settings values into GameSettings static fields, and keeps each current
 * value as the default when a key is absent. Init applies the values once at once and again on
 * every RemoteSettings.Updated event. It also parses the piggybank amount lists and the
 * wheel-of-fortune percentages. It compares the remote in-house video version with the locally
 * recorded one, and when they differ it starts a download through UnityAds; a successful download
 * records the new version through SetLocalVideoAdVersion.
 */
using System;
using UnityEngine;

public static class UnityRemoteSettings
{
	public static void Init()
	{
		// If the first apply throws, the exception is logged and the Updated subscription is
		// skipped, so later updates are not applied.
		try
		{
			UnityRemoteSettings.HandleRemoteUpdate();
			RemoteSettings.Updated += UnityRemoteSettings.HandleRemoteUpdate;
		}
		catch
		{
			CylevexDebug.Log("UnityRemoteSettings EXCEPTION: ");
		}
	}

	/// <summary>
	/// Splits the remote string and parses each part; for example "0,1,3,6" gives {0,1,3,6}. A
	/// non-integer part throws, and the caller's catch then leaves the earlier arrays in place.
	/// </summary>
	private static int[] GetIntArray(string s1, string s2, char split = ',')
	{
		string[] parts = RemoteSettings.GetString(s1, s2).Split(new char[]
		{
			split
		});
		int[] values = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			values[i] = int.Parse(parts[i]);
		}
		return values;
	}

	private static void HandleRemoteUpdate()
	{
		GameSettings.marbleweenEnabled = RemoteSettings.GetBool("marbleween_enabled", GameSettings.marbleweenEnabled);
		GameSettings.piggyUnavailableTimer = RemoteSettings.GetInt("piggybank_unavailable", GameSettings.piggyUnavailableTimer);
		GameSettings.piggyAvailableTimer = RemoteSettings.GetInt("piggybank_available", GameSettings.piggyAvailableTimer);
		GameSettings.piggyEnabled = RemoteSettings.GetBool("piggybank_enabled", GameSettings.piggyEnabled);
		GameSettings.piggyFullLimit = RemoteSettings.GetInt("piggybank_fulllimit", GameSettings.piggyFullLimit);
		GameSettings.shopCoinAdsTime = RemoteSettings.GetInt("videoShop_time", GameSettings.shopCoinAdsTime);
		GameSettings.shopCoinAdsEnabled = RemoteSettings.GetBool("videoShop_enabled", GameSettings.shopCoinAdsEnabled);
		GameSettings.superSaleUnlockLevel = RemoteSettings.GetInt("supersale_unlocklvl", GameSettings.superSaleUnlockLevel);
		try
		{
			GameSettings.piggybankAmountsNormal = UnityRemoteSettings.GetIntArray("piggybank_amounts_regular", "0,1,3,6", ',');
			GameSettings.piggybankAmountsHard = UnityRemoteSettings.GetIntArray("piggybank_amounts_hard", "0,2,5,10", ',');
		}
		catch
		{
		}
		// Unlike the other keys, this one falls back to a separate default field, so a missing key
		// resets the value to that default instead of keeping it.
		GameSettings.wheelOfFortuneSecondsToNext = RemoteSettings.GetInt("wof_nextTurnSeconds", GameSettings.wheelOfFortuneSecondsToNextDefault);
		string wofPercentages = RemoteSettings.GetString("wof_rewardsPercentage", GameSettings.wofRewardsPercentages);
		UnityRemoteSettings.SetWofPercentages(wofPercentages);
		GameSettings.adViolaEnabled = RemoteSettings.GetBool("adViola_enabledV2", GameSettings.adViolaEnabled);
		// The same key holds the downloaded version in PlayerPrefs and the wanted version
		// remotely. Both fall back to GameSettings.adViolaVersion, so when neither is set no
		// download starts.
		int localVersion = PlayerPrefs.GetInt("adViolaRaw_versionV2", GameSettings.adViolaVersion);
		int remoteVersion = RemoteSettings.GetInt("adViolaRaw_versionV2", GameSettings.adViolaVersion);
		UnityRemoteSettings.SetViolaAdVersion(localVersion, remoteVersion);
		CylevexDebug.Log("UnityRemote adViolaEnabled: " + GameSettings.adViolaEnabled);
		CylevexDebug.Log("UnityRemote adViolaVersion: " + remoteVersion);
		CylevexDebug.Log("UnityRemote wheelOfFortuneSecondsToNext: " + GameSettings.wheelOfFortuneSecondsToNext);
		CylevexDebug.Log("UnityRemote wofRewardsPercentages: " + wofPercentages);
	}

	/// <summary>
	/// Needs exactly eight ';'-separated invariant-culture numbers; any other count returns early,
	/// and all parsing finishes before any reward changes. Each reward is then rebuilt with its
	/// existing rewards and the new percentage, and differences are logged first.
	/// </summary>
	private static void SetWofPercentages(string percentages)
	{
		try
		{
			string[] parts = percentages.Split(new char[]
			{
				';'
			});
			float[] values = new float[8];
			if (parts.Length != 8)
			{
				return;
			}
			for (int i = 0; i < parts.Length; i++)
			{
				values[i] = (float)Convert.ToDouble(parts[i], System.Globalization.CultureInfo.InvariantCulture);
			}
			for (int j = 0; j < myUser.wheelOfFortune.rewardList.Count; j++)
			{
				if (myUser.wheelOfFortune.rewardList[j].percentage != values[j])
				{
					CylevexDebug.Log(string.Concat(new object[]
					{
						"wof razlika: ",
						j,
						"_",
						myUser.wheelOfFortune.rewardList[j].percentage,
						"_",
						values[j]
					}));
				}
				myUser.wheelOfFortune.rewardList[j] = new QuateLio.WheelReward(myUser.wheelOfFortune.rewardList[j].rewards, values[j]);
			}
		}
		catch
		{
		}
	}

	private static void SetViolaAdVersion(int localVersion, int remoteVersion)
	{
		// A version mismatch in either direction starts a download of the remote version.
		if (localVersion != remoteVersion)
		{
			UnityAds.Instance.HosueAdSetVideoClip(remoteVersion);
		}
	}

	public static void SetLocalVideoAdVersion(int remoteVersion)
	{
		PlayerPrefs.SetInt("adViolaRaw_versionV2", remoteVersion);
	}
}
