/*
 * Shows the time left on the treasure chests event. OnEnable starts a coroutine that picks the
 * target date (startDate during COUNTDOWN, endDate otherwise) and sets the title. Every second it
 * then formats the time left into all labels. Once the time is negative, TimeLeft hands control to
 * Map, which either runs the first-entering flow, queues a treasure check or activates or ends the
 * event.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TreasureChestTimer : MonoBehaviour
{
    public Text[] chestsTime;
	public Text chestsTitle;
	public Button goButton;
	private bool countdown;
	/// <summary>
	/// The coroutine is kept so that TimeLeft can stop this exact instance.
	/// </summary>
	private IEnumerator checkingTime;

    private void OnEnable()
	{
		checkingTime = CheckTimeLeft();
		StartCoroutine(checkingTime);
	}

	private IEnumerator CheckTimeLeft()
	{
		countdown = false;
		DateTime dateExpire = myUser.TreasureChests.endDate;
		if (myUser.TreasureChests.state == TreasureChests.State.COUNTDOWN)
		{
			countdown = true;
			dateExpire = myUser.TreasureChests.startDate;
			chestsTitle.text = Language.Get("event_countdown");
			if (goButton != null)
			{
				goButton.interactable = false;
			}
		}
		else
		{
			chestsTitle.text = Language.Get("treasures_title");
		}

		DateTime dateNow = DateTime.Now;
		// The time left is read from the local clock only once. After that it drops by one second
		// per tick.
		TimeSpan duration = dateExpire.Subtract(dateNow);

		while (true)
		{
			TimeLeft(duration, chestsTime);
			duration = duration.Subtract(new TimeSpan(0, 0, 1));
			yield return new WaitForSeconds(1f);
		}
	}

	public void TimeLeft(TimeSpan duration, Text[] timerText)
	{
		double totalSec = duration.TotalSeconds;
		string val = string.Empty;
		// For example, 90061 seconds shows 1 day : 1 hour, 3725 seconds shows 1 hour : 2 minutes,
		// and 59 seconds shows seconds only.
		if (totalSec > 86400.0)
		{
			val = duration.Days + Language.Get("date_format_day") + " : " + duration.Hours + Language.Get("date_format_hour");
		}
		else if (totalSec >= 3600.0 && totalSec <= 86400.0)
		{
			val = duration.Hours + Language.Get("date_format_hour") + " : " + duration.Minutes + Language.Get("date_format_minute");
		}
		else if (totalSec >= 60.0 && totalSec <= 3600.0)
		{
			val = duration.Minutes + Language.Get("date_format_minute") + " : " + duration.Seconds + Language.Get("date_format_secunde");
		}
		else if (totalSec >= 0.0 && totalSec <= 60.0)
		{
			val = duration.Seconds + Language.Get("date_format_secunde");
		}
		else if (countdown)
		{
			if (Map.firstEnteringCheckPopups == null)
			{
				myUser.TreasureChests.state = TreasureChests.State.NEW;
				Map._instance.FirstEntering();
				Map._instance.SidebarDisableTreasureChests();
				StopCoroutine(checkingTime);
			}
			else if (Map.firstEnteringCheckPopups.Count != 0)
			{
				myUser.TreasureChests.state = TreasureChests.State.NEW;
				Map.firstEnteringCheckPopups.Enqueue(Map._instance.CheckTreasureChests);
				StopCoroutine(checkingTime);
			}
			else if (!Map.playMovingPlayerAnimation)
			{
				Map._instance.ActivateTreasureChests();
			}
			EnableGoButton();
		}
		else if (Map.firstEnteringCheckPopups == null)
		{
			Map._instance.FirstEntering();
		}
		else if (Map.firstEnteringCheckPopups.Count != 0)
		{
			Map.firstEnteringCheckPopups.Enqueue(Map._instance.CheckTreasureChests);
		}
		else if (!Map.playMovingPlayerAnimation)
		{
			Treasures.CheckTreasuresEnd();
		}
		foreach (Text label in timerText)
		{
			label.text = val;
		}
	}

	private void EnableGoButton()
	{
		if (goButton != null)
		{
			goButton.interactable = true;
		}
		chestsTitle.text = Language.Get("treasure_title");
	}
}
