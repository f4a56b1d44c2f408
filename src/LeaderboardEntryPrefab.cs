/*
 * Holds the UI references of one leaderboard row, which LeaderboardPopup's CreatePlayerBox fills
 * in.
 */
using UnityEngine;
using UnityEngine.UI;


public class LeaderboardEntryPrefab : MonoBehaviour
{
    public Image rankImage;
    public Text rankText;
    public Image playerPhoto;
    public Text playerName;
    public Text playerLvl;
    public Text playerXP;
    public GameObject playerHolder;
}
