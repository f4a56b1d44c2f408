/*
 * Shows the reward popup for one treasure chest, on either the arena scene or the regular map,
 * with SceneArena.inArenaFlag choosing which chest visuals to drive and isFromArenaChest choosing
 * which progress data to update. OnShow stores the chest index, reward lists and source, then
 * either spawns an animated arena chest under chestRoot or activates a preplaced map chest.
 * OpenChest plays the open animation and reveals the close button a second later. SetPicture
 * builds one row per reward, and AddReward grants the rewards to myUser and marks the chest
 * opened. buttonPressed plays the out animation, and Hide then shows arena completion or the chest
 * progress popup with the collected gold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class TreasureChestRewardPopup : Popup
{
    public GameObject rewardPrefab;
    public GameObject rootRewards;

    /// <summary>
    /// Set only by InstantantiateChest, so it exists only when OnShow ran in the arena; OpenChest
    /// and buttonPressed animate it under the same inArenaFlag check.
    /// </summary>
    private GameObject chestPrefab;
    /// <summary>
    /// Preplaced map chests indexed by chest number, used when not in the arena.
    /// </summary>
    public GameObject[] chests;

    public GameObject openChest;
    /// <summary>
    /// Starts hidden until one second after OpenChest; its Button's interactable flag also guards
    /// ClosePopup against running buttonPressed twice.
    /// </summary>
    public GameObject closePopup;

    public List<string> rewardsList;
    public List<int> countsList;
    public GameObject chestRoot;

    /// <summary>
    /// Reset to 0 by OnShow, filled by SetPicture or AddReward, and handed to
    /// ShowTreasureChestsPopup in Hide for the flying-coins effect.
    /// </summary>
    private int amountOfGold;
    private int chestNumber;
    /// <summary>
    /// Separate from SceneArena.inArenaFlag: that flag picks which chest visuals to animate, while
    /// this one picks arena or map progress data for analytics, AddReward and Hide.
    /// </summary>
    private bool isFromArenaChest;

    /// <summary>
    /// Загрузка дочернего окна сундука.
    /// </summary>
    /// <param name="rewards">Rewards.</param>
    /// <param name="counts">Counts.</param>
    /// <param name="chest">Chest.</param>
    /// <param name="isArenaChest">If set to <c>true</c> is arena chest.</param>
    public void OnShow( List<string> rewards,  List<int> counts, int chest, bool isArenaChest)
    {
        chestNumber = chest;
        rewardsList = rewards;
        countsList = counts;
        amountOfGold = 0;
        isFromArenaChest = isArenaChest;
        //Если флаг проверки этапа арены установлен, войти в условие
        //inArenaFlag устанавливается при загрузке сцены арены
        if (SceneArena.inArenaFlag)
        {
            InstantantiateChest(chestNumber);
            // Swaps the two visual states of the scene's chest at the same index, hiding child 0
            // and showing child 1.
            SceneArena._instance.chestsList[chestNumber].transform.GetChild(0).gameObject.SetActive(false);
            SceneArena._instance.chestsList[chestNumber].transform.GetChild(1).gameObject.SetActive(true);


            switch (myUser.arena.arenaMode)
            {
                case Arena.ArenaMode.STANDARD:
                    break;
                case Arena.ArenaMode.HARD:
                    // In HARD mode the scene object tagged "valentinesMapChest" is hidden; other
                    // modes leave the scene unchanged.
                    GameObject.FindGameObjectWithTag("valentinesMapChest").SetActive(false);
                    break;
                default:
                    break;
            }
        }
        else //на обычной карте
        {
            chests[chest].SetActive(true);
            Map._instance.chests[chestNumber].transform.GetChild(0).gameObject.SetActive(false);
            Map._instance.chests[chestNumber].transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    
    private void InstantantiateChest( int chest)
    {
        // Clones the arena's animationChest, parents it under chestRoot, then sets local scale 2
        // and zero local position so it sits centred in the popup.
        chestPrefab =  Instantiate(SceneArena._instance.animationChest);
        chestPrefab.transform.SetParent (chestRoot.transform);
        chestPrefab.transform.localScale = new Vector3(2, 2 , 2);
        chestPrefab.transform.localPosition = new Vector3 (0, 0 , 0);
        // The sprite set is one-based: chest index 0 requests set 1.
        chestPrefab.GetComponent<ArenaChestAnimation>().GetSprites (chest + 1);
        //закачиваем префаб анимации сундука эвент старта анимации
        chestPrefab.GetComponent<ChestAnimEventHolder>().chestPopup = this.GetComponent<TreasureChestRewardPopup>();
        chestPrefab.SetActive (true);
    }

    public void OpenChest()
    {
        openChest.SetActive(false);
        // Started before the animation call, so the close button appears one second after opening
        // whichever chest branch runs.
        StartCoroutine(ActivateClosepopupButton());
        if (SceneArena.inArenaFlag)
            chestPrefab.GetComponent<Animator>().Play("Chest_open");
        else
            chests[chestNumber].GetComponent<Animator>().Play("Chest_open");
       
        // Any exception from the analytics call is caught and dropped, so opening the chest goes
        // on regardless; the version sent comes from arena or map data per isFromArenaChest.
        try
        {
            if (isFromArenaChest)
            {
                SingletoneAnalytics.Instance.EvFbChestOpened(myUser.arena.version, chestNumber);
            }
            else
                SingletoneAnalytics.Instance.EvFbChestOpened(myUser.TreasureChests.version, chestNumber);
        }
        catch
        {
        }
    }

    private IEnumerator ActivateClosepopupButton()
    {
        yield return new WaitForSeconds(1);
        closePopup.SetActive(true);
    }


    /// <summary>
    /// Looks the reward name up in Quests.rewards; an unknown name logs a message and gets the
    /// "Gold" sprite instead.
    /// </summary>
    private Sprite GetRewardSprite(string reward)
    {
        Sprite r;
        if (Quests.rewards.TryGetValue(reward, out r))
        {
            return r;
        }
        else
        {
            Debug.Log("FAILED TO LOAD SPRITE. REWARD IS GOLD.");
            r = Quests.rewards["Gold"];
            return r;
        }
    }

    /// <summary>
    /// rewards and count are parallel lists read by the same index. Each entry spawns a row whose
    /// child 0 Image gets the sprite and whose child 1 Text gets the amount.
    /// </summary>
    public void SetPicture( List<string> rewards,  List<int> count)
    {

        for (int i = 0; i < rewards.Count; i++)
        {
            Sprite rewardSprite = GetRewardSprite(rewards[i]);

            GameObject Reward = Instantiate(rewardPrefab);
            Reward.transform.SetParent(rootRewards.transform);
            Reward.transform.localScale = new Vector3(1, 1, 1);
            Reward.transform.localPosition = new Vector3(0, 0, 0);
            Reward.transform.GetChild(0).GetComponent<Image>().sprite = rewardSprite;
            // Infinite-life rewards show their count as minutes, e.g. 30 becomes "30" plus the
            // localized minute suffix; every other reward shows "x" and the count, e.g. "x5".
            if (rewards[i].Equals("InfinityLives") || rewards[i].Equals("InfinityArenaLives"))
            {
                Reward.transform.GetChild(1).GetComponent<Text>().text = count[i] + Language.Get("date_format_minute");
            }
            else
            {
                Reward.transform.GetChild(1).GetComponent<Text>().text = "x" + count[i].ToString();
            }
            if (rewards[i].Equals("Gold"))
            {
                // If several Gold entries appear, the last one's count is kept.
                amountOfGold = count[i];
            }
        }
    }

    public void buttonPressed()
    {
        // Disabled first so that ClosePopup, which checks this flag, cannot trigger a second out
        // animation while this one runs.
        closePopup.GetComponent<Button>().interactable = false;

        if (SceneArena.inArenaFlag)
        {
            chestPrefab.GetComponent<Animator>().Play("Chest_out");
        }
        else
        {
            chests[chestNumber].GetComponent<Animator>().Play("Chest_out");
        }

        if (SceneArena.inArenaFlag)
        {
            SceneArena._instance.CheckFirstEnteringPopups();
        }
        else
        {
            Map._instance.CheckFirstEnteringPopups();
        }
    }

    public void Hide()
    {
        // Both popup variants are hidden, since this one class serves the map and arena popups
        // alike.
        SingletonePopupMain.Instance.HideTreasureChestRewardPopup();
        SingletonePopupMain.Instance.HideArenaTreasureChestRewardPopup();

        if (isFromArenaChest)
        {
            // The last arena chest is index GetNumberOfChests minus one; e.g. with 5 chests,
            // chestNumber 4 saves the completion flag and shows the COMPLETED popup.
            if (chestNumber == Arena.GetNumberOfChests((int)myUser.arena.arenaMode) - 1)
            {
                SaveLoadData.Instance.SaveUserDataInstance("Arena_Completed!", true);
                //показать окно поздравлялку.
                SingletonePopupMain.Instance.ShowArenaTreasuresPopup(ArenaTreasuresPopup.ArenaState.COMPLETED);
            }
            else
            if (Arena.CheckArenaEnd())
            {
                return;
            }
        }
        else
        {
            // For the last map chest the event is set INACTIVE and a completion flag is saved
            // before the progress popup is shown.
            if (chestNumber == Treasures.numberOfChests - 1)
            {
                myUser.TreasureChests.state = TreasureChests.State.INACTIVE;
                SaveLoadData.Instance.SaveUserDataInstance("Treasure_Chest_Completed!", true);
            }

            // Progress passed on is chestNumber + 1, so after the last chest it equals
            // Treasures.numberOfChests and the progress popup shows its completed message; failed
            // is false and the chest animation flag true.
            SingletonePopupMain.Instance.ShowTreasureChestsPopup(chestNumber + 1, false, amountOfGold, true);
        }
    }

    /// <summary>
    /// Dispatches each reward by name, checked in order; exact "Gold", "Lives", "InfinityLives" and
    /// "InfinityArenaLives" matches, but "Booster", "SuperBall" and "Refill" match anywhere in the
    /// name.
    /// </summary>
    public void AddReward( List<string> rewards, List<int> rewardCounts)
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            string reward = rewards[i];
            int rewardCount = rewardCounts[i];
            if (reward.Equals("Gold"))
            {
                amountOfGold = rewardCount;
                myUser.AddUserGold(rewardCount, "TreasureChest", SingletoneAnalytics.EnumEventGoldWhereSpent.TreasureChests);
                CylevexDebug.Log("Gold Added: " + rewardCount);
            }
            else if (reward.Contains("Booster"))
            {
                // The final character is read as a one-based type digit, e.g. "Booster3" gives 3
                // and index 2; a non-digit final character makes Convert.ToInt32 throw a
                // FormatException.
                char l = reward[reward.Length - 1];
                int ind = Convert.ToInt32(l.ToString());


                myUser.AddUserBooster(ind - 1, rewardCount, SingletoneAnalytics.EnumEventBoosterGet.TreasureChests);
                CylevexDebug.Log("Boosters Type " + ind + " Added: " + rewardCount);
            }
            else if (reward.Contains("SuperBall"))
            {
                char l = reward[reward.Length - 1];
                int ind = Convert.ToInt32(l.ToString());

                myUser.AddUserSuperBall(ind - 1, rewardCount, SingletoneAnalytics.EnumEventBoosterGet.TreasureChests);
                CylevexDebug.Log("SuperBall Type " + ind + " Added: " + rewardCount);
            }
            else if (reward.Contains("Refill"))
            {
                string dateL;
                // One life-pack message is added per unit of count; appending j to the timestamp
                // keeps the IDs made in one loop distinct.
                for (int j = 0; j < rewardCount; j++)
                {
                    dateL = DateTime.Now.ToString();

                    Message message = new Message(
                        "pack_life",
                        "Refill pack" + dateL + j,
                        string.Empty,
                        Language.Get("number_of_lives")
                        );
                    myUser.AddMessageToList(message);
                }
            }
            else if (reward.Equals("Lives"))
            {
                string date;
                CylevexDebug.Log("test lives");

                // The base time is taken once and offset by j seconds, with j also appended, so
                // each free-life message gets its own ID.
                DateTime dateTimeCount = DateTime.Now;

                for (int j = 0; j < rewardCount; j++)
                {
                    date = dateTimeCount.AddSeconds(j).ToString();

                    Message message = new Message(
                        "daily_life",
                        "CylevexCylevex" + date + j,
                        string.Empty,
                        Language.Get("free_life_received")
                        );
                    myUser.AddMessageToList(message);
                }
            }
            else if (reward.Equals("InfinityLives"))
            {
                //Добавляет бесконечные жизни в игре.
                myUser.SetInfinityLivesPlay(rewardCount * 60);
            }
            else if (reward.Equals("InfinityArenaLives"))
            {
                //Добавляет бесконечные жизни в игре.
                myUser.SetInfinityArenaLivesPlay(rewardCount * 60);
            }
            else
            {
                amountOfGold = 2;
                myUser.AddUserGold(rewardCount, "TreasureChest", SingletoneAnalytics.EnumEventGoldWhereSpent.TreasureChests);
                CylevexDebug.Log("Gold Added: " + rewardCount);
            }
        }

        if (isFromArenaChest)
        {
            // The opened flag is set on arena or map chest data per isFromArenaChest; opening the
            // last arena chest also deactivates the arena action.
            myUser.arena.arenaChests.chests[chestNumber].opened = true;
            if (chestNumber == Arena.GetNumberOfChests((int)myUser.arena.arenaMode) - 1)
            {
                myUser.arena.DeactiveArenaAction();
            }
        }
        else
        {
            myUser.TreasureChests.chests[chestNumber].opened = true;
        }

        // The save key uses the one-based chest number, e.g. chestNumber 2 saves
        // "Treasure_Chest3_opened!", and the same key is used for arena and map chests.
        SaveLoadData.Instance.SaveUserDataInstance("Treasure_Chest" + (chestNumber + 1) + "_opened!", true);
        return;
    }

    public override void ClosePopup()
    {
        // Routes a generic close request to buttonPressed only while the close button is still
        // interactable.
        if (closePopup.GetComponent<Button>().interactable)
        {
            buttonPressed();
        }
    }

    public override void OnClosePopup()
    {

    }
}
