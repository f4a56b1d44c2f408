/*
 * Shows one of three treasure popup variations, chosen by arena mode, in an ACTIVE, FAILED or
 * COMPLETED state. OnShow selects and shows the variation and sets up its button. The button
 * either closes the popup or queues a load of the arena scene. When the popup closes, OnClosePopup
 * runs any queued action and hides the popup through the manager. End then applies the state:
 * COMPLETED reports the arena as beaten, and FAILED inside the arena loads the map.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ArenaTreasuresPopup : Popup
{
	public enum ArenaState
	{
		ACTIVE,
		FAILED,
		COMPLETED
	}

	public TreasuresPopupVariation standardArena;

	public TreasuresPopupVariation hardArena;

	public TreasuresPopupVariation halloweenArena;

	private TreasuresPopupVariation arena;

	public Animator animator;

	private Action closeAction;

	private ArenaTreasuresPopup.ArenaState state;

	public void OnShow(ArenaTreasuresPopup.ArenaState openState)
	{
		this.animator.Play("Popup_template_in");
		// VALENTINE and any other mode fall back to the standard variation. Only a HARD arena is
		// deactivated here, and only when opened as completed.
		switch (myUser.arena.arenaMode)
		{
		case Arena.ArenaMode.STANDARD:
			this.arena = this.standardArena;
			break;
		case Arena.ArenaMode.HARD:
			if (openState == ArenaTreasuresPopup.ArenaState.COMPLETED)
			{
				myUser.arena.DeactiveArenaAction();
			}
			this.arena = this.hardArena;
			break;
		case Arena.ArenaMode.HALLOWEEN:
			this.arena = this.halloweenArena;
			break;
		default:
			this.arena = this.standardArena;
			break;
		}
		this.state = openState;
		// Drops a queued scene load from an earlier showing.
		this.closeAction = null;
		this.ShowChosenVariation();
		this.SetButtons();
	}

	private void ShowChosenVariation()
	{
		this.arena.gameObject.SetActive(true);
		this.arena.OnShow(this.state);
	}

	public void HideArenaTreasuresPopup()
	{
		this.animator.Play("Popup_template_out");
	}

	private void End()
	{
		ArenaTreasuresPopup.ArenaState arenaState = this.state;
		if (arenaState != ArenaTreasuresPopup.ArenaState.ACTIVE)
		{
			if (arenaState != ArenaTreasuresPopup.ArenaState.FAILED)
			{
				if (arenaState == ArenaTreasuresPopup.ArenaState.COMPLETED)
				{
					myUser.arena.ArenaBeatenAction();
				}
			}
			else if (SceneArena.inArenaFlag)
			{
				LoadingScene.LoadScene("SceneMap");
			}
		}
	}

	public override void ClosePopup()
	{
		this.HideArenaTreasuresPopup();
	}

	public void SetButtons()
	{
		this.arena.okButton.onClick.RemoveAllListeners();
		// The button just closes when already in the arena scene, on failure, or for a completed
		// arena with the map loaded. Otherwise it offers a move to the arena.
		if (SceneManager.GetActiveScene().name == "SceneArena" || this.state == ArenaTreasuresPopup.ArenaState.FAILED || (LoadingScene.IsSceneLoaded("SceneMap") && this.state == ArenaTreasuresPopup.ArenaState.COMPLETED))
		{
			this.arena.buttonText.text = Language.Get("ok");
			// The shared button is cleared of earlier listeners each time the popup is shown.
			this.arena.okButton.onClick.AddListener(delegate()
			{
				this.ClosePopup();
			});
		}
		else
		{
			this.arena.buttonText.text = Language.Get("tut_go");
			this.arena.okButton.onClick.AddListener(delegate()
			{
				this.HideArenaTreasuresPopup();
				// The load is deferred until the out animation ends, because OnClosePopup is what
				// runs it.
				this.closeAction = delegate()
				{
					LoadingScene.LoadScene("SceneArena");
				};
			});
		}
	}

	public override void OnClosePopup()
	{
		if (this.closeAction != null)
		{
			this.closeAction();
		}
		SingletonePopupMain.Instance.HideArenaTreasuresPopup();
		this.End();
	}
}
