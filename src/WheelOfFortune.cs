/*
 * Models the spin wheel: reward slots with percentages, a version, the time of the last prize and
 * whether an ad spin may be offered. GetWheelState ranks the states Locked, FreeSpin,
 * SpinAvailable, then AdAvailable or Unavailable. Several methods read myUser.wheelOfFortune
 * rather than the instance they are called on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using QuateLio;

public class WheelOfFortune
{
	public List<WheelReward> rewardList;
    public int version;
    public DateTime lastPrizeDate;
	public AdState adAvailable;

    public WheelOfFortune(int version, List<WheelReward> rewardList, DateTime lastPrize, AdState adAvailable)
	{
        this.version = version;
		this.rewardList = rewardList;
        lastPrizeDate = lastPrize;
		this.adAvailable = adAvailable;
    }

	/// <summary>
	/// Eight slots take their percentages from GameSettings. A last prize at DateTime.MinValue
	/// means the first cooldown check always passes, and ads start Unavailable.
	/// </summary>
	public static WheelOfFortune GetDefaultWheelOfFortune()
	{
		return new WheelOfFortune(
			1,
			new List<WheelReward>(
				new WheelReward[] {
					new WheelReward(
						new Dictionary<WokaRewards, int>(){
							{WokaRewards.SuperBall2, 1}
						},
						GameSettings.wofReward1Percentage
					),
					new WheelReward(
						new Dictionary<WokaRewards, int>(){
							{WokaRewards.Booster4, 1}
						},
						GameSettings.wofReward2Percentage
					),
					new WheelReward(
						new Dictionary<WokaRewards, int>(){
							{WokaRewards.SuperBall1, 1}
						},
						GameSettings.wofReward3Percentage
					),
					new WheelReward(
						new Dictionary<WokaRewards, int>(){
							{WokaRewards.Booster2, 1}
						},
						GameSettings.wofReward4Percentage
					),
					new WheelReward(
						new Dictionary<WokaRewards, int>(){
							{WokaRewards.Booster1, 1}
						},
						GameSettings.wofReward5Percentage
					),
					new WheelReward(
						new Dictionary<WokaRewards, int>(){
							{WokaRewards.Booster5, 1}
						},
						GameSettings.wofReward6Percentage
					),
					new WheelReward(
					new Dictionary<WokaRewards, int>()
					{
						{WokaRewards.InfinityLives, 15}
					},
					GameSettings.wofReward7Percentage
				),
				new WheelReward(
					new Dictionary<WokaRewards, int>()
					{
						{WokaRewards.InfinityLives, 60},
						{WokaRewards.Booster3, 1}
					},
					GameSettings.wofReward8Percentage
				)
			}
		),
		DateTime.MinValue,
		AdState.Unavailable);
	}

    public WheelReward GetReward()
    {
        // The int overload of Random.Range excludes its maximum, so the roll is a whole number
        // from 0 to 100. Percentages act as ascending cumulative limits: with limits 10, 25, 45, a
        // roll of 17 picks the second slot. A roll above every limit falls back to slot 0, and an
        // empty list throws here.
        float rnd = UnityEngine.Random.Range(0, 101);
        foreach (WheelReward wr in rewardList)
        {
            if (rnd <= wr.percentage)
            {
                return wr;
            }
        }
        return rewardList[0];
    }

    public int GetRewardIndex()
    {
        // Rolls separately from GetReward, so calling both gives unrelated results. An empty list
        // yields 0.
        float rnd = UnityEngine.Random.Range(0, 101);
       
        for(int i=0;i<rewardList.Count;i++){
            if (rnd <= rewardList[i].percentage)
            {
                return i;
            } 
        }
        return 0;
    }

    public bool CheckTimePassed()
    {
        DateTime now = DateTime.Now;
        // Zero or negative remaining time means the cooldown is over, and this also marks an ad
        // spin as available.
        TimeSpan time = Convert.ToDateTime(myUser.wheelOfFortune.lastPrizeDate).AddSeconds(GameSettings.wheelOfFortuneSecondsToNext).Subtract(now);
        if (time.TotalSeconds <= 0)
        {
            myUser.wheelOfFortune.adAvailable = AdState.Available;
            return true;
        }
        return false;
    }

    public bool IsAvailable()
    {
        // An exception from this level check is swallowed, and evaluation moves on to
        // GetWheelState.
        try
        {
            if (myUser.LevelsScores.Count < GameSettings.wheelOfFortuneUnlockLevel)
            {
                return false;    
            }
        }
        catch
        {
            //DEBUG SO IT WONT CRASH
        }

        // GetWheelState runs twice here, and each run repeats the cooldown check and the ad query.
        if (GetWheelState() == WheelState.Locked || GetWheelState() == WheelState.Unavailable)
        {
            return false;
        }
        return true;
    }

    public bool IsLocked()
    {
        if (GetWheelState() == WheelState.Locked)
        {
		    return true;
	    }
		return false;
    }

	public TimeSpan GetTimeToNextSpin(){
		DateTime now = DateTime.Now;
		DateTime lastSpinTime = Convert.ToDateTime(myUser.wheelOfFortune.lastPrizeDate);
		DateTime nextAvailableSpinDateTime = lastSpinTime.AddSeconds(GameSettings.wheelOfFortuneSecondsToNext);
		// Negative once the cooldown has passed.
		TimeSpan time = nextAvailableSpinDateTime.Subtract(now);
		return time;
	}
	
	public WheelState GetWheelState()
	{
		if(myUser.LevelsScores.Count < GameSettings.wheelOfFortuneUnlockLevel){
			return WheelState.Locked;
		}
		if(WheelOfFortunePopup.freeSpin){
			return WheelState.FreeSpin;
		}
		if(myUser.wheelOfFortune.CheckTimePassed()){
			return WheelState.SpinAvailable;
		}
		// Ad spins are offered only when Util.IsFacebook() is false and adAvailable has left
		// Unavailable. In this file, that happens only through CheckTimePassed.
		if (!Util.IsFacebook() && myUser.wheelOfFortune.adAvailable != AdState.Unavailable)
        {
            if (UnityAds.Instance.IsWOFAdReady(AdService.ADMOB, AdPlacement.wheelOfFortune))
            {
                return WheelState.AdAvailable;
            }
            else
            {
				return WheelState.Unavailable;
			}
		}
		else{
			return WheelState.Unavailable;
		}
	}
}
