/*
 * Builds the world and friends leaderboards as rows of prefabPlayerBox whenever the popup is
 * shown, then plays the in animation. The world list shows up to six entries from the loaded
 * leaderboard, with the current user inserted at their own rank, plus a percentage row when that
 * rank is past six. The friends list ranks the user against app-using friends by total XP.
 * friendsDisplayer records which list is visible, so each tab switches only once and flips the
 * card background horizontally.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class LeaderboardPopup : Popup
{
    public Animator animator;
    public Button buttonWorldRank;
    public Button buttonFriendRank;
    public Image cardsBg;

    public GameObject prefabPlayerBox;
    public Sprite[] rankSprites;

    public GameObject rankingFriends;
    public GameObject rankingFriendsRoot;
    public GameObject rankingWorld;
    /// <summary>
    /// True while the friends list is showing; both tab handlers check it, so repeated taps do
    /// nothing.
    /// </summary>
    private bool friendsDisplayer = true;
    public void OnShow()
    {
        SetAllData();
    }

    private void SetAllData()
    {
        // The user's XP is read once and passed to both builders, so both lists show the same
        // value.
        int xp = myUser.GetXPForUser();
        SetWorldLeaderboard(xp);
        SetFriendLeaderboard(xp);

        animator.Play("Popup_template_in");
    }

    public void btnShowFriendsLB()
    {
        if (friendsDisplayer == false)
        {
            rankingWorld.SetActive(false);
            rankingFriends.SetActive(true);
            cardsBg.gameObject.transform.localScale = new Vector3(1, cardsBg.gameObject.transform.localScale.y, 1);
            friendsDisplayer = true;
        }
    }

    public void btnShowWorldLB()
    {
        if (friendsDisplayer == true)
        {
            rankingFriends.SetActive(false);
            rankingWorld.SetActive(true);
            cardsBg.gameObject.transform.localScale = new Vector3(-1, cardsBg.gameObject.transform.localScale.y, 1);
            friendsDisplayer = false;
        }
    }

    /// <summary>
    /// Walks the loaded players in list order and numbers rows by count. At the player whose rank
    /// equals the user's rank, it adds the user's row and then that player one place lower,
    /// stopping at six rows. Example: with ranks 1, 2, 3... and the user at rank 3, the rows are
    /// players 1 and 2, the user as 3, the rank-3 player as 4, then players 4 and 5 as 5 and 6.
    /// </summary>
    private void SetWorldLeaderboard(int myXP)
    {
        if (myUser.IsLeaderboardLoaded())
        {
            int count = 0;
            for (var i = 0; i < myUser.ListLeaderboardPlayers.Count; i++)
            {
                if (myUser.ListLeaderboardPlayers[i].rank == myUser.RankOnLeaderboardList)
                {
                    CreatePlayerBox((count + 1).ToString(), myUser.FBProfileImage, myUser.FBName, myUser.LevelsScores.Count, myXP, rankingWorld.GetComponent<RectTransform>());
                    count++;
                    // This check between the two rows stops the list at six even when the user's
                    // row is the sixth.
                    if (count == 6)
                    {
                        break;
                    }
                    CreatePlayerBox((count + 1).ToString(), myUser.ListLeaderboardPlayers[i].FBSprite, myUser.ListLeaderboardPlayers[i].FBName, myUser.ListLeaderboardPlayers[i].maxLevel, myUser.ListLeaderboardPlayers[i].XP, rankingWorld.GetComponent<RectTransform>());
                    count++;
                }
                else
                {
                    CreatePlayerBox((count + 1).ToString(), myUser.ListLeaderboardPlayers[i].FBSprite, myUser.ListLeaderboardPlayers[i].FBName, myUser.ListLeaderboardPlayers[i].maxLevel, myUser.ListLeaderboardPlayers[i].XP, rankingWorld.GetComponent<RectTransform>());
                    count++;
                }
                if (count == 6)
                {
                    break;
                }
            }
            //Create if i am after 6th place 
            if (myUser.RankOnLeaderboardList > 6)
            {
                // A rank past six is shown as the percentage from CurrentRankInPercentage; the %
                // makes CreatePlayerBox skip the trailing dot.
                CreatePlayerBox((myUser.CurrentRankInPercentage()).ToString() + "%", myUser.FBProfileImage, myUser.FBName, myUser.LevelsScores.Count, myXP, rankingWorld.GetComponent<RectTransform>());
            }
        }
        else
        {
            // With no leaderboard loaded, the user's row is the only one and is ranked 1.
            CreatePlayerBox("1", myUser.FBProfileImage, myUser.FBName, myUser.LevelsScores.Count, myXP, rankingWorld.GetComponent<RectTransform>());
        }
        
    }

    /// <summary>
    /// Needs app-using friends and an FBID other than "0"; otherwise only the user's row is shown,
    /// as rank 1.
    /// </summary>
    private void SetFriendLeaderboard(int myXP)
    {
        if(myUser.ListFBUFrindsUsingApp.Count != 0 && myUser.FBID != "0")
        {
            List<LeaderboardPlayer> lista = new List<LeaderboardPlayer>();
            LeaderboardPlayer mene = new LeaderboardPlayer(1, myUser.LevelsScores.Count, myXP, myUser.FBID, myUser.FBProfileImage, myUser.FBName);
            lista.Add(mene);

            foreach (var frind in myUser.ListFBUFrindsUsingApp)
            {
                int frindstotalXp = 0;
                // Sums scores for keys 1 through LevelsScores.Count and skips missing keys. For
                // example, {1:100, 2:50, 4:30} sums to 150, because key 4 lies past the count of
                // 3.
                for (int i = 0; i < frind.LevelsScores.Count; i++)
                {
                    if (frind.LevelsScores.ContainsKey(i + 1))
                        frindstotalXp += frind.LevelsScores[i + 1];
                }
                lista.Add(new LeaderboardPlayer(1, frind.LevelsScores.Count, frindstotalXp, frind.FBID, frind.ProfilePictureSprite, frind.FBName));
            }

            // An ascending sort followed by Reverse puts the highest XP first.
            lista.Sort(delegate (LeaderboardPlayer s1, LeaderboardPlayer s2)
            {
                return s1.XP.CompareTo(s2.XP);
            });
            lista.Reverse();

            // The user's 1-based place after sorting; that row is drawn from the user's own
            // profile data rather than from the list entry.
            int myIndex = lista.IndexOf(mene) + 1;
            int count = 0;
            foreach (var lb in lista)
            {
                if (myIndex == count + 1)
                {
                    CreatePlayerBox((count + 1).ToString(), myUser.FBProfileImage, myUser.FBName, myUser.LevelsScores.Count, myXP, rankingFriendsRoot.GetComponent<RectTransform>());
                }
                else
                {
                    CreatePlayerBox((count + 1).ToString(), lb.FBSprite, lb.FBName, lb.maxLevel, lb.XP, rankingFriendsRoot.GetComponent<RectTransform>());
                }
                count++;
            }
        }
        else
        {
            Debug.Log("Nema fb");
            CreatePlayerBox("1", myUser.FBProfileImage, myUser.FBName, myUser.LevelsScores.Count, myXP, rankingFriendsRoot.GetComponent<RectTransform>());
        }
        
    }


    /// <summary>
    /// Adds a trailing dot to the rank unless it contains %. Ranks "1" to "3" get full alpha and
    /// the matching medal from rankSprites. The highlight is turned on for the user's row, or a row
    /// with an empty name, when the number before any % exceeds six. A rank that fails to parse
    /// leaves the highlight off.
    /// </summary>
    private void CreatePlayerBox(string rank, Sprite avatarImg, string name, int lvlPassed, int Xp, Transform parent)
    {
        bool percentage = false;
        GameObject holderOBJ = Instantiate(prefabPlayerBox, parent);
        holderOBJ.transform.localScale = new Vector3(1, 1, 1);
        holderOBJ.SetActive(true);
        string rankTeh = string.Empty;
        if (rank.Contains("%"))
        {
            rankTeh = rank;
            percentage = true;
        }
        else
        {
            rankTeh = rank + ".";
        }
        holderOBJ.GetComponent<LeaderboardEntryPrefab>().rankText.text = rankTeh;
        holderOBJ.GetComponent<LeaderboardEntryPrefab>().playerPhoto.sprite = avatarImg;
        Image bgBox = holderOBJ.GetComponent<LeaderboardEntryPrefab>().rankImage;
        Color opacity = bgBox.color;

        switch (rank)
        {
            case "1":            
                opacity.a = 1;
                bgBox.color = opacity;
                holderOBJ.GetComponent<LeaderboardEntryPrefab>().rankImage.color = opacity;
                holderOBJ.GetComponent<LeaderboardEntryPrefab>().rankImage.sprite = rankSprites[0];
                break;
            case "2":
                opacity.a = 1;
                bgBox.color = opacity;
                holderOBJ.GetComponent<LeaderboardEntryPrefab>().rankImage.color = opacity;
                holderOBJ.GetComponent<LeaderboardEntryPrefab>().rankImage.sprite = rankSprites[1];
                break;
            case "3":
                opacity.a = 1;
                bgBox.color = opacity;
                holderOBJ.GetComponent<LeaderboardEntryPrefab>().rankImage.color = opacity;
                holderOBJ.GetComponent<LeaderboardEntryPrefab>().rankImage.sprite = rankSprites[2];
                break;
            default:
                break;
        }
        try
        {
            if (!rank.Contains("%"))
            {
                if(myUser.FBName == name || name == string.Empty)
                {
                    if (int.Parse(rank) > 6)
                    {
                        holderOBJ.GetComponent<LeaderboardEntryPrefab>().playerHolder.SetActive(true);
                    }
                }
            }
            else if(myUser.FBName == name || name == string.Empty)
            {
                if (int.Parse(rank.Substring(0, rank.IndexOf("%"))) > 6)
                {
                    holderOBJ.GetComponent<LeaderboardEntryPrefab>().playerHolder.SetActive(true);
                }
            }

        }
        catch { }

        // An empty name is shown as a fixed label with the localized word for "you" appended.
        if (name == string.Empty)
        {
            name = "Kahua (" + Language.Get("you") + ")";
        }
        holderOBJ.GetComponent<LeaderboardEntryPrefab>().playerName.text = name;
        holderOBJ.GetComponent<LeaderboardEntryPrefab>().playerLvl.text = lvlPassed.ToString();
        // Zero is handled apart because the "###" placeholders print nothing for 0. Other values
        // come out with spaces between digit groups; for example, 1234567 becomes "1 234 567".
        if (Xp == 0)
        {
            holderOBJ.GetComponent<LeaderboardEntryPrefab>().playerXP.text = Xp.ToString();
        }
        else
        {
            holderOBJ.GetComponent<LeaderboardEntryPrefab>().playerXP.text = Xp.ToString("### ### ###");
        }
    }

    public void HideLeaderbordPopup()
    {
        SingletonePopupMain.Instance.HideLeaderbordPopup();
    }
    /// <summary>
    /// These only set which tab button is interactable; the visible list is switched by
    /// btnShowWorldLB and btnShowFriendsLB.
    /// </summary>
    public void BtnActivateWorldList()
    {
        buttonWorldRank.interactable = false;
        buttonFriendRank.interactable = true;
    }

    public void BtnActivateFriendsList()
    {
        buttonWorldRank.interactable = true;
        buttonFriendRank.interactable = false;
    }

    /// <summary>
    /// Only starts the out animation; the hide goes through the popup manager in OnClosePopup.
    /// </summary>
    public override void ClosePopup()
    {
        animator.Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        HideLeaderbordPopup();
    }
}
