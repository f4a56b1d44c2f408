/*
 * Tells a Facebook friend they were beaten and shows both players' avatars and names, with an
 * option to share. OnShow sends the push first, then setAvatars looks up the friend by ID in the
 * user's friend list. BtnShare sends the ID found there to the Facebook singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendBeatenPopup : Popup
{
    public Animator animator;
    public Text txtTitle;
    public Text txtDesription;
    public Text txtShare;
    /// <summary>
    /// Filled only by setAvatars when a friend matches; otherwise it keeps its earlier value, empty
    /// on the first show.
    /// </summary>
    private string friendsID = string.Empty;
    private string friendPassed;
    public Image playerImage, friendImage;
    public Text playerName, friendName;

    public void OnShow(string fbFriendID)
    {
        SingletoneDBWebService.Instance.SendPushBetten(fbFriendID);
        friendPassed = fbFriendID;
        txtTitle.text = Language.Get("f_beaten_title");
        txtDesription.text = Language.Get("f_beaten_text");
        txtShare.text = Language.Get("f_beaten_btn");
        setAvatars();
        animator.Play("FriendBeaten_in");
    }

    public void setAvatars()
    {
        // Starts from a random avatar and the name "friend", used when the ID is not in the friend
        // list; if several entries match, the last one wins.
        string playerNameT = myUser.FBName;
        string friendNameT = "friend";
        Sprite friendAvatar = SingletoneFacebook.fbInstance.GetRandomAvatarImage();

        for (int i = 0; i < myUser.ListFBUFrindsUsingApp.Count; i++)
        {
            if (myUser.ListFBUFrindsUsingApp[i].FBID == friendPassed)
            {
                friendAvatar = myUser.ListFBUFrindsUsingApp[i].ProfilePictureSprite;
                friendNameT = myUser.ListFBUFrindsUsingApp[i].FBName;
                friendsID = myUser.ListFBUFrindsUsingApp[i].FBID;
            }
        }
        playerImage.sprite = myUser.FBProfileImage;
        friendImage.sprite = friendAvatar;
        playerName.text = playerNameT;
        friendName.text = friendNameT;
    }

    public void HideFriendBeatenPopup()
    {
        SingletonePopupMain.Instance.HideFriendBeatenPopup();
    }

    public void BtnNoThanks()
    {
        HideFriendBeatenPopup();
    }

    /// <summary>
    /// Shares with friendsID, the ID matched in setAvatars, not the ID passed to OnShow.
    /// </summary>
    public void BtnShare()
    {
        List<string> pushFriend = new List<string>();
        pushFriend.Add(friendsID);
        SingletoneFacebook.fbInstance.FriendPassed(pushFriend);
    }

    public override void ClosePopup()
    {
        animator.Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        HideFriendBeatenPopup();
    }
}
