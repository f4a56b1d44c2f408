/*
 * Shows the arena popup for an active, failed or completed arena and, while it is active,
 * refreshes a countdown to the arena's end date once a second. OnShow is the entry point: for
 * ACTIVE it starts the CheckingTime coroutine, then SetText fills the title, message and time
 * texts by arena mode and state and toggles the per-state objects. When the remaining time goes
 * negative, the coroutine calls OnShow with FAILED itself. That switches the popup and replaces
 * the user's arena with a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreasuresPopupVariation : MonoBehaviour
{
	public Text message, timeLeft, title, buttonText;
	public GameObject hourglass;
	public Button okButton;
	public GameObject normalObject, failedObject, completedObject;
	/// <summary>
	/// Kept so the countdown can pass its own enumerator to StopCoroutine; it is reassigned on
	/// every OnShow with ACTIVE.
	/// </summary>
	private IEnumerator timerCoroutine;

	private IEnumerator CheckingTime()
	{
		while (true)
		{
			// Remaining time is the end date minus the local clock, read fresh on every pass.
			System.DateTime dateNow = System.DateTime.Now;
			System.DateTime dateExpire = myUser.arena.endDate;
			System.TimeSpan duration = dateExpire.Subtract(dateNow);
			double tempDuration = duration.TotalSeconds;

			// Branches are tried in order, so a value exactly on a boundary, such as 3600 seconds,
			// takes the longer format. For example, 90061 seconds is 1 day 1 hour 1 minute and
			// shows the day, hour and minute parts with their localized suffixes.
			if (tempDuration > 24 * 3600)
			{
				timeLeft.text = duration.Days + Language.Get("date_format_day") + " : " +
								duration.Hours + Language.Get("date_format_hour") + " : " +
								duration.Minutes + Language.Get("date_format_minute");

			}
			else if (tempDuration >= 1 * 3600 && tempDuration <= 24 * 3600)
			{
				timeLeft.text = duration.Hours + Language.Get("date_format_hour") + " : " +
								duration.Minutes + Language.Get("date_format_minute") + " : " +
								duration.Seconds + Language.Get("date_format_secunde");

			}
            else if (tempDuration >= 1 * 60 && tempDuration <= 1 * 3600)
            {
                timeLeft.text = duration.Minutes + Language.Get("date_format_minute") + " : " +
                                duration.Seconds + Language.Get("date_format_secunde");
            }
            else if (tempDuration >= 0 && tempDuration <= 1 * 60)
            {
                timeLeft.text = duration.Seconds + Language.Get("date_format_secunde");
            }
            else
			{
				// Showing the failed state also replaces myUser.arena, so the loop must exit here
				// rather than read the end date again.
				OnShow(ArenaTreasuresPopup.ArenaState.FAILED);
				StopCoroutine(timerCoroutine);
				yield break;
			}

			// Waits one second before the next refresh.
			yield return new WaitForSeconds(1);
		}
	}

	public void OnShow(ArenaTreasuresPopup.ArenaState openState)
	{
		// Only ACTIVE starts the countdown; FAILED and COMPLETED show fixed text.
		if (openState == ArenaTreasuresPopup.ArenaState.ACTIVE)
		{
			timerCoroutine = CheckingTime();
			StartCoroutine(timerCoroutine);
		}
		SetText(openState);
	}

	private void SetText(ArenaTreasuresPopup.ArenaState state)
	{
		// The mode picks only the title and message keys; every mode treats the three states the
		// same way otherwise.
		switch (myUser.arena.arenaMode)
		{
			case Arena.ArenaMode.STANDARD:
				title.text = Language.Get("arena_title");
				switch (state)
				{
					case ArenaTreasuresPopup.ArenaState.ACTIVE:
						message.text = Language.Get("arena_welcome");
						break;
					case ArenaTreasuresPopup.ArenaState.FAILED:
						message.text = Language.Get("arena_failed");
						timeLeft.text = Language.Get("time_up");
						hourglass.SetActive(false);
						// Failing discards the ended arena by replacing it with a fresh Arena
						// instance, while COMPLETED keeps it.
						myUser.arena = new Arena();
						break;
					case ArenaTreasuresPopup.ArenaState.COMPLETED:
						message.text = Language.Get("arena_completed");
						timeLeft.text = Language.Get("gate_txt3");
						hourglass.SetActive(false);
						break;
				}
				break;
			case Arena.ArenaMode.HARD:
				title.text = Language.Get("arena_title_hard");
				switch (state)
				{
					case ArenaTreasuresPopup.ArenaState.ACTIVE:
						message.text = Language.Get("arena_welcome_hard");
						break;
					case ArenaTreasuresPopup.ArenaState.FAILED:
						message.text = Language.Get("arena_failed_hard");
						timeLeft.text = Language.Get("time_up");
						hourglass.SetActive(false);
						myUser.arena = new Arena();
						break;
					case ArenaTreasuresPopup.ArenaState.COMPLETED:
						message.text = Language.Get("arena_completed_hard");
						timeLeft.text = Language.Get("gate_txt3");
						hourglass.SetActive(false);
						break;
				}
				break;
			case Arena.ArenaMode.VALENTINE:
				title.text = Language.Get("arena_title_valentine");
				switch (state)
				{
					case ArenaTreasuresPopup.ArenaState.ACTIVE:
						message.text = Language.Get("arena_welcome_valentine");
						break;
					case ArenaTreasuresPopup.ArenaState.FAILED:
						// Valentine reuses the standard failed and completed texts, so only its
						// title and welcome text differ.
						message.text = Language.Get("arena_failed");
						timeLeft.text = Language.Get("time_up");
						hourglass.SetActive(false);
						myUser.arena = new Arena();
						break;
					case ArenaTreasuresPopup.ArenaState.COMPLETED:
						message.text = Language.Get("arena_completed");
						timeLeft.text = Language.Get("gate_txt3");
						hourglass.SetActive(false);
						break;
				}
				break;
			case Arena.ArenaMode.HALLOWEEN:
				title.text = Language.Get("arena_title_halloween");
				switch (state)
				{
					case ArenaTreasuresPopup.ArenaState.ACTIVE:
						message.text = Language.Get("arena_welcome_halloween");
						break;
					case ArenaTreasuresPopup.ArenaState.FAILED:
						message.text = Language.Get("arena_failed_halloween");
						timeLeft.text = Language.Get("time_up");
						hourglass.SetActive(false);
						myUser.arena = new Arena();
						break;
					case ArenaTreasuresPopup.ArenaState.COMPLETED:
						message.text = Language.Get("arena_completed_halloween");
						timeLeft.text = Language.Get("gate_txt3");
						hourglass.SetActive(false);
						break;
				}
				break;
            // Any other mode falls back to the standard texts.
            default:
                title.text = Language.Get("arena_title");
                switch (state)
                {
                    case ArenaTreasuresPopup.ArenaState.ACTIVE:
                        message.text = Language.Get("arena_welcome");
                        break;
                    case ArenaTreasuresPopup.ArenaState.FAILED:
                        message.text = Language.Get("arena_failed");
                        timeLeft.text = Language.Get("time_up");
                        hourglass.SetActive(false);
                        myUser.arena = new Arena();
                        break;
                    case ArenaTreasuresPopup.ArenaState.COMPLETED:
                        message.text = Language.Get("arena_completed");
                        timeLeft.text = Language.Get("gate_txt3");
                        hourglass.SetActive(false);
                        break;
                }
                break;
        }

        // Each state object is optional, and at most one of the three is left active: the one
        // matching the state.
        if (normalObject != null)
            normalObject.SetActive(state == ArenaTreasuresPopup.ArenaState.ACTIVE);

		if (failedObject != null)
			failedObject.SetActive(state == ArenaTreasuresPopup.ArenaState.FAILED);

		if (completedObject != null)
			completedObject.SetActive(state == ArenaTreasuresPopup.ArenaState.COMPLETED);
	}
}
