/*
 * Runs a level's tutorial steps, which are stored in GameSettings.tutorialPointerByLevel under the
 * key MetaData.currentLevel + 1. CheckTutorialInLevel runs at level start: it clears several
 * condition flags, decides whether to activate the tutorial and records it as watched. Gameplay
 * code then raises condition flags through the ActivateCondition methods. Each frame, Update shows
 * the current step as a popup once all its conditions hold. IncreseTutorialSteps moves on to the
 * next step, and the tutorial turns itself off once its final step has been shown.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class TutorialManager : MonoBehaviour
{
	public bool IsTutorialActiveInLevel
	{
		get
		{
			return this.isTutorialActiveInLevel;
		}
	}

	public bool IsTutorialLevel
	{
		get
		{
			return this.isTutorialLevel;
		}
	}

	public int TutorialStepsWatched
	{
		get
		{
			return this.tutorialStepsWatched;
		}
	}

	private void Update()
	{
		// The checks short-circuit in order, so the Length test keeps the array index in range.
		// For example, with 3 steps, index 2 passes because 3 > 2, and index 3 fails before the
		// array is indexed.
		if (this.isTutorialActiveInLevel && !this.tutorialIsShowing && this.tutorialStepsWatched >= 0 && GameSettings.tutorialPointerByLevel[MetaData.currentLevel + 1].Length > this.tutorialStepsWatched && this.CheckConditionForCurentTutorial(GameSettings.tutorialPointerByLevel[MetaData.currentLevel + 1][this.tutorialStepsWatched]))
		{
			switch (GameSettings.tutorialPointerByLevel[MetaData.currentLevel + 1][this.tutorialStepsWatched].type)
			{
			case TutorialPointer.TutType.pointer:
				SingletonePopupMain.Instance.ShowLevelTutorialPointerPopup(GameSettings.tutorialPointerByLevel[MetaData.currentLevel + 1][this.tutorialStepsWatched], GameSettings.tutorialPointerByLevel[MetaData.currentLevel + 1][this.tutorialStepsWatched].delayShowTime);
				break;
			case TutorialPointer.TutType.wellDone:
				SingletonePopupMain.Instance.ShowWellDonePopup(GameSettings.tutorialPointerByLevel[MetaData.currentLevel + 1][this.tutorialStepsWatched].delayShowTime);
				break;
			}
			// Setting this stops the same step from being shown again on every frame until
			// IncreseTutorialSteps clears it.
			this.tutorialIsShowing = true;
			this.CheckIsLastTutorial();
		}
	}

	public void CheckTutorialInLevel()
	{
		this.conditionStopPowerUpCreated = false;
		this.conditionSpeedUpEnd = false;
		this.conditionGoldBallCreated = false;
		this.conditionSilverBallCreated = false;
		this.conditionBoosterSmasherUsed = false;
		// Five slots, indices 0 to 4, are set by ActivateConditionBooster. The flags are reset
		// before the arena check, so they are cleared in the arena too.
		this.conditionBoosters = new bool[5];
		if (SceneArena.inArenaFlag)
		{
			return;
		}
		if (GameSettings.tutorialPointerByLevel.ContainsKey(MetaData.currentLevel + 1))
		{
			if (!TutorialManager.CheckIsTutorialWatched(MetaData.currentLevel + 1))
			{
				// For the listed levels, the tutorial starts only if the user holds at least one
				// of the matching booster and has fewer scores recorded than the level number. For
				// example, level 8 (currentLevel 7) needs Boosters[0] > 0 and LevelsScores.Count <
				// 8.
				switch (MetaData.currentLevel + 1)
				{
				case 6:
					if (myUser.Boosters[3] > 0 && myUser.LevelsScores.Count < 6)
					{
						this.ActivateTutorial();
					}
					break;
				case 8:
					if (myUser.Boosters[0] > 0 && myUser.LevelsScores.Count < 8)
					{
						this.ActivateTutorial();
					}
					break;
				case 13:
					if (myUser.Boosters[1] > 0 && myUser.LevelsScores.Count < 13)
					{
						this.ActivateTutorial();
					}
					break;
				case 18:
					if (myUser.Boosters[2] > 0 && myUser.LevelsScores.Count < 18)
					{
						this.ActivateTutorial();
					}
					break;
				case 37:
					if (myUser.Boosters[4] > 0 && myUser.LevelsScores.Count < 37)
					{
						this.ActivateTutorial();
					}
					break;
				default:
					this.ActivateTutorial();
					break;
				}
				// The level is marked watched even when the booster test skipped activation, so
				// that tutorial is not offered on a later run.
				myUser.TutorialWatched[MetaData.currentLevel + 1] = true;
				SaveLoadData.Instance.SaveUserDataInstance("TutorialWatched", true);
			}
		}
	}

	/// <summary>
	/// If the level has no entry yet, this adds one set to false, so even a plain query changes the
	/// dictionary.
	/// </summary>
	public static bool CheckIsTutorialWatched(int level)
	{
		bool result;
		if (myUser.TutorialWatched.ContainsKey(level))
		{
			result = myUser.TutorialWatched[level];
		}
		else
		{
			result = false;
			myUser.TutorialWatched.Add(level, result);
		}
		return result;
	}

	public void DeactivateTutorial()
	{
		this.isTutorialActiveInLevel = false;
	}

	public void ActivateTutorial()
	{
		this.isTutorialActiveInLevel = true;
		this.isTutorialLevel = true;
	}

	/// <summary>
	/// Clearing the showing flag lets Update test the conditions of the next step on a later frame.
	/// </summary>
	public void IncreseTutorialSteps()
	{
		this.tutorialIsShowing = false;
		this.tutorialStepsWatched++;
	}

	public void ActivateConditionSpeedUpEnd()
	{
		this.conditionSpeedUpEnd = true;
	}

	public void ActivateConditionGoldBallCreated()
	{
		this.conditionGoldBallCreated = true;
	}

	public void ActivateConditionSilverBallCreated()
	{
		this.conditionSilverBallCreated = true;
	}

	public void ActivateConditionStopCreated()
	{
		this.conditionStopPowerUpCreated = true;
	}

	public void ActivateConditionBoosterSmasherUsed()
	{
		this.conditionBoosterSmasherUsed = true;
	}

	public void ActivateConditionMegaWokaColorCloud()
	{
		this.conditionMegaWokaColorCloud = true;
	}

	public void ActivateConditionStoneBallInHole()
	{
		this.conditionStoneBallInHole = true;
	}

	public void ActivateConditionGemBallInHole()
	{
		this.conditionGemBallInHole = true;
	}

	public void ActivateConditionFrozenBallShot()
	{
		this.conditionFrozenBallShot = true;
	}

	public void ActivateConditionFireBallCreated()
	{
		this.conditionFireBallCreated = true;
	}

	public void ActivateConditionChallengeHelpClosed()
	{
		this.conditionChallengeHelpClosed = true;
	}

	/// <summary>
	/// boosterNum must be 0 to 4, and CheckTutorialInLevel must have run first, or the array is
	/// null.
	/// </summary>
	public void ActivateConditionBooster(int boosterNum)
	{
		this.conditionBoosters[boosterNum] = true;
	}

	public void ActivateConditionShooterReplaced()
	{
		this.conditionShooterReplaced = true;
	}

	public void ActivateConditionFireworkBallDestroyed()
	{
		this.conditionFireworkBallDestroyed = true;
	}

	/// <summary>
	/// Every listed condition must hold. An empty list returns true, so the step shows at once, and
	/// condition values with no case here are ignored.
	/// </summary>
	public bool CheckConditionForCurentTutorial(TutorialPointer tutorial)
	{
		foreach (TutorialPointer.TutConditions tutConditions in tutorial.tutorialConditions)
		{
			switch (tutConditions)
			{
			case TutorialPointer.TutConditions.InitSpeedUpFinished:
				if (!this.conditionSpeedUpEnd)
				{
					return false;
				}
				break;
			case TutorialPointer.TutConditions.GoldBallCreated:
				if (!this.conditionGoldBallCreated)
				{
					return false;
				}
				break;
			case TutorialPointer.TutConditions.SilverBallCreated:
				if (!this.conditionSilverBallCreated)
				{
					return false;
				}
				break;
			case TutorialPointer.TutConditions.StopPowerUpCreated:
				if (!this.conditionStopPowerUpCreated)
				{
					return false;
				}
				break;
			case TutorialPointer.TutConditions.BoosterSmasherIsUsed:
				if (!this.conditionBoosterSmasherUsed)
				{
					return false;
				}
				break;
			case TutorialPointer.TutConditions.MegaWokaColorCloudCreated:
				if (!this.conditionMegaWokaColorCloud)
				{
					return false;
				}
				break;
			case TutorialPointer.TutConditions.StoneBallIsInHole:
				if (!this.conditionStoneBallInHole)
				{
					return false;
				}
				break;
			case TutorialPointer.TutConditions.GemBallIsInHole:
				if (!this.conditionGemBallInHole)
				{
					return false;
				}
				break;
			case TutorialPointer.TutConditions.FrozenBallShot:
				if (!this.conditionFrozenBallShot)
				{
					return false;
				}
				break;
			case TutorialPointer.TutConditions.FireBallCreated:
				if (!this.conditionFireBallCreated)
				{
					return false;
				}
				break;
			case TutorialPointer.TutConditions.ChallengeHelpClosed:
				if (!this.conditionChallengeHelpClosed)
				{
					return false;
				}
				break;
			case TutorialPointer.TutConditions.BoosterUsed:
			{
				// The booster index comes from the step's title string, so title "2" checks
				// conditionBoosters[2]. A non-numeric title makes Convert.ToInt32 throw.
				int num = Convert.ToInt32(tutorial.title);
				if (!this.conditionBoosters[num])
				{
					return false;
				}
				break;
			}
			case TutorialPointer.TutConditions.ShooterIsReplaced:
				if (!this.conditionShooterReplaced)
				{
					return false;
				}
				break;
			case TutorialPointer.TutConditions.FireworkBallDestroyed:
				if (!this.conditionFireworkBallDestroyed)
				{
					return false;
				}
				break;
			}
		}
		return true;
	}

	public void CheckIsLastTutorial()
	{
		// This runs right after a step is shown. With 3 steps, showing index 2 gives 2 + 1 == 3,
		// which deactivates the tutorial so Update shows nothing more.
		if (this.tutorialStepsWatched + 1 == GameSettings.tutorialPointerByLevel[MetaData.currentLevel + 1].Length)
		{
			this.DeactivateTutorial();
		}
	}

	private bool isTutorialActiveInLevel;

	/// <summary>
	/// ActivateTutorial sets this, and DeactivateTutorial leaves it true, so it still reports a
	/// tutorial level after the last step.
	/// </summary>
	private bool isTutorialLevel;

	/// <summary>
	/// This is the index of the next step in the level's pointer array, and only
	/// IncreseTutorialSteps advances it.
	/// </summary>
	private int tutorialStepsWatched;

	/// <summary>
	/// This is true from the moment a popup is requested until IncreseTutorialSteps is called.
	/// </summary>
	private bool tutorialIsShowing;

	private bool conditionSpeedUpEnd;

	private bool conditionGoldBallCreated;

	private bool conditionSilverBallCreated;

	private bool conditionStopPowerUpCreated;

	private bool conditionBoosterSmasherUsed;

	private bool conditionMegaWokaColorCloud;

	private bool conditionStoneBallInHole;

	private bool conditionGemBallInHole;

	private bool conditionFrozenBallShot;

	private bool conditionFireBallCreated;

	private bool conditionChallengeHelpClosed;

	private bool conditionShooterReplaced;

	private bool conditionFireworkBallDestroyed;

	private bool[] conditionBoosters;
}
