/*
 * Asks the player whether to continue or quit the arena attempt, with the quit path set by the
 * flag passed to OnShow. Both buttons play the out animation. Any follow-up work is stored in
 * closeAction and runs in OnClosePopup, which then unpauses time when the flag is set and hides
 * the popup through the manager.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ArenaRewindWarningPopup : Popup
{
	public Animator animator;

	/// <summary>
	/// Decides whether Quit leaves the level or returns to the level-continue flow, and whether
	/// OnClosePopup unpauses game time.
	/// </summary>
	private bool quitPopupButton;

	private Action closeAction;

	public void OnShow(bool quitPopup)
	{
		this.animator.Play("Popup_template_in");
		this.quitPopupButton = quitPopup;
		// Clears an action left over from an earlier showing, so Continue runs nothing extra on
		// close.
		this.closeAction = null;
	}

	public void HideArenaRewindWarningPopup()
	{
		this.animator.Play("Popup_template_out");
	}

	public void Continue()
	{
		this.HideArenaRewindWarningPopup();
	}

	public void Quit()
	{
		if (this.quitPopupButton)
		{
			this.GoToBackToMainMenu();
		}
		else
		{
			myUser.arena.LifeLostAction();
			this.HideArenaRewindWarningPopup();
			this.closeAction = delegate()
			{
				SingletonePopupMain.Instance.publicGetPopupObject(SingletonePopupMain.PopupType.LevelContinue).GetComponent<LevelContinuePopup>().QuitContinue();
			};
		}
	}

	private void GoToBackToMainMenu()
	{
		// Uses the arena level inside the arena scene and the map level otherwise. Events report
		// this index plus one.
		int num = (!SceneArena.inArenaFlag) ? MetaData.currentLevel : MetaData.currentArenaLevel;
		myUser.RemoveUserArenaLives(0, "LevelQuit" + (num + 1).ToString());
		myUser.arena.LifeLostAction();
		SingletoneAnalytics.Instance.EvFbLevelPlayed(num + 1, false, Main.instance.scoreInCurrentLevel, Main.instance.pumpkinsInCurrentLevel);
		SingletoneAnalytics.Instance.AFWLevelStat(SingletoneAnalytics.EnumEventLevelAction.Fail, num + 1);
		this.closeAction = delegate()
		{
			// Scenes are only loaded when closing from the game scene, so elsewhere the popup
			// simply closes.
			if (SceneManager.GetActiveScene().name == "SceneGame")
			{
				if (SceneArena.inArenaFlag)
				{
					LoadingScene.LoadScene("SceneArena");
				}
				else
				{
					LoadingScene.LoadScene("SceneMap");
				}
			}
		};
		this.HideArenaRewindWarningPopup();
	}

	private void UnPauseGameTime()
	{
		Main.isGamePaused = false;
		Time.timeScale = 1f;
	}

	public override void ClosePopup()
	{
		this.Continue();
	}

	public override void OnClosePopup()
	{
		if (this.closeAction != null)
		{
			this.closeAction();
		}
		if (this.quitPopupButton)
		{
			this.UnPauseGameTime();
		}
		SingletonePopupMain.Instance.HideArenaRewindWarningPopup();
	}
}
