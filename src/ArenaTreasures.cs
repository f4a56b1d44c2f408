/*
 * Runs the arena treasure-chest event as static helpers over the user's arena chest list.
 * Activation turns chest levels into arena positions, saves them, and lays the chests out beside
 * the matching level buttons. Later calls compare arena progress, meaning the count of arena
 * scores, with chest levels to decide whether the next chest's popup is due and to mark passed
 * chests as opened. Expiry is checked separately against the user's TreasureChests end date.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArenaTreasures : MonoBehaviour
{

    #region Fields (2)

    /// <summary>
    /// Chest count for the current mode, refreshed by CalculateChestCoordinates before each layout
    /// and used by SetTreasureChests to hide the created chests.
    /// </summary>
    public static int numberOfChests = Arena.GetNumberOfChests((int)myUser.arena.arenaMode);
    /// <summary>
    /// Local positions of at most three chests, filled in chest order.
    /// </summary>
    public static Vector3[] chestCoordinates = new Vector3[3];

    #endregion Fields

    #region Methods (10)

    /// <summary>
    /// Standard and Halloween modes build chest objects; when animated, a centred splash is added
    /// to the HUD first and the new chests are hidden. Valentine and hard modes build nothing and
    /// only show their splash popup when animated.
    /// </summary>
    public static void SetTreasureChests(bool animation = false)
    {
        CalculateChestCoordinates();
        if (myUser.arena.arenaMode == Arena.ArenaMode.STANDARD || myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
        {
            if (animation)
            {
                GameObject chestSplash = GameObject.Instantiate(SceneArena._instance.chestSplash, SceneArena._instance.canvasHUD.transform);
                chestSplash.transform.localScale = new Vector3(1f, 1f, 1f); ;
                chestSplash.transform.localPosition = new Vector3(0f, 0f, 0f);
                SceneArena._instance.CreateChests();
                for (int i = 0; i < numberOfChests; i++)
                {
                    SceneArena._instance.chestsList[i].SetActive(false);
                }
            }
            else
            {
                SceneArena._instance.CreateChests();
            }

        }
        else if (myUser.arena.arenaMode == Arena.ArenaMode.VALENTINE || myUser.arena.arenaMode == Arena.ArenaMode.HARD)
        {
            if (animation)
            {
                SingletonePopupMain.Instance.ShowHardArenaChestSplashPopup();
            }
        }
    }

    /// <summary>
    /// Each chest sits just below and left of the button for its level; levels are 1-based, so
    /// level 1 uses buttonsArena[0]. A button at local (120, 300, 0) gives (116, 260, 0). Every
    /// level must lie between 1 and the button count.
    /// </summary>
    private static void CalculateChestCoordinates()
    {
        numberOfChests = Arena.GetNumberOfChests((int)myUser.arena.arenaMode);
        for (int i = 0; i < numberOfChests; i++)
        {
            int level = myUser.arena.arenaChests.chests[i].level;
            var button = SceneArena._instance.buttonsArena[level - 1].gameObject;
            float xValue = button.transform.localPosition.x - 4f;
            float yValue = button.transform.localPosition.y - 40f;
            float zValue = button.transform.localPosition.z;
            chestCoordinates[i] = new Vector3(xValue, yValue, zValue);
        }
    }

    /// <summary>
    /// Halloween copies levels index by index from the fixed gate positions. Other modes treat each
    /// stored level as an offset past current progress, so level 2 with 5 arena scores becomes 8.
    /// The levels are set and saved before SetTreasureChests, which reads them to place the chests.
    /// </summary>
    public static void ActivateTreasures()
    {
        myUser.arena.arenaChests.state = TreasureChests.State.ACTIVE;

        if (myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
        {
            for (int i = 0; i < GameSettings.marbleweenGatePositions.Length; i++)
            {
                myUser.arena.arenaChests.chests[i].level = GameSettings.marbleweenGatePositions[i];
            }
        }
        else
        {
            foreach (Chest chest in myUser.arena.arenaChests.chests)
            {
                chest.level = chest.level + myUser.arena.arenaScores.Count + 1;
            }
        }
        SaveLoadData.Instance.SaveUserDataInstance("Arena_Chest_Activated!", false);
        SetTreasureChests(true);
    }


    public static bool AreActive()
    {
        return (myUser.arena.arenaChests.state == TreasureChests.State.ACTIVE);
    }


    /// <summary>
    /// Chests are taken to open in list order, so the opened count indexes the next chest. The
    /// popup is due when that chest's level is one past the score count, or equal to it for the
    /// last chest: with three chests, one opened and 4 scores, a next level of 5 triggers it.
    /// </summary>
    public static bool CheckTreasuresOppened()
    {
        // Check if mode is eligible
        if (myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
            return false;

        bool popup = false;

        if (myUser.arena.arenaChests.state == TreasureChests.State.ACTIVE)
        {
            int oppenedChests = GetNumberOfOppenedTreasureChests(); // first not oppened

            int numberOfChests = Arena.GetNumberOfChests((int)myUser.arena.arenaMode);
            // Check if all of them are oppened 
            if (oppenedChests == numberOfChests)
                return false;

            Chest nextChest = myUser.arena.arenaChests.chests[oppenedChests]; // chest we are adding to (from NOT oppened)

            // Level to only check in not last chest
            int offset = 0;
            if (oppenedChests != numberOfChests - 1)
                offset = 1;

            //if current arena level on which is player positioned is equal on chest with offset
            if (nextChest.level == myUser.arena.arenaScores.Count + offset)
            {
                if (!nextChest.opened)
                {
                    // Start popup
                    popup = true;
                }
            }
        }

        return popup;
    }

    /// <summary>
    /// Reads the user's TreasureChests record, while the popup count comes from the arena chest
    /// list. Returns true only on the call that moves an expired, non-inactive state to inactive;
    /// only an active state also gets the popup, save and scene teardown.
    /// </summary>
    public static bool CheckTreasuresEnd()
    {
        if ((DateTime.Now >= myUser.TreasureChests.endDate) && (myUser.TreasureChests.state != TreasureChests.State.INACTIVE))
        {
            if (myUser.TreasureChests.state == TreasureChests.State.ACTIVE)
            {
                myUser.TreasureChests.state = TreasureChests.State.INACTIVE;
                SingletonePopupMain.Instance.ShowTreasureChestsPopup(GetNumberOfOppenedTreasureChests(), true, 0, false);
                SaveLoadData.Instance.SaveUserDataInstance("Arena_Chest_Time's_Up!", false);
                SceneArena._instance.EndTreasureChests();
            }
            else
            {
                myUser.TreasureChests.state = TreasureChests.State.INACTIVE;
            }
            return true;
        }
        return false;

    }

    public static int GetNumberOfOppenedTreasureChests()
    {
        int oppenedChests = 0;
        foreach (Chest chest in myUser.arena.arenaChests.chests)
        {
            if (chest.opened)
                oppenedChests++;
        }
        return oppenedChests;
    }

    /// <summary>
    /// Marks as opened each unopened chest whose level is at or below the score count, e.g. level 6
    /// with 6 scores.
    /// </summary>
    public static bool CheckSkippedChests()
    {
        for (int i = 0; i < myUser.arena.arenaChests.chests.Count; i++)
        {
            if (!myUser.arena.arenaChests.chests[i].opened && (myUser.arena.arenaChests.chests[i].level < (myUser.arena.arenaScores.Count + 1)))
            {
                myUser.arena.arenaChests.chests[i].opened = true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starting record: inactive, with minimum dates and three default chests.
    /// </summary>
    public static TreasureChests GetDefaultTreasureChests()
    {
        return new TreasureChests(0, DateTime.MinValue, DateTime.MinValue, 0, new List<Chest> { new Chest(), new Chest(), new Chest() }, TreasureChests.State.INACTIVE);
    }

    public static void TreasureChestsStringState()
    {
        foreach (Chest chest in myUser.TreasureChests.chests)
        {
        }
    }

    #endregion Methods

}
