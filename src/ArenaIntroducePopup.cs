/*
 * Shows the arena introduction popup for the user's arena mode and keeps a countdown label updated
 * once per second until the arena's end date. OnShow plays a mode-specific in animation, starts
 * the countdown coroutine and wires the close button to the matching out animation.
 * SlideButtonDown turns off the Animator and slides and shrinks the popup root over 0.3 seconds.
 * EnableArenaButton then stops the countdown, runs the first-entering popup checks of the arena or
 * map scene, and closes. Closing enables the arena sidebar entry, shows the treasures popup as
 * ACTIVE and hides this popup through the popup manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ArenaIntroducePopup : Popup
{
	public Text arenaTime;

	public Transform popupRoot;

	public Button closeButton;

	public Button okButton;

	/// <summary>
	/// Holds the running countdown enumerator so EnableArenaButton can stop the same instance that
	/// OnShow started.
	/// </summary>
	private System.Collections.IEnumerator checkingArenaTime;

	public void OnShow()
	{
		canBeClosed = true;
		SingletoneAnalytics.Instance.EvFbArenaStarted();
		// HALLOWEEN reuses the standard in animation, and a mode outside these four plays no
		// animation.
		switch (myUser.arena.arenaMode)
		{
		case Arena.ArenaMode.STANDARD:
			base.GetComponent<Animator>().Play("ArenaIntroducePopup_in");
			break;
		case Arena.ArenaMode.VALENTINE:
			base.GetComponent<Animator>().Play("ValentineArenaIntroduce");
			break;
		case Arena.ArenaMode.HARD:
			base.GetComponent<Animator>().Play("HardArenaIntroduce");
			break;
		case Arena.ArenaMode.HALLOWEEN:
			base.GetComponent<Animator>().Play("ArenaIntroducePopup_in");
			break;
		}
		this.checkingArenaTime = this.CheckArenaTimeLeft();
		base.StartCoroutine(this.checkingArenaTime);
		// Earlier listeners are cleared, so showing the popup twice plays the out animation once.
		this.closeButton.onClick.RemoveAllListeners();
		this.closeButton.onClick.AddListener(delegate
		{
			switch (myUser.arena.arenaMode)
			{
			case Arena.ArenaMode.STANDARD:
				base.GetComponent<Animator>().Play("ArenaIntroducePopup_out");
				break;
			case Arena.ArenaMode.VALENTINE:
				base.GetComponent<Animator>().Play("ValentineArenaIntroduce_Out");
				break;
			case Arena.ArenaMode.HARD:
				base.GetComponent<Animator>().Play("HardArenaIntroduce_Out");
				break;
			case Arena.ArenaMode.HALLOWEEN:
				base.GetComponent<Animator>().Play("ArenaIntroducePopup_out");
				break;
			}
		});
	}

	/// <summary>
	/// The remaining time is taken once from the local clock and then lowered by one second per
	/// tick instead of being recomputed. The loop only ends when the coroutine is stopped.
	/// </summary>
	private System.Collections.IEnumerator CheckArenaTimeLeft()
	{
		DateTime dateNow = DateTime.Now;
		DateTime dateExpire = myUser.arena.endDate;
		TimeSpan duration = dateExpire.Subtract(dateNow);
		for (;;)
		{
			this.ArenaTimeLeft(duration);
			duration = duration.Subtract(new TimeSpan(0, 0, 1));
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Picks a format by size: above 86400 seconds it shows days, hours and minutes; from 3600 to
	/// 86400 it shows hours, minutes and seconds; from 60 to 3600 it shows minutes and seconds;
	/// from 0 to 60 it shows seconds only. For example, 90061 seconds shows 1 day, 1 hour and 1
	/// minute with localized units. Exactly 3600 or 60 lands in the larger-unit branch because it
	/// is tested first.
	/// </summary>
	public void ArenaTimeLeft(TimeSpan duration)
	{
		double totalSeconds = duration.TotalSeconds;
		if (totalSeconds > 86400.0)
		{
			this.arenaTime.text = string.Concat(new object[]
			{
				duration.Days,
				Language.Get("date_format_day"),
				" : ",
				duration.Hours,
				Language.Get("date_format_hour"),
				" : ",
				duration.Minutes,
				Language.Get("date_format_minute")
			});
			return;
		}
		if (totalSeconds >= 3600.0 && totalSeconds <= 86400.0)
		{
			this.arenaTime.text = string.Concat(new object[]
			{
				duration.Hours,
				Language.Get("date_format_hour"),
				" : ",
				duration.Minutes,
				Language.Get("date_format_minute"),
				" : ",
				duration.Seconds,
				Language.Get("date_format_secunde")
			});
			return;
		}
		if (totalSeconds >= 60.0 && totalSeconds <= 3600.0)
		{
			this.arenaTime.text = string.Concat(new object[]
			{
				duration.Minutes,
				Language.Get("date_format_minute"),
				" : ",
				duration.Seconds,
				Language.Get("date_format_secunde")
			});
			return;
		}
		if (totalSeconds >= 0.0 && totalSeconds <= 60.0)
		{
			this.arenaTime.text = string.Concat(duration.Seconds, Language.Get("date_format_secunde"));
			return;
		}
		// Only a negative duration reaches here, meaning the end date has passed, so the popup for
		// the current mode is hidden through the manager.
		switch (myUser.arena.arenaMode)
		{
		case Arena.ArenaMode.STANDARD:
			SingletonePopupMain.Instance.HideArenaIntroductionPopup();
			break;
		case Arena.ArenaMode.VALENTINE:
			SingletonePopupMain.Instance.HideValentineArenaIntroductionPopup();
			break;
		case Arena.ArenaMode.HARD:
			SingletonePopupMain.Instance.HideHardArenaIntroductionPopup();
			break;
		case Arena.ArenaMode.HALLOWEEN:
			SingletonePopupMain.Instance.HideArenaIntroductionPopup();
			break;
		}
	}

	/// <summary>
	/// The Animator is disabled first so it cannot override the position and scale that PlaceIcon
	/// sets by hand.
	/// </summary>
	public void SlideButtonDown()
	{
		base.GetComponent<Animator>().enabled = false;
		base.StartCoroutine(this.PlaceIcon());
	}

	public System.Collections.IEnumerator PlaceIcon()
	{
		Vector3 currentPosition = new Vector3(0f, 0f, 0f);
		Vector3 targetPosition = new Vector3(164.2f, -270.2f, 0f);
		float _time = 0.3f;
		float _elapsedTime = 0f;
		while (_elapsedTime < _time)
		{
			// Progress is elapsed time over 0.3 seconds. For example, at 0.15 seconds t is 0.5,
			// giving half the target offset and a scale of about 0.884.
			this.popupRoot.transform.localPosition = Vector3.Lerp(currentPosition, targetPosition, _elapsedTime / _time);
			this.popupRoot.transform.localScale = Vector3.Lerp(new Vector3(1f, 1f, 1f), new Vector3(0.7675748f, 0.7675748f, 0.7675748f), _elapsedTime / _time);
			_elapsedTime += Time.deltaTime;
			yield return null;
		}
		this.EnableArenaButton();
		yield break;
	}

	public void EnableArenaButton()
	{
		// Stopping the countdown here keeps the coroutine from updating the label after the popup
		// hands off.
		base.StopCoroutine(this.checkingArenaTime);
		// Which scene's first-entering checks run depends on the arena scene flag.
		if (SceneArena.inArenaFlag)
		{
			SceneArena._instance.CheckFirstEnteringPopups();
		}
		else
		{
			Map._instance.CheckFirstEnteringPopups();
		}
		this.ClosePopup();
	}

	/// <summary>
	/// Closing hands off to the treasures popup instead of only hiding this one.
	/// </summary>
	public override void ClosePopup()
	{
		this.OpenArenaStartPopupCoroutine();
	}

	public void OpenArenaStartPopupCoroutine()
	{
		Map._instance.SidebarEnableArena();
		SingletonePopupMain.Instance.ShowArenaTreasuresPopup(ArenaTreasuresPopup.ArenaState.ACTIVE);
		switch (myUser.arena.arenaMode)
		{
		case Arena.ArenaMode.STANDARD:
			SingletonePopupMain.Instance.HideArenaIntroductionPopup();
			break;
		case Arena.ArenaMode.VALENTINE:
			SingletonePopupMain.Instance.HideValentineArenaIntroductionPopup();
			break;
		case Arena.ArenaMode.HARD:
			SingletonePopupMain.Instance.HideHardArenaIntroductionPopup();
			break;
		case Arena.ArenaMode.HALLOWEEN:
			SingletonePopupMain.Instance.HideArenaIntroductionPopup();
			break;
		}
	}

	/// <summary>
	/// Nothing is done here, because hiding is already requested in OpenArenaStartPopupCoroutine.
	/// </summary>
	public override void OnClosePopup()
	{
	}
}
