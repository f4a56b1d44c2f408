/*
 * Holds image, text and button references for one message entry, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageEntryPrefab : MonoBehaviour {
	public Image friendImage;
	public Text friendName;
	public Text messageText;
	public Button button;
    public Text buttonText;
    public Text numOfLives;
}
