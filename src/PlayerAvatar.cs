/*
 * Moves the player marker from startPositon to endPosition once playerBoxMoving is set, on the map
 * or in the arena depending on SceneArena.inArenaFlag. While moving, it keeps the background
 * scrolled to the marker's x. The motion waits delayTime seconds, then follows a half-cosine ease.
 * On arrival it hides the blocker popup, clears the scene's moving-animation flag and opens at
 * most one follow-up popup or event, checked in priority order.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerAvatar : MonoBehaviour
{
    public bool playerBoxMoving = false;
    public Vector3 endPosition;
    public Vector3 startPositon;

    private float elapsedTime = 0f;
    /// <summary>
    /// With 0.1, the cosine goes from 1 to -1 in 5 seconds, which is one full trip.
    /// </summary>
    public float frequency = 0.1f;
    /// <summary>
    /// The delay is counted down only while moving, before the easing starts.
    /// </summary>
    private float delayTime = 1f;

    void Update()
    {
        if(SceneArena.inArenaFlag)
        {
            ArenaUpdate();
        }
        else
        {
            MapUpdate();
        }
    }

    private void ArenaUpdate()
    {
        if (playerBoxMoving)
        {
            if (delayTime > 0f)
            {
                delayTime -= Time.deltaTime;
                return;
            }

            elapsedTime += Time.deltaTime;
            // The position is start + (end - start) * 0.5 * (1 - cos). At 0 s cos is 1 (start), at
            // 2.5 s cos is 0 (halfway), and at 5 s cos is -1 (end).
            float cookedValue = Mathf.Cos(2 * Mathf.PI * frequency * elapsedTime);
            transform.localPosition = startPositon + (endPosition - startPositon) * 0.5f * (1f - cookedValue);
            SceneArena._instance.SetMapBkgXPosition(transform.localPosition.x);

            // cos reaches -0.95 at about 4.49 s, 97.5% of the way; the distance test can end short
            // moves sooner.
            if(cookedValue <= -0.95f || Vector3.Distance(transform.localPosition, endPosition) < 0.15f)
            {
                playerBoxMoving = false;
                // Snapping closes the remaining gap, so the marker ends exactly on endPosition.
                transform.localPosition = endPosition;

                SingletonePopupMain.Instance.HideBlockerPopup();

                SceneArena.playMovingPlayerAnimation = false;
                
                // The count returned by GetNumberOfOppenedTreasureChests is used directly as the
                // index into the chest list.
                if(myUser.arena.arenaChests.state != TreasureChests.State.INACTIVE && ArenaTreasures.CheckTreasuresOppened())
                {
                    int activeChestNumber = ArenaTreasures.GetNumberOfOppenedTreasureChests();
                    Chest chest = myUser.arena.arenaChests.chests[activeChestNumber];
                    SingletonePopupMain.Instance.ShowArenaChestRewardPopup(chest.rewards, chest.rewardAmounts, activeChestNumber);
                    CylevexDebug.Log("PlayerAvatar CheckTreasuresOppened is true");
                    return;
                }
                else if(Arena.CheckArenaEnd())
                {
                    CylevexDebug.Log("PlayerAvatar CheckArenaEnd is true");
                    return;
                }
                else
                {
                    // In Halloween mode, the pumpkin button's chest check can also end the chain
                    // before the level popup.
                    if (myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
                    {
                        if(SceneArena._instance.pumpkinButton.CheckUnlockChests())
                        {
                            return;
                        }
                    }
                    // The count of arena scores is passed as the level to show.
                    SingletonePopupMain.Instance.ShowLevelPlayPopup(myUser.arena.arenaScores.Count, "SelectLevel");
                }

            }
        }

        return;
    }

    private void MapUpdate()
    {
        if (playerBoxMoving)
        {
            if(delayTime > 0f)
            {
                delayTime -= Time.deltaTime;
                return;
            }

            elapsedTime += Time.deltaTime;
            float cookedValue = Mathf.Cos(2 * Mathf.PI * frequency * elapsedTime);
            transform.localPosition = startPositon + (endPosition - startPositon) * 0.5f * (1f - cookedValue);
            Map._instance.SetMapBkgXPosition(transform.localPosition.x);

            if(cookedValue <= -0.95f || Vector3.Distance(transform.localPosition, endPosition) < 0.15f)
            {
                playerBoxMoving = false;
                transform.localPosition = endPosition;

                SingletonePopupMain.Instance.HideBlockerPopup();

                Map.playMovingPlayerAnimation = false;

                // The checks below run in a fixed priority order, and each one that fires returns,
                // so only one follow-up appears per arrival.
                if (myUser.PiggyState == PiggyState.Ready)
                {
                    SingletonePopupMain.Instance.ShowPiggyBankPopup();
                    return;
                }

                // A treasure keyed to the exact scored count shows its popup, then Map refreshes
                // the chests.
                if (GameSettings.treasureUnlocks.ContainsKey(myUser.LevelsScores.Count))
                {
                    SingletonePopupMain.Instance.ShowTreasurePopup(myUser.LevelsScores.Count);
                    FindObjectOfType<Map>().SetTreasuresOnMap();
                    return;
                }
                else if (Arena.CheckArenaEnd())
                {
                    CylevexDebug.Log("PlayerAvatar CheckTreasuresEnd is true");
                    return;
                }
                else if (Treasures.CheckTreasuresEnd())
                {
                    CylevexDebug.Log("PlayerAvatar CheckTreasuresEnd is true");
                    return;
                }
                else if (myUser.arena.State == Arena.ArenaState.READY || (myUser.arena.State == Arena.ArenaState.COUNTDOWN && myUser.arena.startDate <= System.DateTime.Now))
                {
                    Map._instance.ActivateArena();
                    return;
                }
                else if (myUser.TreasureChests.state == TreasureChests.State.NEW || (myUser.TreasureChests.state == TreasureChests.State.COUNTDOWN && myUser.TreasureChests.startDate <= System.DateTime.Now) )
                {
                    Map._instance.ActivateTreasureChests();
                    return;
                }
                else if (myUser.TreasureChests.state != TreasureChests.State.INACTIVE && Treasures.CheckTreasuresOppened())
                {
                    CylevexDebug.Log("PlayerAvatar CheckTreasuresOppened is true");
                    return;
                }
                else if (GameSettings.questionMarkUnlocks.ContainsKey(myUser.LevelsScores.Count))
                {
                    SingletonePopupMain.Instance.ShowQuestionPopup(myUser.LevelsScores.Count);
                    FindObjectOfType<Map>().SetQuestionMarksOnMap();
                    return;
                }
                else if (myUser.LevelsScores.Count == GameSettings.wheelOfFortuneUnlockLevel && MetaData.currentLevel == GameSettings.wheelOfFortuneUnlockLevel - 1)
                {
                    Map._instance.CheckWheelOfFortune();
                    return;
                }
                else if (WheelOfFortunePopup.freeSpin)
                {
                    SingletonePopupMain.Instance.ShowWheelOfFortunePopup();
                    return;
                }

                // A null or empty name means no friend was passed.
                string friendPassed = myUser.IsFriendPassedInMap();
                if (!string.IsNullOrEmpty(friendPassed))
                {
                    SingletonePopupMain.Instance.ShowFriendBeatenPopup(friendPassed);
                    return;
                }
                else if (Map.showQuestsPopup)
                {
                    SingletonePopupMain.Instance.ShowQuestsPopup();
                    return;
                }
                else
                {
                    // When nothing else fires, the popup for the next level is shown.
                    SingletonePopupMain.Instance.ShowLevelPlayPopup(myUser.LevelsScores.Count, "SelectLevel");
                }
            }
        }
    }
}
