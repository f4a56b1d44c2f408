/*
 * Builds and ranks a leaderboard of the player's and app-using friends' scores for one level,
 * using normal or arena scores depending on the arena flag. Each score becomes a row cloned from a
 * prefab and named after the user's FBID, and rows that already exist are found by that name and
 * skipped. When rows were added, the scores and a "My Previous Score" marker are sorted, the
 * player's new rank is compared with the old one, and the rows are reordered. If the rank improved
 * after a completed level, the row just below the player is placed above it and Update animates
 * the two swapping places.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HighscoreInPopup : MonoBehaviour
{
	/// <summary>
	/// Zero-based; every lookup uses levelNum + 1 as the level key.
	/// </summary>
	public int levelNum;

	/// <summary>
	/// Counts rows created since StartHighscoreChecking reset it.
	/// </summary>
	private int highScoreCounter;

	private List<GameObject> highscoreFriendList;

	/// <summary>
	/// Set when a call adds rows and cleared at the end of SetHighScoreList, so the list is only
	/// re-sorted when something new appeared.
	/// </summary>
	private bool changeInHighScoreList;

	public GameObject prefabHighscoreFriendField;

	public GameObject rootFriendsFields;

	public GameObject inviteButton;

	public GameObject connectButtonList;

	public GameObject meForSwaping;

	public GameObject friendForSwaping;

	public bool swapPositions;

	public bool LevelComplete;

	/// <summary>
	/// Score shown as the "My Previous Score" marker when ranks are compared.
	/// </summary>
	public int prevScore;

	/// <summary>
	/// Set by compareMyRank and used to scroll the list when no swap animation runs.
	/// </summary>
	public int prevRank;

	public bool doAnimation;

	/// <summary>
	/// Moves each row's first child toward the other row's position at 1.2 units per second until
	/// the player's visual reaches the friend's slot. The rows' own transforms stay put.
	/// </summary>
	public void Update()
	{
		if (swapPositions && doAnimation)
		{
			float num = 1.2f * Time.deltaTime;
			meForSwaping.transform.GetChild(0).position = Vector3.MoveTowards(meForSwaping.transform.GetChild(0).position, friendForSwaping.transform.position, num);
			friendForSwaping.transform.GetChild(0).position = Vector3.MoveTowards(friendForSwaping.transform.GetChild(0).position, meForSwaping.transform.position, num);
			Scale(resetScale: false);
			if (meForSwaping.transform.GetChild(0).position == friendForSwaping.transform.position)
			{
				doAnimation = false;
				Scale(resetScale: true);
			}
		}
	}

	/// <summary>
	/// Grows the player's visual while it is more than half the rows' distance from the friend's
	/// slot. Past the midpoint it shrinks while its x scale is at least 1, giving a pop during the
	/// swap. resetScale forces scale 1 at the end.
	/// </summary>
	public void Scale(bool resetScale)
	{
		float num = Vector3.Distance(meForSwaping.transform.position, friendForSwaping.transform.position);
		float num2 = Vector3.Distance(meForSwaping.transform.GetChild(0).position, friendForSwaping.transform.position);
		if (num2 > num / 2f)
		{
			meForSwaping.transform.GetChild(0).localScale += new Vector3(1f, 1f, 1f) * Time.deltaTime * 2f;
		}
		else if (num2 < num / 2f && meForSwaping.transform.GetChild(0).localScale.x >= 1f)
		{
			meForSwaping.transform.GetChild(0).localScale -= new Vector3(1f, 1f, 1f) * Time.deltaTime * 2f;
		}
		if (resetScale)
		{
			meForSwaping.transform.GetChild(0).localScale = new Vector3(1f, 1f, 1f);
		}
	}

	/// <summary>
	/// CheckFbInPlay already builds the list once and the coroutine rebuilds it every second. Rows
	/// that already exist are skipped, so the repeated calls add only newly available scores.
	/// </summary>
	public void StartHighscoreChecking()
	{
		CheckFbInPlay(levelNum + 1);
		CheckFbLoginInPlayCoroutine(levelNum + 1);
		highScoreCounter = 0;
		SetHighScoreList(levelNum + 1);
	}

	public void CheckFbInPlay(int level)
	{
		if (SingletoneFacebook.fbInstance.IsFbLoggedIn())
		{
			if (inviteButton != null)
			{
				inviteButton.SetActive(value: true);
			}
			if (connectButtonList != null)
			{
				connectButtonList.SetActive(value: false);
			}
		}
		else
		{
			if (inviteButton != null)
			{
				inviteButton.SetActive(value: false);
			}
			if (connectButtonList != null)
			{
				connectButtonList.SetActive(value: true);
			}
		}
		SetHighScoreList(level);
	}

	private IEnumerator FbCoroutineInPlay(int level)
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			CheckFbInPlay(level);
		}
	}

	public void CheckFbLoginInPlayCoroutine(int level)
	{
		StartCoroutine(FbCoroutineInPlay(level));
	}

	public void SetHighScoreList(int level)
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		// The score table is keyed by level; a user with no entry for the level gets no row.
		dictionary = ((!SceneArena.inArenaFlag) ? myUser.LevelsScores : myUser.arena.arenaScores);
		if (highscoreFriendList == null)
		{
			highscoreFriendList = new List<GameObject>();
		}
		if (GameObject.Find(myUser.FBID) == null && dictionary.ContainsKey(level))
		{
			highScoreCounter++;
			GameObject playerRow = UnityEngine.Object.Instantiate(prefabHighscoreFriendField);
			playerRow.name = myUser.FBID;
			playerRow.transform.SetParent(rootFriendsFields.transform);
			playerRow.transform.localScale = new Vector3(1f, 1f, 1f);
			playerRow.transform.localPosition = new Vector3(0f, 0f, 0f);
			// Row layout used throughout: child 0 holds the avatar under child 1, the score text
			// at child 2, the name at child 3 and the rank text at child 5.
			playerRow.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = dictionary[level].ToString();
			playerRow.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = Language.Get("player_me");
			playerRow.transform.GetChild(0).GetChild(1).transform.GetChild(0)
				.GetComponent<Image>().sprite = myUser.FBProfileImage;
			highscoreFriendList.Add(playerRow);
			changeInHighScoreList = true;
		}
		if (myUser.ListFBUFrindsUsingApp != null)
		{
			foreach (FBUser friend in myUser.ListFBUFrindsUsingApp)
			{
				dictionary = ((!SceneArena.inArenaFlag) ? friend.LevelsScores : friend.ArenaScores);
				bool flag = dictionary.ContainsKey(level);
				if (GameObject.Find(friend.FBID) != null || !flag)
				{
					continue;
				}
				highScoreCounter++;
				GameObject friendRow = UnityEngine.Object.Instantiate(prefabHighscoreFriendField);
				friendRow.name = friend.FBID;
				friendRow.transform.SetParent(rootFriendsFields.transform);
				friendRow.transform.localScale = new Vector3(1f, 1f, 1f);
				friendRow.transform.localPosition = new Vector3(0f, 0f, 0f);
				friendRow.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = dictionary[level].ToString();
				friendRow.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = friend.FBName;
				friendRow.transform.GetChild(0).GetChild(1).transform.GetChild(0)
					.GetComponent<Image>().sprite = friend.ProfilePictureSprite;
				highscoreFriendList.Add(friendRow);
				changeInHighScoreList = true;
			}
		}
		if (changeInHighScoreList)
		{
			CylevexDebug.Log("sortiranje pocinje!");
			Dictionary<int, FBUser> dictionary2 = new Dictionary<int, FBUser>();
			for (int i = 0; i < highscoreFriendList.Count; i++)
			{
				// Each record carries the row's score text in its first constructor argument and
				// the row name in its second. The later code reads these back through FBID and
				// FBName.
				FBUser value = new FBUser(highscoreFriendList[i].transform.GetChild(0).GetChild(2).GetComponent<Text>()
					.text, highscoreFriendList[i].name, string.Empty, accepted: true, null, null, null);
				dictionary2.Add(i, value);
			}
			// Keyed after the real rows so its key does not clash; its name matches no row, so
			// SetHighscoreList places no row for it.
			FBUser value2 = new FBUser(prevScore.ToString(), "My Previous Score", string.Empty, accepted: true, null, null, null);
			dictionary2.Add(highscoreFriendList.Count, value2);
			// Convert.ToInt32 throws if any score text is not an integer. The ordered query is
			// lazy and is enumerated again in both compareMyRank and SetHighscoreList.
			IOrderedEnumerable<KeyValuePair<int, FBUser>> sortedDict = (from entry in dictionary2
				orderby Convert.ToInt32(entry.Value.FBID) descending
				select entry);
			CylevexDebug.Log("proverava rank");
			doAnimation = compareMyRank(highscoreFriendList, sortedDict, level);
			CylevexDebug.Log("doAnimation = " + doAnimation);
			if (doAnimation)
			{
				// Placeholder objects; SetHighscoreList replaces them with the real rows when
				// LevelComplete is set.
				meForSwaping = new GameObject();
				friendForSwaping = new GameObject();
			}
			SetHighscoreList(highscoreFriendList, sortedDict);
		}
		changeInHighScoreList = false;
	}

	/// <summary>
	/// Returns true only when the player's new rank is strictly better than the rank of the
	/// previous-score marker. Example: the player has 500, a friend 400 and the previous score is
	/// 300, so the player is rank 1 and the marker rank 2, which returns true. A previous score
	/// equal to the new one sorts after it, because the sort keeps insertion order for ties, and
	/// gets the same rank, so the method returns false.
	/// </summary>
	public bool compareMyRank(List<GameObject> highscoreFriendList, IOrderedEnumerable<KeyValuePair<int, FBUser>> sortedDict, int level)
	{
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		string text = string.Empty;
		string text2 = string.Empty;
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		dictionary = ((!SceneArena.inArenaFlag) ? myUser.LevelsScores : myUser.arena.arenaScores);
		if (dictionary.ContainsKey(level))
		{
			text = dictionary[level].ToString();
			text2 = myUser.FBID;
		}
		foreach (KeyValuePair<int, FBUser> item in sortedDict)
		{
			// The player's entry is found by matching both score text and FBID. The counter num
			// only counts other entries, so the player and the marker each take num + 1.
			if (text == item.Value.FBID.ToString() && text2 == item.Value.FBName.ToString())
			{
				num3 = num + 1;
				CylevexDebug.Log("my new rank is: " + num3);
			}
			else if (item.Value.FBName == "My Previous Score")
			{
				num2 = num + 1;
				// Holds the player's rank as it stands when the marker is reached: 0 if the marker
				// sorts ahead of the player, otherwise the player's new rank.
				prevRank = num3;
				CylevexDebug.Log("my previous rank is: " + num2);
			}
			else
			{
				num++;
			}
		}
		if (num3 < num2 && num3 != 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Walks the sorted records, finds each one's row by score text and name, writes its rank into
	/// child 5 and sets its sibling index. Then it scrolls so the player's row is in view.
	/// </summary>
	public void SetHighscoreList(List<GameObject> highscoreFriendList, IOrderedEnumerable<KeyValuePair<int, FBUser>> sortedDict)
	{
		bool flag = false;
		int num = 0;
		int num2 = 0;
		if (LevelComplete && doAnimation)
		{
			foreach (KeyValuePair<int, FBUser> item in sortedDict)
			{
				for (int i = 0; i < highscoreFriendList.Count; i++)
				{
					if (highscoreFriendList[i].transform.GetChild(0).GetChild(2).GetComponent<Text>()
						.text != item.Value.FBID.ToString() || !(highscoreFriendList[i].name == item.Value.FBName.ToString()))
					{
						continue;
					}
					// Example: the player is third (num 2), so its rank text is 3 and its index 2.
					// The next row gets rank text 4 but index 2, which puts it above the player
					// until Update swaps their visuals.
					if (myUser.FBID == item.Value.FBName.ToString())
					{
						CylevexDebug.Log("ja");
						meForSwaping = highscoreFriendList[i].transform.gameObject;
						num2 = num + 1;
						highscoreFriendList[i].transform.GetChild(0).GetChild(5).GetComponent<Text>()
							.text = (num + 1).ToString();
						highscoreFriendList[i].transform.SetSiblingIndex(num);
						num++;
						flag = true;
					}
					else if (!flag)
					{
						CylevexDebug.Log("ne ja");
						highscoreFriendList[i].transform.GetChild(0).GetChild(5).GetComponent<Text>()
							.text = (num + 1).ToString();
						highscoreFriendList[i].transform.SetSiblingIndex(num);
						num++;
					}
					else
					{
						CylevexDebug.Log("posle mene");
						friendForSwaping = highscoreFriendList[i].transform.gameObject;
						highscoreFriendList[i].transform.GetChild(0).GetChild(5).GetComponent<Text>()
							.text = (num + 1).ToString();
						highscoreFriendList[i].transform.SetSiblingIndex(num - 1);
						num++;
						flag = false;
					}
					break;
				}
			}
			// Scroll position from the new rank, where 1 is the top: rank 3 of 10 rows gives 0.7,
			// and values above 0.9 snap to the top.
			float num3 = 1f - (float)num2 / (float)num;
			if ((double)num3 > 0.9)
			{
				num3 = 1f;
			}
			base.transform.GetChild(3).GetComponent<ScrollRect>().verticalNormalizedPosition = num3;
		}
		else
		{
			foreach (KeyValuePair<int, FBUser> item2 in sortedDict)
			{
				for (int j = 0; j < highscoreFriendList.Count; j++)
				{
					if (!(highscoreFriendList[j].transform.GetChild(0).GetChild(2).GetComponent<Text>()
							.text == item2.Value.FBID.ToString()) || !(highscoreFriendList[j].name == item2.Value.FBName.ToString()))
					{
						continue;
					}
					highscoreFriendList[j].transform.GetChild(0).GetChild(5).GetComponent<Text>()
						.text = (num + 1).ToString();
					highscoreFriendList[j].transform.SetSiblingIndex(num);
					num++;
					break;
				}
			}
			// Same scroll rule, but it uses prevRank, which can be 0 and then scrolls to the top.
			float num4 = 1f - (float)prevRank / (float)num;
			if ((double)num4 > 0.9)
			{
				num4 = 1f;
			}
			base.transform.GetChild(3).GetComponent<ScrollRect>().verticalNormalizedPosition = num4;
		}
	}

	public void ConnectToFB()
	{
		SingletoneFacebook.fbInstance.CallFBLoginAndroid();
	}

	public void ShowSendLivesPopup()
	{
		// Both this and InviteFriends open the friend invite when online; otherwise they show the
		// no-connection message at font size 50.
		if (Loading.CheckInternetConnectivity())
		{
			SingletoneFacebook.fbInstance.MobileInviteFriends();
		}
		else
		{
			SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
		}
	}

	public void InviteFriends()
	{
		if (Loading.CheckInternetConnectivity())
		{
			SingletoneFacebook.fbInstance.MobileInviteFriends();
		}
		else
		{
			SingletonePopupMain.Instance.ShowInfoPopup(Language.Get("internet_issue"), Language.Get("no_internet_connection"), 50);
		}
	}
}
