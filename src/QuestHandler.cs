/*
 * Fills a fixed set of quest cards, the QuestField children of rootQuestsFields, from
 * myUser.MyQuests. FillQuest first hides each card's active and timer roots, then walks the quest
 * list and puts every active quest on the next free card in order, setting its text, pictures,
 * progress and button listeners. A numOfQuests of 0 is the full fill, where complete and skip get
 * listeners; a nonzero value caps how many cards fill and hides skip. After a full fill, the last
 * cards, one per quest on hold, lose their active content and the first of them runs a countdown.
 * Completing or skipping a quest calls FillQuest again to redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class QuestHandler : MonoBehaviour {

    public GameObject rootQuestsFields;
    List<int> count;

    /// <summary>
    /// Quest reward coded, move coins and close the quests popup
    /// </summary>
    public delegate void OnQuestRewardCollect();
    /// <summary>
    /// Invoked after a reward is collected from the complete button; when unset the call is
    /// skipped.
    /// </summary>
    public OnQuestRewardCollect del;


    public void OnShow()
    {
        //Refresh list on show
        FillQuest();
    }

    /// <summary>
    /// Called by QuestField when its countdown passes zero; does the same full fill as OnShow.
    /// </summary>
    public void RefreshQuest()
    {
        Debug.Log("QUEST refresh");
        FillQuest();
    }

    public void FillQuest(int numOfQuests = 0)
    {
        // Hides roots first, so cards not reached below stay blank instead of keeping an earlier
        // quest.
        DisableQuestFields(rootQuestsFields, numOfQuests);
        int count = 0;
        int countQuestsOnHold = Quests.Instance.QuestsOnHoldCount();

        for (int i = 0; i < myUser.MyQuests.Count; i++)
        {
            // Limited fills stop at the requested count, or earlier once filled cards plus quests
            // on hold use every slot; e.g. with 3 slots and 1 on hold, a request for 3 stops after
            // 2 cards.
            if (numOfQuests != 0 && (count == numOfQuests || Quests.Instance.QuestsOnHoldCount() + count == Quests.numberOfActiveQuests))
            {
                break;
            }
            // Cards are indexed by count, so this keeps GetChild within the first
            // numberOfActiveQuests children.
            if (count == Quests.numberOfActiveQuests)
            {
                break;
            }

            if (myUser.MyQuests[i].isActive)
            {
                UnityEngine.Events.UnityAction completeQuest = null;
                string questDescription = questName(myUser.MyQuests[i]);
                // A per-iteration copy: the lambdas below capture it, and capturing the shared
                // for-loop variable i would give them its final value instead.
                int questIndex = i;



                // Cards are taken by count, the number of active quests placed so far, not by list
                // index i; questIndex links the card back to the list.
                QuestField quest = rootQuestsFields.transform.GetChild(count).GetComponent<QuestField>();
                quest.questIndex = questIndex;
                Debug.Log("Posavio " + questIndex + " na karticu " + count);
                // A reused card may still be running a countdown from an earlier fill.
                quest.StopTimer();
                
                quest.gameObject.SetActive(true);
                quest.activeRoot.SetActive(true);
                quest.progressBar.gameObject.SetActive(true);
                quest.skipQuest.gameObject.SetActive(true);

                //completeQuest
                completeQuest = () =>
                {
                    // Runs on the complete button: claim, SkipQuest, redraw, then popup, save,
                    // analytics, effect off and del; the later steps read
                    // myUser.MyQuests[questIndex] again after the redraw.
                    Quests.Instance.ClaimReward(myUser.MyQuests[questIndex]);

                    Quests.Instance.SkipQuest(myUser.MyQuests[questIndex]);

                    FillQuest();

                    List<string> rewardsName = new List<string> (){ GetRewardString(myUser.MyQuests[questIndex]) };
					SingletonePopupMain.Instance.ShowQuestRewardPopup(rewardsName, new List<int>() { myUser.MyQuests[questIndex].rewardCount });

                    SaveLoadData.Instance.SaveUserDataInstance("quest_" + myUser.MyQuests[questIndex].questText, false);
                    // Analytics errors are swallowed so the effect reset and the del notification
                    // below still run.
                    try
                    {
                        SingletoneAnalytics.Instance.EvFbQuestCompleted(myUser.MyQuests[questIndex].questText);
                    }
                    catch { }

                    quest.questFinishedFx.SetActive(false);

                    if (del != null)
                    {
                        del();  // Notification 
                    }
                };

                //SkipQuest
                UnityEngine.Events.UnityAction skipQuest = () =>
                {
                    // Redraws right after so the cards reflect whatever state SkipQuest leaves.
                    Quests.Instance.SkipQuest(myUser.MyQuests[questIndex]);
                    FillQuest();
                };


                //do quest
                if (quest.doQuest != null)
                {
                    // Cards are reused on every fill, so old listeners go first; otherwise one
                    // click would run every handler bound by earlier fills.
                    quest.doQuest.onClick.RemoveAllListeners();
                    UnityEngine.Events.UnityAction seclectLevel = () =>
                    {
                        SingletonePopupMain.Instance.ShowLevelPlayPopup(myUser.LevelsScores.Count, "SelectLevel");
                    };
                    quest.doQuest.onClick.AddListener(seclectLevel);
                }



                // Only the full fill binds complete and skip; limited fills leave the card's
                // existing listeners and just hide skip.
                if (numOfQuests == 0)
                {
                    //complete
                    quest.completeQuest.onClick.RemoveAllListeners();
                    quest.completeQuest.onClick.AddListener(completeQuest);
                    // Hidden by default; the completed branch below shows it again.
                    quest.completeQuest.gameObject.SetActive(false);
                    quest.questFinished = false;

                    //skip
                    quest.skipQuest.onClick.RemoveAllListeners();
                    quest.skipQuest.onClick.AddListener(skipQuest);
                }
                else
                {
                    quest.skipQuest.gameObject.SetActive(false);   
                }



                quest.questDescription.text = questDescription;
                int questCount = getQuestCount(myUser.MyQuests[i]);
                quest.completedCount.text = myUser.MyQuests[i].completedCount + " / " + questCount;
                float increase = 0;
                if (myUser.MyQuests[i].completedCount == 0)
                {
                }
                else
                {
                    // Progress fraction, e.g. 2 done of 5 gives 0.4; a count of zero keeps 0 and
                    // skips the division.
                    increase = (float)myUser.MyQuests[i].completedCount / (float)questCount;
                }

                SetPictures(myUser.MyQuests[i], count);

                // In a full fill a completed quest swaps skip for complete and passes -1 to the
                // progress bar instead of a fraction; in any fill its count text is cleared.
                if (myUser.MyQuests[i].completed == true)
                {
                    if (numOfQuests == 0)
                    {
                        quest.completeQuest.gameObject.SetActive(true);
                        quest.questFinished = true;
                        quest.skipQuest.gameObject.SetActive(false);
                        increase = -1f;
                    }
                    quest.completedCount.text = string.Empty;
                }
                float offset = 0;
                if (numOfQuests == 2)
                {
                    offset = 3f;
                }
                quest.progressBar.increaseToSize = increase;
                quest.progressBar.SetScrollBarAnim(0);
                count++;
            }
        }


        int countH = 0;
        // Quests on hold take the last slots: the loop covers the final questsOnHold.Count cards,
        // e.g. 4 slots with 2 on hold gives cards 2 and 3. Each loses its active content; only the
        // first shows a timer.
        if (myUser.questsOnHold.Count > 0 && numOfQuests == 0)
        {
            Debug.Log("usao u if");
            for (int i = Quests.numberOfActiveQuests - myUser.questsOnHold.Count; i < Quests.numberOfActiveQuests; i++)
            {
                QuestField quest = rootQuestsFields.transform.GetChild(i).GetComponent<QuestField>();
                quest.activeRoot.SetActive(false);
                if (countH > 0)
                {
                    quest.timerRoot.SetActive(false);
                }
                else
                {
                    // Set before StartTimer, since CheckTime reads questsOnHold at this
                    // questIndex.
                    quest.questIndex = Quests.Instance.MinQuestHoldTime();
                    quest.timerRoot.SetActive(true);
                    quest.StartTimer();
                    countH++;
                }
            }
        }

    }

    /// <summary>
    /// Hides the active and timer roots of the first numberOfActiveQuests cards on a full fill, or
    /// the first numberOfQuests otherwise; the card objects themselves stay active.
    /// </summary>
    private void DisableQuestFields(GameObject rootQuestsFields, int numberOfQuests)
    {
        int quantity = numberOfQuests == 0 ? Quests.numberOfActiveQuests : numberOfQuests;

        for (int i = 0; i < quantity; i++)
        {
            rootQuestsFields.transform.GetChild(i).GetComponent<QuestField>().activeRoot.SetActive(false);
            rootQuestsFields.transform.GetChild(i).GetComponent<QuestField>().timerRoot.SetActive(false);
        }
    }

    /// <summary>
    /// Target shown after the slash. Three-star level quests need 3; area quests need the
    /// difference between mapLevelParts entry questCount-1 and the entry before it, e.g. entries 10
    /// and 25 with questCount 2 give 15, and questCount 1 gives 10. Area quests need questCount of
    /// at least 1. Others use questCount as is.
    /// </summary>
    int getQuestCount(Quest quest)
    {
        int count = 0;
        if (quest.questText.Equals("get_3_stars_in_level"))
        {
            count = 3;
        }
        else if(quest.questText.Equals("get_3_stars_in_every_level_in_area"))
        {

            int curent = GameSettings.mapLevelParts[quest.questCount - 1];
            int prev = 0;

            if (quest.questCount == 1)
            {
                prev = 0;
            }
            else
            {
                prev = GameSettings.mapLevelParts[quest.questCount -2];
            }
            count = curent - prev;
        }
        else
        {
            count = quest.questCount;
        }
        return count;
    }

    /// <summary>
    /// Picks the quest picture by questText, then the reward picture and text. A pop_balls quest
    /// with empty ballType uses the first ball sprite; otherwise the position of ballType in Balls
    /// indexes spriteBalls, so both lists must line up. If nothing matches, the card keeps its
    /// previous sprite.
    /// </summary>
    void SetPictures(Quest quest, int index)
    {
        QuestField questField = rootQuestsFields.transform.GetChild(index).GetComponent<QuestField>();
        if (quest.questText.Equals("pop_balls"))
        {
            if (quest.ballType.Equals(string.Empty))
            {
                questField.questPicture.sprite = Quests.Instance.spriteBalls[0];
            }
            else
            {
                for (int i = 0; i < Quests.Instance.Balls.Count; i++)
                {
                    if (Quests.Instance.Balls[i].Equals(quest.ballType))
                    {
                        questField.questPicture.sprite = Quests.Instance.spriteBalls[i];
                    }
                }
            }
        }
        else if (quest.questText.Equals("complete_levels"))
        {
            questField.questPicture.sprite = Quests.Instance.otherSprites[0];
        }
        else if (quest.questText.Equals("use_boosters"))
        {
            questField.questPicture.sprite = Quests.Instance.spriteBoosters[0];
        }
        else if (quest.questText.Equals("spend_gold"))
        {
            questField.questPicture.sprite = Quests.Instance.otherSprites[1];
        }
        else if (quest.questText.Equals("get_purple_stars"))
        {
            questField.questPicture.sprite = Quests.Instance.otherSprites[2];
        }
        else if (quest.questText.Equals("use_rewinds"))
        {
            questField.questPicture.sprite = Quests.Instance.otherSprites[3];
        }
        else if (quest.questText.Equals("get_flowers"))
        {
            questField.questPicture.sprite = Quests.Instance.otherSprites[4];
        }
        else if (quest.questText.Equals("get_stars"))
        {
            questField.questPicture.sprite = Quests.Instance.otherSprites[5];
        }
        else if (quest.questText.Equals("send_lives"))
        {
            questField.questPicture.sprite = Quests.Instance.otherSprites[6];
        }
        else if (quest.questText.Equals("get_3_stars_in_level"))
        {
            questField.questPicture.sprite = Quests.Instance.otherSprites[7];
        }
        else if (quest.questText.Equals("get_3_stars_in_every_level_in_area"))
        {
            questField.questPicture.sprite = Quests.Instance.otherSprites[8];
        }
        else if (quest.questText.Equals("connect_to_facebook"))
        {
            questField.questPicture.sprite = Quests.Instance.otherSprites[9];
        }

        setRewardPictures(quest, index);

        // Infinite-lives rewards show rewardCount divided by 60 as whole minutes, e.g. 150 gives
        // 2; other rewards show x and the count.
        if (quest.reward.Equals("infinityLives"))
        {
            questField.rewardCount.text = (quest.rewardCount / 60).ToString() + Language.Get("date_format_minute");
        }
        else
        {
            questField.rewardCount.text = "x" + quest.rewardCount.ToString();
        }

    }

    /// <summary>
    /// Reward sprite by reward type. Super balls use the booster sprites shifted by 5, e.g.
    /// boosterType 1 gives index 6; gold and lives reuse the sprites of the spend_gold and
    /// send_lives quests. Unknown types keep the previous sprite.
    /// </summary>
    void setRewardPictures(Quest quest, int index)
    {
        QuestField questField = rootQuestsFields.transform.GetChild(index).GetComponent<QuestField>();
        if (quest.reward.Equals("gold"))
        {
            questField.rewardPicture.sprite = Quests.Instance.otherSprites[1];
        }
        else if (quest.reward.Equals("boosters"))
        {
            questField.rewardPicture.sprite = Quests.Instance.spriteBoosters[quest.boosterType];
        }
        else if (quest.reward.Equals("super_balls"))
        {
            questField.rewardPicture.sprite = Quests.Instance.spriteBoosters[quest.boosterType + 5];
        }
        else if (quest.reward.Equals("lives"))
        {
            questField.rewardPicture.sprite = Quests.Instance.otherSprites[6];
        }
        else if (quest.reward.Equals("infinityLives"))
        {
            questField.rewardPicture.sprite = Quests.Instance.otherSprites[10];
        }
    }

    /// <summary>
    /// Name passed to the reward popup; boosterType is shown one-based, so 0 gives Booster1, and
    /// any unknown reward falls back to Gold.
    /// </summary>
    string GetRewardString(Quest quest)
    {
        if (quest.reward.Equals("gold"))
        {
            return "Gold";
        }
        else if (quest.reward.Equals("boosters"))
        {
            return "Booster" + (quest.boosterType + 1).ToString();
        }
        else if (quest.reward.Equals("super_balls"))
        {
            return "SuperBall" + (quest.boosterType + 1).ToString();
        }
        else if (quest.reward.Equals("lives"))
        {
            return "Lives";
        }
        else if (quest.reward.Equals("infinityLives"))
        {
            return "InfinityLives";
        }

        return "Gold";
    }

    /// <summary>
    /// Localized card text by questText; the two three-star quests append questCount after a space,
    /// and unknown types give an empty string.
    /// </summary>
    String questName(Quest quest)
    {
        String questDescription = string.Empty;
        if (quest.questText.Equals("pop_balls"))
        {
            questDescription = Language.Get("quests_pop_balls");
        }
        else if (quest.questText.Equals("complete_levels"))
        {
            questDescription = Language.Get("quests_complete_levels");
        }
        else if (quest.questText.Equals("use_boosters"))
        {
            questDescription = Language.Get("quests_use_boosters");
        }
        else if (quest.questText.Equals("spend_gold"))
        {
            questDescription = Language.Get("quests_spend_gold");
        }
        else if (quest.questText.Equals("get_purple_stars"))
        {
            questDescription = Language.Get("quests_get_purple_stars");
        }
        else if (quest.questText.Equals("use_rewinds"))
        {
            questDescription = Language.Get("quests_use_rewinds");
        }
        else if (quest.questText.Equals("get_flowers"))
        {
            questDescription = Language.Get("quests_get_flowers");
        }
        else if (quest.questText.Equals("get_stars"))
        {
            questDescription = Language.Get("quests_get_stars");
        }
        else if (quest.questText.Equals("send_lives"))
        {
            questDescription = Language.Get("quests_send_lives");
        }
        else if (quest.questText.Equals("get_3_stars_in_level"))
        {
            questDescription = Language.Get("quests_get_3_stars_in_level") + " " + quest.questCount;      
        }
        else if (quest.questText.Equals("get_3_stars_in_every_level_in_area"))
        {
            questDescription = Language.Get("quests_get_3_stars_in_every_level_in_area") + " " + quest.questCount;
        }
        else if (quest.questText.Equals("connect_to_facebook"))
        {
            questDescription = Language.Get("quests_facebook");
        }

        return questDescription;
    }

}
