/*
 * Manages the player's quest list in myUser.MyQuests: it keeps the quest definitions, decides
 * which quests are active, advances their progress from game events and pays out rewards. One
 * persistent instance, reached through Instance or set up in Awake, fills the shared static table
 * that maps rewards to sprites. setThreeActiveQuests trims and tops up the active set by calling
 * GetRandomQuest, which steps through quest types via getNextQuestType until a type passes its
 * eligibility check. CheckQuests routes named events to counter updates, or with empty input runs
 * CheckLevelCompleteQuests after a level. Skipped quests are held in myUser.questsOnHold under a
 * timestamp string, and QuestsOnHoldCount prunes expired holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Quests : MonoBehaviour {

	public int bannedCounter= 3;
	/// <summary>
	/// Cap on active quests used by setThreeActiveQuests; active quests past the third in list
	/// order are switched off.
	/// </summary>
	public const int numberOfActiveQuests = 3;
	public enum QuestsTypeEnum { rewind };
	/// <summary>
	/// Pool for pop_balls quests that ask for one ball type; GetRandomQuest picks an index
	/// uniformly from 0 to Count-1.
	/// </summary>
	public readonly List<string> Balls = new List<string>
	{
		"ball_yellow",
		"ball_red",
		"ball_blue",
		"ball_green",
		"ball_purple",
		"ball_orange",
		"ball_white",
		"ball_black",
		"ball_stone",
		"ball_gold",
		"ball_silver",
		"ball_gem",
	};
	public bool tempFlag;
	/// <summary>
	/// FillRewards reads spriteBoosters entries 0 to 6 and otherSprites entries 1, 6, 10, 11, 12
	/// and 13, so these arrays must be assigned with at least that many entries before the first
	/// FillRewards call.
	/// </summary>
	public Sprite[] spriteBalls;
	public Sprite[] spriteBoosters;
	public Sprite[] otherSprites;
	/// <summary>
	/// Static, so it is shared by every instance and built only once. Keys are the string forms of
	/// QuateLio.WokaRewards values, which are the enum member names.
	/// </summary>
	public static Dictionary<string, Sprite> rewards;
	
	public int useBoostersQuestIndex = -1;

	public bool showQuestsPopup;

	private static Quests _Instance;
	
	/// <summary>
	/// Lazily finds a Quests component already in the scene when Awake has not yet set _Instance.
	/// It builds the reward table before the object is kept across scene loads.
	/// </summary>
	public static Quests Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = GameObject.FindObjectOfType<Quests>();
				_Instance.FillRewards();
				DontDestroyOnLoad(_Instance.gameObject);
			}
			
			return _Instance;
		}
	}

	/// <summary>
	/// The first instance builds the reward table and becomes the singleton. Any later copy
	/// destroys its whole GameObject, so only one Quests survives scene changes.
	/// </summary>
	void Awake () {
		
		if(_Instance == null)
		{
			FillRewards();
			_Instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			if(this != _Instance)
			{
				Destroy (this.gameObject);
			}
		}
	}

	void FillRewards()
	{
		// Dictionary.Add throws on a duplicate key, and this guard keeps the table from being
		// filled twice.
		if (rewards == null) 
		{
			rewards = new Dictionary<string, Sprite>();
			rewards.Add (QuateLio.WokaRewards.Booster1 + "", spriteBoosters[0]);
			rewards.Add (QuateLio.WokaRewards.Booster2 + "", spriteBoosters[1]);
			rewards.Add (QuateLio.WokaRewards.Booster3 + "", spriteBoosters[2]);
			rewards.Add (QuateLio.WokaRewards.Booster4 + "", spriteBoosters[3]);
			rewards.Add (QuateLio.WokaRewards.Booster5 + "", spriteBoosters[4]);
			rewards.Add (QuateLio.WokaRewards.SuperBall1 + "", spriteBoosters[5]);
			rewards.Add (QuateLio.WokaRewards.SuperBall2 + "", spriteBoosters[6]);
			
			rewards.Add (QuateLio.WokaRewards.Gold + "", otherSprites[1]);
			rewards.Add (QuateLio.WokaRewards.Lives + "", otherSprites[6]);
			rewards.Add (QuateLio.WokaRewards.Refill + "", otherSprites[11]);
			rewards.Add (QuateLio.WokaRewards.InfinityLives + "", otherSprites[10]);
			rewards.Add (QuateLio.WokaRewards.InfinityArenaLives + "", otherSprites[12]);
			rewards.Add (QuateLio.WokaRewards.SurprisePackage + "", otherSprites[13]);
		}
	}

	/// <summary>
	/// Requires FillRewards to have run, otherwise rewards is null. An unknown key falls back to
	/// the "Gold" entry, which is the key that WokaRewards.Gold + "" produces.
	/// </summary>
	public static Sprite GetRewardSprite(string reward)
	{
		Sprite temp;
		
		if (rewards.TryGetValue (reward, out temp)) {
			return temp;
		} else {
			Debug.Log ("FAILED TO LOAD SPRITE. REWARD IS GOLD.");
			temp = rewards ["Gold"];
			return temp;
		}
	}

	/// <summary>
	/// Clears every banned flag, then counts active quests in list order. From the fourth active
	/// quest onward, every later quest, active or not, is reset. The counter keeps rising, so only
	/// the first three active quests stay. Example: with quests 0, 5, 9 and 20 active, index 20 and
	/// everything after it is reset. Afterwards one or two replacements are added when fewer than
	/// three were active.
	/// </summary>
	public void setThreeActiveQuests()
	{
		unBann(true);
		
		int tempCounter = 0;
		
		for(int i = 0; i < myUser.MyQuests.Count; i++)
		{
			if(myUser.MyQuests[i].isActive)
				tempCounter++;
			
			if(tempCounter > numberOfActiveQuests)
			{
				myUser.MyQuests[i].isActive = false;
				myUser.MyQuests[i].completed = false;
				myUser.MyQuests[i].completedCount = 0;
			}
		}
		// The empty catch swallows any exception from GetRandomQuest, so a failed pick leaves
		// fewer than three active quests instead of stopping the caller.
		if(tempCounter==2)
		{
			try
			{
				GetRandomQuest();
			}
			catch
			{
			}
		}
		else if(tempCounter==1)
		{
			try
			{
				GetRandomQuest();
				GetRandomQuest();
			}
			catch
			{
			}
		}
		else if(tempCounter==0)
		{
			// GetRandomQuest scans backward for an active quest to start from, so with none active
			// one quest is seeded first. In setDefaultQuests order, index 9 is the first
			// get_purple_stars quest.
			myUser.MyQuests[9].isActive = true;
			try
			{
				GetRandomQuest();
				GetRandomQuest();
			}
			catch
			{
			}
		}
	}
	
	/// <summary>
	/// With ban true it clears every flag. Otherwise it clears every flag only once at least
	/// Count-5 quests are banned, that is, when five or fewer remain unbanned. Example: the
	/// 51-quest default list resets at 46 banned.
	/// </summary>
	void unBann(bool ban = false)
	{
		if(ban)
		{
			for(int i = 0; i < myUser.MyQuests.Count; i++)
			{
				myUser.MyQuests[i].banned = false;
			}
		}
		else
		{
			int tempCounter = 0;
			
			for(int i = 0; i < myUser.MyQuests.Count; i++)
			{
				if(myUser.MyQuests[i].banned)
					tempCounter++;
			}
			if(tempCounter >= myUser.MyQuests.Count-5)
			{
				for(int i = 0; i < myUser.MyQuests.Count; i++)
				{
					myUser.MyQuests[i].banned = false;
				}
			}
		}
	}

	/// <summary>
	/// Advances index, wrapping to 0, while the quest there has the same questText as the quest at
	/// current. The loop runs at least once when both arguments are equal. Landing on an active or
	/// on-hold quest recurses from that quest, which skips its whole run of same-text entries. The
	/// loop then checks the text again against current's. Because setDefaultQuests groups same-text
	/// quests together, this moves to the first entry of a following quest type.
	/// </summary>
	int getNextQuestType(int index, int current)
	{
			while(myUser.MyQuests[index].questText.Equals(myUser.MyQuests[current].questText))
			{
					index++;
					if(index >= myUser.MyQuests.Count)
							index = 0;

					if(myUser.MyQuests[index].isActive || myUser.questsOnHold.ContainsKey(index))
					{
							index = getNextQuestType(index, index);
					}

			}

			return index;
	}

	/// <summary>
	/// Apart from the ball type of pop_balls, the pick is made by list position, not at random. It
	/// starts from index, or from the last active quest when index is 0, moves to the next quest
	/// type, and repeats until a type is eligible. It activates that quest and returns its index.
	/// </summary>
	int GetRandomQuest(Quest quest = null, int index = 0)
	{
		unBann(false);	

		// nadji indeks questa koji je bio aktivan, ali kada bih uzimao index ja sam ga vec setovao nazad na false
		int tempIndex = index;
		if(index == 0)
		{
				tempIndex = myUser.MyQuests.Count-1;

				// Scans backward from the end for the last active quest. At least one quest must
				// be active, otherwise the index drops below zero and the list access throws.
				for(;!myUser.MyQuests[tempIndex].isActive;tempIndex--);
		}

		tempIndex = getNextQuestType(tempIndex, tempIndex);
		
		bool tempBool = true;
		while(tempBool)
		{
			int tempInt = 0;
			tempInt ++;

			// Random.Range(0,2) with ints yields 0 or 1. An empty ballType means destroyed balls
			// of every type count, while 1 picks one entry from Balls.
			if(myUser.MyQuests[tempIndex].questText.Equals("pop_balls")) 
			{
				int tempBallIndex = UnityEngine.Random.Range(0,2);

				if(tempBallIndex==0)
				{
					myUser.MyQuests[tempIndex].ballType = string.Empty;
				}
				else if(tempBallIndex==1)
				{
					int tempInt2 = UnityEngine.Random.Range(0,Balls.Count);
					myUser.MyQuests[tempIndex].ballType = Balls[tempInt2];
				}
				myUser.MyQuests[tempIndex].completed = false;
				myUser.MyQuests[tempIndex].isActive = true;
				tempBool = false;
			}
			else if(myUser.MyQuests[tempIndex].questText.Equals("complete_levels") && myUser.MyQuests[tempIndex].questCount < MetaData.allLevels.Length - myUser.LevelsScores.Count)
			{
				myUser.MyQuests[tempIndex].completed = false;
				myUser.MyQuests[tempIndex].isActive = true;
				tempBool = false;
			}
			else if(myUser.MyQuests[tempIndex].questText.Equals("get_flowers")) 
			{
				myUser.MyQuests[tempIndex].completed = false;
				myUser.MyQuests[tempIndex].isActive = true;
				myUser.MyQuests[tempIndex].ballType = "ball_flower";
				tempBool = false;
			}
			else if(myUser.MyQuests[tempIndex].questText.Equals("get_3_stars_in_level") && myUser.MyQuests[tempIndex].questCount > myUser.LevelsScores.Count && myUser.MyQuests[tempIndex].questCount < myUser.LevelsScores.Count + 20)
			{
				myUser.MyQuests[tempIndex].completed = false;
				myUser.MyQuests[tempIndex].isActive = true;
				tempBool = false;
			}
			//get_3_stars_in_every_level_in_area
			else if(myUser.MyQuests[tempIndex].questText.Equals("get_3_stars_in_every_level_in_area")) 
			{
				bool tempBool2 = true;
				int areaCount = 0;
				int oldCount = 0, newCount = 0;

				CylevexDebug.Log("my passed levels: " + myUser.LevelsScores.Count);
				CylevexDebug.Log("all levels: " + MetaData.GetNumberOfAllLevels());

				int countItems = 0;
				//proveri da li je presao sve levele, ako jeste nadji sledecu oblast, u suprotnom idi do poslednje oblasti i nadji one levele u okviru te oblasti gde nije sve presao
				
				if(myUser.LevelsScores.Count == MetaData.GetNumberOfAllLevels())
				{
					// Every level has a score, so this picks the first area whose levels are not
					// all three-starred. If all are, areaCount ends at the last area.
					while(tempBool2 && areaCount < GameSettings.mapLevelParts.Count)
					{
						areaCount++;
						countItems = 0;
						if(areaCount < 2)
							oldCount = 0;
						else
							oldCount = GameSettings.mapLevelParts[areaCount-2];
						
						newCount = GameSettings.mapLevelParts[areaCount-1];
						
						//prosledi indeks levela 
						countItems = ThreeStarsAllLevels(oldCount, newCount);
						
						if(countItems != (newCount-oldCount))
						{
							myUser.MyQuests[tempIndex].completedCount = countItems;
							tempBool2 = false;
							break;
						}
					}
				}
				else
				{
					areaCount = 0; 
					CylevexDebug.Log("nije presao sve levele");
					// Picks the first area whose end exceeds the number of scored levels. Example:
					// with parts [20,45] and 30 scored, this is area 2, levels 20 to 44.
					for (int i = 0; i < GameSettings.mapLevelParts.Count; i++) 
					{
						areaCount++;
						if(myUser.LevelsScores.Count < GameSettings.mapLevelParts[i])
						{
							if(areaCount < 2)
								oldCount = 0;
							else
								oldCount = GameSettings.mapLevelParts[areaCount-2];
							
							newCount = GameSettings.mapLevelParts[areaCount-1];
							myUser.MyQuests[tempIndex].completedCount = ThreeStarsAllLevels(oldCount, newCount);
							break;
						}
						
					}
					
				}

				tempBool = false;
				myUser.MyQuests[tempIndex].completed = false;
				myUser.MyQuests[tempIndex].isActive = true;
				myUser.MyQuests[tempIndex].questCount = areaCount;
				myUser.MyQuests[tempIndex].rewardCount = 30;

			}
			else if(myUser.MyQuests[tempIndex].questText.Equals("use_boosters") || myUser.MyQuests[tempIndex].questText.Equals("spend_gold") || myUser.MyQuests[tempIndex].questText.Equals("get_purple_stars") || myUser.MyQuests[tempIndex].questText.Equals("use_rewinds") || myUser.MyQuests[tempIndex].questText.Equals("get_stars") || myUser.MyQuests[tempIndex].questText.Equals("send_lives"))
			{
				myUser.MyQuests[tempIndex].isActive = true;
				myUser.MyQuests[tempIndex].completed = false;
				tempBool = false;
			}
			else if(myUser.MyQuests[tempIndex].questText.Equals("connect_to_facebook") && myUser.FBID.Equals("0"))
			{
				myUser.MyQuests[tempIndex].isActive = true;
				myUser.MyQuests[tempIndex].completed = false;
				tempBool = false;
			}
			else
			{
				tempIndex = getNextQuestType(tempIndex, tempIndex);
			}
		}
		
		// The skipped quest is switched off only after the search. While the search runs it is
		// still active, so the backward scan can start from it.
		if(quest!=null)
		{
			quest.isActive = false;
		}
		
		return tempIndex;
	}
	
	/// <summary>
	/// Matches the reward string exactly, and unknown strings grant nothing. boosterType chooses
	/// the booster or super ball kind.
	/// </summary>
	public void GetReward(string reward, int rewardCount, int boosterType = 0)
	{
		
		if(reward.Equals("gold"))
		{		
			myUser.AddUserGold(rewardCount, "Quest", SingletoneAnalytics.EnumEventGoldWhereSpent.Quest);
			CylevexDebug.Log("Gold Added: " + rewardCount);
		}
		else if(reward.Equals("boosters"))
		{
			myUser.AddUserBooster(boosterType, rewardCount, SingletoneAnalytics.EnumEventBoosterGet.Quest);
			CylevexDebug.Log ("Boosters Type "+boosterType + "Added: " + rewardCount);
		}
		else if(reward.Equals("super_balls"))
		{
			myUser.AddUserSuperBall(boosterType, rewardCount, SingletoneAnalytics.EnumEventBoosterGet.Quest);
			CylevexDebug.Log ("SuperBalls Type "+boosterType + "Added: " + rewardCount);
		}
		else if(reward.Equals("lives"))
		{
			CylevexDebug.Log("test lives");
			var tempTimeNow = DateTime.Now;
			
			
			// One message per life. Each id adds i seconds to one timestamp, so every message in
			// the batch gets a distinct id.
			for (int i = 0; i < rewardCount; i++) 
			{
				var timeNow = tempTimeNow.AddSeconds(i).ToString();
				Message msg = new Message("daily_life","WokaWoka"+timeNow, "", Language.Get("free_life_received"));
				myUser.AddMessageToList(msg);
			}
		}
		else if(reward.Equals("infinityLives"))
		{
			myUser.SetInfinityLivesPlay (rewardCount);
		}
	}
	
	/// <summary>
	/// Grants the reward, then clears progress and marks the quest banned so setThreeActiveQuests
	/// or unBann can clear it later. isActive is left as it is.
	/// </summary>
	public void ClaimReward(Quest quest)
	{
		GetReward(quest.reward, quest.rewardCount, quest.boosterType);
		quest.completed = false;
		quest.banned = true;
		quest.completedCount = 0;   
	}
	
	public void SkipQuest(Quest quest)
	{
		quest.completed = false;
		quest.completedCount = 0;
		// The replacement's index goes on hold until 300 minutes after the latest existing hold,
		// or after now if none is later, so holds queue one after another. Example: with a hold
		// ending an hour from now, the new one ends six hours from now. Hold times are stored with
		// DateTime.ToString and parsed back with Convert.ToDateTime.
		int newIndex = GetRandomQuest(quest);
		myUser.questsOnHold.Add (newIndex, MaxQuestHoldTime().AddMinutes (300).ToString());
		SaveLoadData.Instance.SaveUserDataInstance("SkipQuest");
	}
	
	/// <summary>
	/// Replaces myUser.questsOnHold with a new dictionary that keeps only holds ending after now,
	/// and returns how many remain.
	/// </summary>
	public int QuestsOnHoldCount() { 
		var tempDict = new Dictionary<int, string>();
		foreach(KeyValuePair<int, string> pair in myUser.questsOnHold)
		{
			if (DateTime.Now < Convert.ToDateTime(pair.Value))
			{
				tempDict.Add (pair.Key, pair.Value);
			}
		}
		myUser.questsOnHold = tempDict;
		return tempDict.Count;   
	}
	
	/// <summary>
	/// Returns the index of the hold that ends first, or 0 when there are no holds, which matches a
	/// real quest index.
	/// </summary>
	public int MinQuestHoldTime()
	{
		DateTime minT = DateTime.MaxValue;
		int questIndex = 0;
		foreach(KeyValuePair<int, string> pair in myUser.questsOnHold)
		{
			DateTime tempTime = Convert.ToDateTime(pair.Value);
			if (tempTime < minT) {
				minT = tempTime;
				questIndex = pair.Key;
			}
		}
		
		return questIndex;   
	}
	
	//Nadji Quest koji ce da bude zadnji koji ce biti otkljucan
	DateTime MaxQuestHoldTime()
	{
		// Starting from now means the result is never earlier than the current time, even when
		// every hold has expired.
		DateTime maxT = DateTime.Now;
		foreach(KeyValuePair<int, string> pair in myUser.questsOnHold)
		{
			DateTime tempTime = Convert.ToDateTime(pair.Value);
			if (tempTime > maxT) {
				maxT = tempTime;
			} 
		}
		
		return maxT;  
	}

	void ShowQuestPopup()
	{
		Map.showQuestsPopup = true;
	}
	
	
	/// <summary>
	/// Does nothing until the player has at least questUnlockLevel scored levels. A named input
	/// advances the matching active quests that are neither on hold nor completed. gold and lives
	/// add amount, and the other inputs add 1. Each completion raises the popup flag.
	/// </summary>
	public void CheckQuests(string input = "", int amount = 0)
	{
		if (myUser.LevelsScores.Count >= GameSettings.questUnlockLevel) 
		{
			CylevexDebug.Log ("u pozivu check quests");
			if (!input.Equals (string.Empty)) {
				for (int i = 0; i < myUser.MyQuests.Count; i++) {
					if (myUser.MyQuests[i].isActive && !myUser.questsOnHold.ContainsKey (i)) {

						if (myUser.MyQuests [i].questText.Equals ("spend_gold") && input.Equals ("gold") && !myUser.MyQuests [i].completed) {
							myUser.MyQuests [i].completedCount += amount;
							if (myUser.MyQuests [i].completedCount >= myUser.MyQuests [i].questCount && !myUser.MyQuests [i].completed) {
								myUser.MyQuests [i].completed = true;
								ShowQuestPopup();
							}
						} else if (myUser.MyQuests [i].questText.Equals ("use_boosters") && input.Equals ("boosters") && !myUser.MyQuests [i].completed) {
							myUser.MyQuests [i].completedCount+= 1;                   
							if (myUser.MyQuests [i].completedCount >= myUser.MyQuests [i].questCount && !myUser.MyQuests [i].completed) {
								myUser.MyQuests [i].completed = true;
								ShowQuestPopup();
							}
						} else if (myUser.MyQuests [i].questText.Equals ("connect_to_facebook") && input.Equals ("facebook") && !myUser.MyQuests [i].completed) {
							myUser.MyQuests [i].completedCount+= 1;                   
							if (myUser.MyQuests [i].completedCount >= myUser.MyQuests [i].questCount && !myUser.MyQuests [i].completed) {
								myUser.MyQuests [i].completed = true;
								ShowQuestPopup();
							}
						} else if (myUser.MyQuests [i].questText.Equals ("send_lives") && input.Equals ("lives") && !myUser.MyQuests [i].completed) {
							myUser.MyQuests [i].completedCount+= amount;                   
							if (myUser.MyQuests [i].completedCount >= myUser.MyQuests [i].questCount && !myUser.MyQuests [i].completed) {
								myUser.MyQuests [i].completed = true;
								ShowQuestPopup();
							}
						} else if (myUser.MyQuests [i].questText.Equals ("get_purple_stars") && input.Equals ("purple_stars") && !myUser.MyQuests [i].completed) {
							myUser.MyQuests [i].completedCount+= 1;                   
							if (myUser.MyQuests [i].completedCount >= myUser.MyQuests [i].questCount && !myUser.MyQuests [i].completed) {
								myUser.MyQuests [i].completed = true;
								ShowQuestPopup();
							}
						} else if (myUser.MyQuests [i].questText.Equals ("use_rewinds") && input.Equals ("rewind") && !myUser.MyQuests [i].completed) {
							myUser.MyQuests [i].completedCount += 1;                   
							if (myUser.MyQuests [i].completedCount >= myUser.MyQuests [i].questCount && !myUser.MyQuests [i].completed) {
								myUser.MyQuests [i].completed = true;
								ShowQuestPopup();
							}
						} else if (myUser.MyQuests [i].questText.Equals ("complete_levels") && input.Equals ("levelCompleted") && !myUser.MyQuests [i].completed) {
							myUser.MyQuests [i].completedCount++;
							if (myUser.MyQuests [i].completedCount >= myUser.MyQuests [i].questCount) {
								myUser.MyQuests [i].completed = true;
							
								ShowQuestPopup();
							}
						}
					}
				}
			} else {
				CheckLevelCompleteQuests ();
			}
		}
	}

	/// <summary>
	/// Reads the live level result from Main.instance, so it runs after a level ends. The star
	/// counting compares against the stored best score, so the stored score must not yet include
	/// this play.
	/// </summary>
	void CheckLevelCompleteQuests()
	{
		CylevexDebug.Log ("u pozivu CheckLevelCompleteQuests");
		for (int i = 0; i < myUser.MyQuests.Count; i++) {
			if (!myUser.questsOnHold.ContainsKey (i)) {
				if (myUser.MyQuests [i].isActive && myUser.MyQuests [i].questText.Equals ("get_stars") && !myUser.MyQuests [i].completed) {
					// && binds tighter than ||, so this reads as (in the arena with no arena
					// score) or no stored level score. In that case every star reached counts.
					if (SceneArena.inArenaFlag && !myUser.arena.arenaScores.ContainsKey (MetaData.currentArenaLevel + 1) || !myUser.LevelsScores.ContainsKey (MetaData.currentLevel + 1)) {
						for (int j = 0; j < 3; j++) {
							if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars [j]) {
								myUser.MyQuests [i].completedCount += 1;
							}
						}
					} else {
						// Counts only stars newly crossed. Example: with thresholds 1000, 2000 and
						// 3000, a stored 1500 and a score of 3200, two stars are added.
						for (int j = 0; j < 3; j++) {
							if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars [j] && myUser.LevelsScores [MetaData.currentLevel + 1] < MetaData.scoreStars [j]) {
								myUser.MyQuests [i].completedCount += 1;
							}
						}
					}                   
					if (myUser.MyQuests [i].completedCount >= myUser.MyQuests [i].questCount) {
						myUser.MyQuests [i].completed = true;
						ShowQuestPopup();
					}
				} else if (myUser.MyQuests [i].isActive && myUser.MyQuests [i].questText.Equals ("get_3_stars_in_level") && !SceneArena.inArenaFlag && myUser.MyQuests [i].questCount - 1 == MetaData.currentLevel && !myUser.MyQuests [i].completed) {
					int temp = 0;
					for (int j = 0; j < 3; j++) {
						if (Main.instance.scoreInCurrentLevel >= MetaData.scoreStars [j]) {
							temp++; 
						}
					}
                
					if (temp > myUser.MyQuests [i].completedCount) {
						myUser.MyQuests [i].completedCount = temp;
					}
					if (myUser.MyQuests [i].completedCount >= 3) {
						myUser.MyQuests [i].completed = true;
						ShowQuestPopup();
					}
				} else if (myUser.MyQuests [i].isActive && myUser.MyQuests [i].questText.Equals ("get_3_stars_in_every_level_in_area") && !SceneArena.inArenaFlag && !myUser.MyQuests [i].completed) {
					// Checks only while the current level lies inside the quest's area. Example:
					// with parts [20,45] and questCount 2, the range is 20 to 44 and the quest
					// completes when all 25 levels have three stars.
					int maxValue = GameSettings.mapLevelParts [myUser.MyQuests [i].questCount - 1];
					int oldValue = 0;
                
					if (myUser.MyQuests [i].questCount != 1)
						oldValue = GameSettings.mapLevelParts [myUser.MyQuests [i].questCount - 2];
					
					if (MetaData.currentLevel < maxValue && MetaData.currentLevel >= oldValue) {
						int countItems = 0;
						CylevexDebug.Log ("usao u proveru QUESTA");
						countItems = ThreeStarsAllLevels (oldValue, maxValue, MetaData.currentLevel);
						
						if (countItems == (maxValue - oldValue)) {
							CylevexDebug.Log ("quest AREA je gotov!");
							myUser.MyQuests [i].completed = true;
							ShowQuestPopup();
						}
                    
						myUser.MyQuests [i].completedCount = countItems;
					}
				} else if (myUser.MyQuests [i].isActive && myUser.MyQuests [i].questText.Equals ("pop_balls") && !myUser.MyQuests [i].completed) {
					if (!myUser.MyQuests [i].ballType.Equals (string.Empty)) {
						if (Main.instance.destroyedBallByType.ContainsKey (myUser.MyQuests [i].ballType))
							myUser.MyQuests [i].completedCount += Main.instance.destroyedBallByType [myUser.MyQuests [i].ballType];
					} else {
						// An empty ballType sums the destroyed balls of every type from this
						// level.
						for (int k = 0; k < Main.instance.destroyedBallByType.Count; k++) {
							myUser.MyQuests [i].completedCount += Main.instance.destroyedBallByType.ElementAt (k).Value;
						}
					}
					if (myUser.MyQuests [i].completedCount >= myUser.MyQuests [i].questCount) {
						CylevexDebug.Log ("zavrsio sam quest, setujem flag");
						myUser.MyQuests [i].completed = true;
						ShowQuestPopup();
					}
				} else if (myUser.MyQuests [i].isActive && myUser.MyQuests [i].questText.Equals ("get_flowers") && !myUser.MyQuests [i].completed) {
					if (Main.instance.destroyedBallByType.ContainsKey (myUser.MyQuests [i].ballType)) {
						myUser.MyQuests [i].completedCount += Main.instance.destroyedBallByType [myUser.MyQuests [i].ballType];
					}
					if (myUser.MyQuests [i].completedCount >= myUser.MyQuests [i].questCount) {
						myUser.MyQuests [i].completed = true;
						ShowQuestPopup();
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts levels with index k from start up to end, not including end, whose score reaches the
	/// third star threshold of allLevels[k]. LevelsScores is keyed k+1, and a missing score counts
	/// as 0. A nonzero currentLevel uses the better of the stored and live score for that level, so
	/// level index 0 never gets the live score.
	/// </summary>
	int ThreeStarsAllLevels(int startAreaLevel, int endAreaLevel, int currentLevel = 0)
	{
		CylevexDebug.Log ("ThreeStarsAllLevels");
		CylevexDebug.Log ("MetaData.currentLevel = " + MetaData.currentLevel);
		CylevexDebug.Log ("startAreaLevel = " + startAreaLevel);
		CylevexDebug.Log ("endAreaLevel = " + endAreaLevel);
		int threeStarCount = 0;

		for (int k = startAreaLevel; k < endAreaLevel; k++) {
			CylevexDebug.Log ("k = " + k);
			int score = 0;
			if (currentLevel != 0 && k == currentLevel) {
				int tempScore = 0;
				myUser.LevelsScores.TryGetValue (k + 1, out tempScore);   
				if (Main.instance.scoreInCurrentLevel > tempScore) {
					score = Main.instance.scoreInCurrentLevel;   
				} else {
					score = tempScore;
				}
                    
			} else {
				myUser.LevelsScores.TryGetValue (k + 1, out score);                 
			}

			if (score < MetaData.allLevels [k].scoreStars [2]) {
				CylevexDebug.Log ("nivo " + (k + 1) + " nema 3 stars");
			} else {
				threeStarCount++;
			}
		}

		return threeStarCount;
	}
	
	/// <summary>
	/// Quests of the same text stay together in this list, which getNextQuestType relies on to jump
	/// between types. Indexes used elsewhere, such as 9, refer to this order.
	/// </summary>
	public List<Quest> setDefaultQuests()
	{
		CylevexDebug.Log ("uzimam default questove");
		return new List<Quest>
		{
			new Quest("pop_balls", 100, 0, string.Empty, false, "boosters", 1, 4, true, false),
			new Quest("pop_balls", 500, 0, string.Empty, false, "boosters", 1, 3, false, false),
			new Quest("pop_balls", 1000, 0, string.Empty, false, "boosters", 1, 0, false, false),
			new Quest("pop_balls", 5000, 0, string.Empty, false, "boosters", 1, 1, false, false),
			new Quest("pop_balls", 10000, 0, string.Empty, false, "boosters", 2, 2, false, false),

			new Quest("complete_levels", 5, 0, string.Empty, false, "gold", 2, 0, true, false),
			new Quest("complete_levels", 10, 0, string.Empty, false, "gold", 5, 0, false, false),
			new Quest("complete_levels", 50, 0, string.Empty, false, "gold", 10, 0, false, false),
			new Quest("complete_levels", 100, 0, string.Empty, false, "gold", 20, 0, false, false),
			
			new Quest("get_purple_stars", 5, 0, string.Empty, false, "lives", 1, 0, true, false),
			new Quest("get_purple_stars", 10, 0, string.Empty, false, "infinityLives", 1800, 0, false, false),
			new Quest("get_purple_stars", 20, 0, string.Empty, false, "infinityLives", 3600, 0, false, false),

			new Quest("use_boosters", 5, 0, string.Empty, false, "gold", 2, 0, false, false),
			new Quest("use_boosters", 10, 0, string.Empty, false, "gold", 5, 0, false, false),
			new Quest("use_boosters", 20, 0, string.Empty, false, "gold", 10, 0, false, false),
			new Quest("use_boosters", 50, 0, string.Empty, false, "gold", 15, 0, false, false),

			new Quest("spend_gold", 10, 0, string.Empty, false, "super_balls", 1, 0, false, false),
			new Quest("spend_gold", 25, 0, string.Empty, false, "super_balls", 1, 1, false, false),
			new Quest("spend_gold", 50, 0, string.Empty, false, "boosters", 2, 0, false, false),
			new Quest("spend_gold", 100, 0, string.Empty, false, "boosters", 2, 2, false, false),

			new Quest("use_rewinds", 5, 0, string.Empty, false, "gold", 5, 0, false, false),
			new Quest("use_rewinds", 10, 0, string.Empty, false, "gold", 10, 0, false, false),
			new Quest("use_rewinds", 20, 0, string.Empty, false, "gold", 15, 0, false, false),

			new Quest("get_flowers", 5, 0, string.Empty, false, "super_balls", 1, 0, false, false),
			new Quest("get_flowers", 20, 0, string.Empty, false, "super_balls", 1, 1, false, false),
			new Quest("get_flowers", 50, 0, string.Empty, false, "super_balls", 2, 0, false, false),

			new Quest("get_stars", 10, 0, string.Empty, false, "lives", 1, 0, false, false),
			new Quest("get_stars", 20, 0, string.Empty, false, "lives", 1, 0, false, false),
			new Quest("get_stars", 50, 0, string.Empty, false, "lives", 2, 0, false, false),
			new Quest("get_stars", 100, 0, string.Empty, false, "lives", 3, 0, false, false),

			new Quest("send_lives", 10, 0, string.Empty, false, "boosters", 1, 4, false, false),
			new Quest("send_lives", 50, 0, string.Empty, false, "boosters", 1, 3, false, false),
			new Quest("send_lives", 100, 0, string.Empty, false, "boosters", 1, 2, false, false),

			new Quest("get_3_stars_in_level", 25, 0, string.Empty, false, "boosters", 1, 4, false, false),
			new Quest("get_3_stars_in_level", 50, 0, string.Empty, false, "boosters", 1, 3, false, false),
			new Quest("get_3_stars_in_level", 75, 0, string.Empty, false, "boosters", 1, 0, false, false),
			new Quest("get_3_stars_in_level", 100, 0, string.Empty, false, "boosters", 1, 1, false, false),
			new Quest("get_3_stars_in_level", 125, 0, string.Empty, false, "boosters", 1, 2, false, false),
			new Quest("get_3_stars_in_level", 150, 0, string.Empty, false, "boosters", 2, 4, false, false),
			new Quest("get_3_stars_in_level", 175, 0, string.Empty, false, "boosters", 2, 3, false, false),
			new Quest("get_3_stars_in_level", 200, 0, string.Empty, false, "boosters", 2, 0, false, false),
			new Quest("get_3_stars_in_level", 225, 0, string.Empty, false, "boosters", 2, 1, false, false),
			new Quest("get_3_stars_in_level", 250, 0, string.Empty, false, "boosters", 2, 1, false, false),
			new Quest("get_3_stars_in_level", 275, 0, string.Empty, false, "boosters", 2, 1, false, false),
			new Quest("get_3_stars_in_level", 300, 0, string.Empty, false, "boosters", 2, 1, false, false),
			new Quest("get_3_stars_in_level", 325, 0, string.Empty, false, "boosters", 2, 1, false, false),
			new Quest("get_3_stars_in_level", 350, 0, string.Empty, false, "boosters", 2, 1, false, false),
			new Quest("get_3_stars_in_level", 375, 0, string.Empty, false, "boosters", 2, 1, false, false),
			new Quest("get_3_stars_in_level", 400, 0, string.Empty, false, "boosters", 2, 1, false, false),

			new Quest("get_3_stars_in_every_level_in_area", 1, 0, string.Empty, false, "gold", 30, 0, false, false),
			
			new Quest("connect_to_facebook", 1, 0, string.Empty, false, "gold", 10, 0, false, false)
		};

	}

	/// <summary>
	/// ClaimReward clears completed, so this counts completed quests that have not yet been
	/// claimed.
	/// </summary>
	public int CompletedQuestsCount() { 
		int tempCounter = 0;
		foreach(Quest quest in myUser.MyQuests)
		{
			if(quest.completed)
				tempCounter ++;
		}
		return tempCounter;   
	}
}
