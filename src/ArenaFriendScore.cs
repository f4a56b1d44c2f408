/*
 * Fills one row of the friends' arena ranking from an FBUser and a rank number that the caller
 * sets first.
 */
using UnityEngine;
using UnityEngine.UI;


public class ArenaFriendScore : MonoBehaviour
{
    public FBUser user;

    public Image friendImage;

    public Text friendName;

    public Text friendScore;

    public Text friendRank;

    public int rank;

    public Animator animator;

    public void SetData()
    {
        friendImage.sprite = user.ProfilePictureSprite;
        friendName.text = user.FBName;
        friendScore.text = user.ArenaTotalScore.ToString();
        friendRank.text = rank.ToString();

        // The row whose name is exactly "me" plays the highlight animation.
        if (user.FBName.Equals("me"))
        {
            //highlight Base on current animation

            animator.Play("ArenaPlayerHighlight");
        }
        
    }
}
