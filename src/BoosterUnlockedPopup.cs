/*
 * Shows the reward popup for a level that unlocks a booster, flower or superball.
 * ShowBoosterUnlockedPopup lowers the music, plays a sound, fills the heading and tutorial text
 * from that level's GameSettings.treasureUnlocks entry, picks a sprite and title keys by level,
 * then plays the in-animation. AnimPlayFireworksParticles runs a staggered fireworks sequence.
 * ClosePopup plays the out-animation, and OnClosePopup restores the music, hides this popup
 * through SingletonePopupMain and opens the level play popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoosterUnlockedPopup : Popup
{
	public Text popupTitle;
	public Text effectText;
	public Text boosterTitle;
	public Image boosterImage;
	public Text boosterText;
	public GameObject boosterAmount;
	public Sprite[] boosterImages;
	public GameObject[] fireworksParticles;

	public Animator animator;

	/// <summary>
	/// levelNum indexes GameSettings.treasureUnlocks directly, so it must be a valid index there;
	/// the 0.2 music multiplier set here stays until HideBoosterUnlockedPopup sets it back to 1.
	/// </summary>
	public void ShowBoosterUnlockedPopup(int levelNum)
	{
		SingletoneFXManager.instance.SetMusicMultiplier (0.2f);
		SingletoneFXManager.instance.PlaySoundFX ("winPopup");

		boosterTitle.text = Language.Get(GameSettings.treasureUnlocks[levelNum].headerText);
		boosterText.text = Language.Get(GameSettings.treasureUnlocks[levelNum].tutorialText);

		int imageNum;
		// Each case maps a level to a boosterImages index and a pair of title keys; for example
		// levelNum 8 gives boosterImages[6] with the superball keys. Any unlisted level takes the
		// default, which matches case 7: sprite 0 and the booster keys.
		switch (levelNum)
		{
			case 5:
				imageNum = 3;
				popupTitle.text = Language.Get("booster_unlocked");
				effectText.text = Language.Get("booster_unlocked_two_lines");
				break;
			case 4:
				imageNum = 7;
				popupTitle.text = Language.Get("flower_unlocked");
				effectText.text = Language.Get("flower_unlocked_two_lines");
				// Only case 4 touches boosterAmount, hiding it; nothing in this class activates it
				// again.
				boosterAmount.SetActive (false);
				break;
			case 7:
				imageNum = 0;
				popupTitle.text = Language.Get("booster_unlocked");
				effectText.text = Language.Get("booster_unlocked_two_lines");
				break;
			case 8:
				imageNum = 6;
				popupTitle.text = Language.Get("superball_unlocked");
				effectText.text = Language.Get("superball_unlocked_two_lines");
				break;
			case 12:
				imageNum = 1;
				popupTitle.text = Language.Get("booster_unlocked");
				effectText.text = Language.Get("booster_unlocked_two_lines");
				break;
			case 17:
				imageNum = 2;
				popupTitle.text = Language.Get("booster_unlocked");
				effectText.text = Language.Get("booster_unlocked_two_lines");
				break;
			case 18:
				imageNum = 5;
				popupTitle.text = Language.Get("superball_unlocked");
				effectText.text = Language.Get("superball_unlocked_two_lines");
				break;
			case 36:
				imageNum = 4;
				popupTitle.text = Language.Get("booster_unlocked");
				effectText.text = Language.Get("booster_unlocked_two_lines");
				break;

			default:
				imageNum = 0;
				popupTitle.text = Language.Get("booster_unlocked");
				effectText.text = Language.Get("booster_unlocked_two_lines");
				break;
		}

		// Indices up to 7 are used, so boosterImages needs at least eight sprites.
		boosterImage.sprite = boosterImages[imageNum];
		// The Animator is fetched with GetComponent here, while ClosePopup plays through the
		// animator field.
		gameObject.GetComponent<Animator> ().Play ("BoosterUnlocked_in");
	}

	public void HideBoosterUnlockedPopup()
	{
		SingletoneFXManager.instance.SetMusicMultiplier (1);
		SingletonePopupMain.Instance.HideBoosterUnlockedPopup();
		// Passes the number of entries in myUser.LevelsScores, along with "SelectLevel", to the
		// level play popup.
		SingletonePopupMain.Instance.ShowLevelPlayPopup(myUser.LevelsScores.Count,"SelectLevel");
	}

	public void AnimPlayFireworksParticles()
	{
		// Runs as a coroutine so the delays between bursts pass over frames instead of blocking.
		StartCoroutine (PlayParticles ());
	}

	/// <summary>
	/// Activates fireworksParticles[0] to [4] with gaps of 0.25, 0.1, 0.15 and 0.3 seconds, so the
	/// fifth fires 0.8 seconds after the first. It needs at least five entries, and WaitForSeconds
	/// uses scaled time, so it stalls while Time.timeScale is 0.
	/// </summary>
	IEnumerator PlayParticles()
	{
		fireworksParticles [0].SetActive (true);
		SingletoneFXManager.instance.PlaySoundFX ("eff_wireforks_short");
		yield return new WaitForSeconds (0.25f);
		fireworksParticles [1].SetActive (true);
		SingletoneFXManager.instance.PlaySoundFX ("eff_wireforks_short");
		yield return new WaitForSeconds (0.1f);
		fireworksParticles [2].SetActive (true);
		SingletoneFXManager.instance.PlaySoundFX ("eff_wireforks_short");
		yield return new WaitForSeconds (0.15f);
		fireworksParticles [3].SetActive (true);
		SingletoneFXManager.instance.PlaySoundFX ("eff_wireforks_short");
		yield return new WaitForSeconds (0.3f);
		fireworksParticles [4].SetActive (true);
		SingletoneFXManager.instance.PlaySoundFX ("eff_wireforks_short");
	}

	public override void ClosePopup()
	{
		animator.Play ("BoosterUnlocked_out");
	}

	public override void OnClosePopup()
	{
		HideBoosterUnlockedPopup ();
	}
}
