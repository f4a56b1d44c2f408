/*
 * Runs the timed treasure-chest event kept in myUser.TreasureChests through static helpers.
 * CheckActivation decides whether a newer event may start. ActivateTreasures makes chest levels
 * absolute, starts the timer, saves, and places the chests via SetTreasureChests. While the event
 * is active, CheckTreasuresOppened offers a reward when the next level holds a chest,
 * CheckSkippedChests closes chests already passed, and CheckTreasuresEnd closes the event after
 * endDate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class Treasures : MonoBehaviour {
	
	public static int numberOfChests = 3;
	/// <summary>
	/// Sized once from numberOfChests during static initialization; changing numberOfChests later
	/// does not resize it.
	/// </summary>
	public static Vector3[] chestCoordinates = new Vector3[numberOfChests];
	
	public Treasures()
	{
	}
	
	/// <summary>
	/// True only when the given version is newer than the stored one, at least chestsUnlockLevel
	/// levels are finished, no event is active, and CheckAvailableLevels passes.
	/// </summary>
	public static bool CheckActivation(int dbVersion, int firstLevel, int lastLevel)
    {
        if (dbVersion > myUser.TreasureChests.version && myUser.LevelsScores.Count >= GameSettings.chestsUnlockLevel && myUser.TreasureChests.state != TreasureChests.State.ACTIVE && CheckAvailableLevels(firstLevel, lastLevel))
        {
            return true;
        }
		return false;
    }

    public static bool CheckAvailableLevels(int firstLevel, int lastLevel)
    {
        int levelsInMapPart = GameSettings.mapLevelParts[Math.Min(GetMapPart(myUser.LevelsScores.Count + firstLevel + 1) - 1, GameSettings.mapLevelParts.Count - 1)];
        // The farthest chest level must exist and the first chest must share the next level's map
        // part. With 10 levels done and lastLevel 4, level 15 must exist.
        if (myUser.LevelsScores.Count + lastLevel + 1 <= MetaData.GetNumberOfAllLevels() && GetMapPart(myUser.LevelsScores.Count + 1) == GetMapPart(myUser.LevelsScores.Count + firstLevel + 1))
        {
            return true;
        }
		return false;
    }
    /// <summary>
    /// Returns one more than the highest index whose threshold is below playedLevel, or 1 when none
    /// is. With thresholds [20, 40, 60], level 45 gives 3 and level 20 gives 1. Levels at or past
    /// the total count return mapLevelParts.Count - 1.
    /// </summary>
    public static int GetMapPart(int playedLevel)
	{
		int mapPart = 1;
        if (playedLevel >= MetaData.GetNumberOfAllLevels())
        {
			return GameSettings.mapLevelParts.Count-1;
		}
		for(int i = GameSettings.mapLevelParts.Count-1; i >=0; i--){
			if(playedLevel > GameSettings.mapLevelParts[i]){
				mapPart = i+2;
				break;
			}
		}
		return mapPart;
	}
	
    public static void SetTreasureChests(bool animation=false)
    {
        int currentMap = Map._instance.GetCurrentMapPart();
        for (int i = 0; i < numberOfChests; i++)
        {
            int l = myUser.TreasureChests.chests[i].level;
            int m = GetMapPart(l);
            if (m == (currentMap))
            {
                chestCoordinates[i] = CalculateChestCoordinates(l);
            }
            else
            {
                chestCoordinates[i] = new Vector3(0, 1000, 0);
            }
        }
        if (animation)
        {
            GameObject splash = GameObject.Instantiate(Map._instance.chestSplash, Map._instance.canvasHUD.transform);
            SingletoneAnalytics.Instance.EvFbTreasureChestsStarted();
            splash.transform.localScale = new Vector3(1,1,1);
            splash.transform.localPosition = new Vector3(0, 0, 0);
            Map._instance.CreateChests();
            for (int i=0; i < numberOfChests; i++)
            {
                Map._instance.chests[i].SetActive(false);
            }
        }
        else
        {
            Map._instance.CreateChests();
        }
    }

    /// <summary>
    /// Levels are 1-based, so level 5 reads buttonsMap[4]. The chest sits 4 left of and 40 below
    /// the button in local space, so a button at (100, 200, 0) gives (96, 160, 0).
    /// </summary>
    private static Vector3 CalculateChestCoordinates(int level)
    {
        GameObject levelButton = Map._instance.buttonsMap[(level-1)].gameObject;
        float x = levelButton.transform.localPosition.x - 4;
        float y = levelButton.transform.localPosition.y - 40;
        float z = levelButton.transform.localPosition.z;
        return new Vector3(x, y, z);
    }

    private static Vector3 CalculateChestCoordinatesAnimation(int level)
    {
        GameObject levelButton = Map._instance.buttonsMap[(level-1)].gameObject;
        float x = levelButton.transform.position.x;
        float y = levelButton.transform.position.y;
        float z = levelButton.transform.position.z;
        return new Vector3(x, y, z);
    }

    public static void ActivateTreasures()
    {
        myUser.TreasureChests.state = TreasureChests.State.ACTIVE;
        myUser.TreasureChests.endDate = DateTime.Now.AddMinutes(myUser.TreasureChests.durationInMinutes);
        foreach (Chest c in myUser.TreasureChests.chests){
            // Stored levels are offsets from the next unplayed level. With 10 levels done, offset
            // 0 becomes 11 and offset 2 becomes 13. This must run before SetTreasureChests, which
            // reads the absolute levels.
            c.level = c.level + (myUser.LevelsScores.Count) + 1;
        }
        SaveLoadData.Instance.SaveUserDataInstance("Treasure Chest Activated!");
        SetTreasureChests(true);
        Map._instance.SidebarEnableTreasureChests();
    }

    public static bool CheckTreasuresEnd()
    {
        if (DateTime.Now >= myUser.TreasureChests.endDate && myUser.TreasureChests.state != TreasureChests.State.INACTIVE)
        {
            // Only an active event shows the summary popup, saves and ends on the map. Any other
            // non-inactive state is just set inactive, and both cases return true.
            if (myUser.TreasureChests.state == TreasureChests.State.ACTIVE)
            {
                myUser.TreasureChests.state = TreasureChests.State.INACTIVE;
                SingletonePopupMain.Instance.ShowTreasureChestsPopup(GetNumberOfOppenedTreasureChests(), true);
                SaveLoadData.Instance.SaveUserDataInstance("Treasure Chest Time's Up!");
                Map._instance.EndTreasureChests();
            }
            else
            {
                myUser.TreasureChests.state = TreasureChests.State.INACTIVE;
            }
            return true;
        }
        return false;
    }

    public static bool AreActive()
    {
        return myUser.TreasureChests.state == TreasureChests.State.ACTIVE;
    }

    public static bool CheckTreasuresOppened()
    {
        bool ret = false;
        if (myUser.TreasureChests.state == TreasureChests.State.ACTIVE)
        {
            int oppenedChests = GetNumberOfOppenedTreasureChests();
            // Walks back from the last chest down to the opened count, so lower indices count as
            // done. A chest on the next level shows its reward popup but is not marked opened
            // here.
            for (int i = myUser.TreasureChests.chests.Count - 1; i >= oppenedChests; i-- )
            {
                Chest c = myUser.TreasureChests.chests[i];
                if (c.level == myUser.LevelsScores.Count + 1 && !c.opened)
                {
                    SingletonePopupMain.Instance.ShowTreasureChestRewardPopup(c.rewards, c.rewardAmounts, i);
                    ret = true;
                }
            }
        }
        return ret;
    }

    public static int GetNumberOfOppenedTreasureChests()
    {
        int number = 0;
        foreach (Chest c in myUser.TreasureChests.chests)
        {
            if (c.opened)
            {
                number++;
            }
        }
        return number;
    }

    public static bool CheckSkippedChests()
    {
        for (int i = 0; i < myUser.TreasureChests.chests.Count; i++)
        {
            if (!myUser.TreasureChests.chests[i].opened
                && myUser.TreasureChests.chests[i].level < myUser.LevelsScores.Count + 1)
            {
                // Each unopened chest already behind the player is marked opened without saving.
                // Only when the last chest is among them does the popup show and the method return
                // true.
                myUser.TreasureChests.chests[i].opened = true;
                if (i == myUser.TreasureChests.chests.Count-1)
                {
                    SingletonePopupMain.Instance.ShowTreasureChestsPopup(i+1, false, 0, true);
                    return true;
                }
            }
        }
        return false;
    }

    public static TreasureChests GetDefaultTreasureChests()
	{
		return new TreasureChests(
			0,	
			DateTime.MinValue, 
			DateTime.MinValue, 
			0, 
			new List<Chest>(new Chest[]{new Chest(), new Chest(), new Chest()}), 
			TreasureChests.State.INACTIVE
		);

	}

    public static void TreasureChestsStringState()
    {
        foreach (Chest c in myUser.TreasureChests.chests)
        {
        }
    }
}
