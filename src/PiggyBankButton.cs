/*
 * Shows the piggy bank widget. At Start it refreshes the user's piggy state, then hides the root
 * when the state is unavailable and shows progress as "current/limit" text and a fill bar. A click
 * opens the piggy bank popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PiggyBankButton : MonoBehaviour 
{
	public GameObject piggy_bank_root;
	public Text piggyBankCounter;
	public Image piggyBankProgressBar;

	// Use this for initialization
	void Start () 
	{
		myUser.UpdatePiggyState();
		UpdateState();
	}

	public void UpdateState()
	{
		piggy_bank_root.SetActive(myUser.PiggyState != PiggyState.Unavailable);
		piggyBankCounter.text = myUser.PiggyProgress + "/" + GameSettings.piggyFullLimit;
		// Image.fillAmount is clamped to 0–1.
		piggyBankProgressBar.fillAmount = myUser.PiggyProgressPercentage;
	}

	public void OnButtonClicked()
	{
		SingletonePopupMain.Instance.ShowPiggyBankPopup();
	}
}
