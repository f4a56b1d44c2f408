using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>Levels played from the program's start: title, map, the level's play popup, the level.</summary>
	public class PlayLevelTests
	{
		/// <summary>Starts the game, lets setup change the fresh user, and goes from the title to the map.</summary>
		public static GameHost ToMap(Action setup = null)
		{
			GameHost host = TestGame.Start();
			host.Execute("call privacyPolicyPopup BtnAccept");
			host.Wait(3f);
			setup?.Invoke();
			host.Execute("click PlayButton");
			host.Wait(3f);
			host.Execute("call welcomePopup HidePopupWelcome");
			return host;
		}

		/// <summary>Plays level n (1-based) from its map button (after the given calls in its play popup) until the chain rolls.</summary>
		public static GameHost ToLevel(int level, Action setup = null, params string[] inPlayPopup)
		{
			UnityEngine.Random.InitState(level);
			GameHost host = ToMap(setup);
			host.Execute("click LvlButton" + level);
			foreach (string line in inPlayPopup) host.Execute(line);
			host.Execute("call levelPlayPopup BtnGoToGameScene");
			host.Wait(1f);
			Assert.Equal("SceneGame", SceneManager.GetActiveScene().name);
			for (int i = 0; i < 60 && !Main.instance.gameIsStarted; i++) host.Wait(0.5f);
			Assert.True(Main.instance.gameIsStarted);
			return host;
		}

		/// <summary>Taps as a player would: at the nearest ball that makes a group with the shooter's ball (else one of its colour, else the nearest).</summary>
		public static void Shoot(GameHost host)
		{
			for (int i = 0; i < 40 && !(Shooter.instance.canShot && Shooter.instance.currentBallToShoot); i++) host.Wait(0.1f);
			if (!Shooter.instance.currentBallToShoot) return;
			string colour = Shooter.instance.currentBallToShoot.GetComponent<Ball>().ballType;
			Vector3 from = Shooter.instance.transform.position;
			Ball[] balls = Main.instance.pathsInLevel.SelectMany(p => p.listOfAllBallsInPath).Where(b => b.isInPath).ToArray();
			Func<Ball, bool> clear = b => !balls.Any(o => o != b && Distance(o.transform.position, from, b.transform.position) < 0.6f && (o.transform.position - from).magnitude < (b.transform.position - from).magnitude);
			Func<Ball, int> rank = b =>
			{
				if (b.ballType != colour) return 2;
				var list = b.pathLevel.listOfAllBallsInPath;
				int i = list.IndexOf(b);
				return (i > 0 && list[i - 1].ballType == colour) || (i + 1 < list.Count && list[i + 1].ballType == colour) ? 0 : 1;
			};
			Ball target = balls.Where(clear).OrderBy(rank).ThenBy(b => (b.transform.position - from).magnitude).FirstOrDefault();
			if (target == null) return;
			Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position);
			host.Tap(screen.x, screen.y);
			host.Wait(1f);
		}


		/// <summary>A tap at a world point.</summary>
		static void TapAt(GameHost host, Vector3 world)
		{
			Vector3 screen = Camera.main.WorldToScreenPoint(world);
			host.Tap(screen.x, screen.y);
		}

		/// <summary>Balls that entered the path and left it (destroyed).</summary>
		static int Gone() { return Main.instance.pathsInLevel.Sum(p => p.NumberOfCreatedBalls - p.listOfAllBallsInPath.Count); }

		static bool Open(string popup) { return Objects.OpenPopups().Contains(popup); }

		static void WaitFor(GameHost host, Func<bool> done, float seconds = 120f)
		{
			for (float t = 0; t < seconds && !done(); t += 0.5f) host.Wait(0.5f);
			Assert.True(done());
		}

		/// <summary>Level 1 through its tutorial: the pointer's shot makes the first group.</summary>
		static GameHost PlayFirstLevel(Action setup = null)
		{
			GameHost host = ToLevel(1, setup);
			WaitFor(host, () => Open("levelTutorialPointerPopup"));
			host.Execute("call levelTutorialPointerPopup btnTriggerTutorial");
			WaitFor(host, () => Open("wellDonePopup"));
			host.Execute("call wellDonePopup BtnContinue");
			host.Wait(1f);
			return host;
		}

		[Fact]
		public void ShotsJoinTheChainMatchThreeAndScore_MovesAndTimeCountDown()
		{
			GameHost host = ToLevel(1);
			Assert.Equal(4, myUser.GetLives());
			WaitFor(host, () => Open("levelTutorialPointerPopup"));
			int before = Gone();
			host.Execute("call levelTutorialPointerPopup btnTriggerTutorial");
			host.Wait(3f);
			Assert.Equal(150, Main.instance.scoreInCurrentLevel);
			Assert.Equal(before + 2, Gone());
			host.Execute("call wellDonePopup BtnContinue");
			host.Wait(1f);
			for (int i = 0; i < 6; i++) Shoot(host);
			host.Wait(2f);
			Assert.True(Main.instance.scoreInCurrentLevel >= MetaData.scoreStars[1]);
			Assert.Equal(Main.instance.scoreInCurrentLevel.ToString(), HUD.instance.scoreText.text);
			Assert.True(HUD.instance.star2.transform.GetChild(1).gameObject.activeSelf);

			host = ToLevel(8, () => { for (int i = 1; i < 8; i++) myUser.LevelsScores[i] = 3000; });
			Assert.Equal("40", HUD.instance.movesText.text);
			Shoot(host);
			Assert.Equal("39", HUD.instance.movesText.text);
			// a tap on the shooter swaps its two balls (no shot)
			string current = Shooter.instance.typeBallToShoot, next = Shooter.instance.typeBallNextToShoot;
			TapAt(host, Shooter.instance.transform.position);
			Assert.Equal(new[] { next, current, "39" }, new[] { Shooter.instance.typeBallToShoot, Shooter.instance.typeBallNextToShoot, HUD.instance.movesText.text });

			host = ToLevel(20, () => { for (int i = 1; i < 20; i++) myUser.LevelsScores[i] = 3000; });
			host.Wait(10f);
			Assert.InRange(HUD.instance.tempTimeInLevel, 45f, 55f);

			// a challenge level starts once its intro has put the order's balls on the HUD
			host = ToLevel(14, () => { for (int i = 1; i < 14; i++) myUser.LevelsScores[i] = 3000; });
			Assert.Null(UnityEngine.Object.FindObjectOfType<ChallangeAnim>());
			Assert.Equal(MetaData.cylevexOrderRequiredBalls.Keys.Select(k => "ball_" + k), HUD.instance.wokaOrderRoot.transform.Cast<Transform>().Select(t => t.name));

			// with two shooter spots a tap on the other spot moves the shooter there
			host = ToLevel(187, () => { for (int i = 1; i < 187; i++) myUser.LevelsScores[i] = 3000; });
			TapAt(host, MetaData.shooterCordinate[1]);
			host.Wait(2f);
			Assert.Equal(MetaData.shooterCordinate[1].x, Shooter.instance.transform.position.x, 3);
		}

		[Fact]
		public void BoostersFireFromTheHudAndAreBoughtForGold_TheChosenSuperBallIsSpent()
		{
			GameHost host = ToLevel(10, () =>
			{
				for (int i = 1; i < 10; i++) myUser.LevelsScores[i] = 3000;
				myUser.Boosters = new[] { 1, 0, 0, 1, 0 };
				myUser.SuperBalls = new[] { 0, 1 };
				myUser.Gold = 100;
			}, "call levelPlayPopup BtnSelectSuperBall 2");
			Assert.Equal(0, myUser.SuperBalls[1]);
			Assert.Equal("ball_sticky", Main.instance.pathsInLevel[0].arrayOfBallsForPathCurrentLevel[0].image);

			host.Execute("click Booster1");
			host.Wait(0.5f);
			Assert.Equal(0, myUser.Boosters[0]);
			Assert.Equal("ball_light", Shooter.instance.currentBallToShoot.GetComponent<Ball>().ballType);
			Shoot(host);
			host.Wait(2f);
			Assert.NotEqual("ball_light", Shooter.instance.currentBallToShoot.GetComponent<Ball>().ballType);

			int gone = Gone();
			host.Execute("click Booster4");
			host.Wait(3f);
			Assert.Equal(0, myUser.Boosters[3]);
			Assert.True(Gone() >= gone + 7);

			host.Execute("click Booster1");
			Assert.True(Open("buyBoosterPopup"));
			host.Execute("call buyBoosterPopup BuyBooster");
			host.Wait(1f);
			Assert.Equal(100 - GameSettings.boostersPrices[0], myUser.Gold);
			Assert.Equal(2, myUser.Boosters[0]);
			Assert.Equal("ball_light", Shooter.instance.currentBallToShoot.GetComponent<Ball>().ballType);

			// the torpedo (level 13's tutorial: its panel, the booster, the shot): its three cannonballs fly off through the chain
			host = ToLevel(13, () => { for (int i = 1; i < 13; i++) myUser.LevelsScores[i] = 3000; myUser.Boosters = new[] { 0, 1, 0, 0, 0 }; });
			gone = Gone();
			for (int i = 0; i < 3; i++)
			{
				WaitFor(host, () => Open("levelTutorialPointerPopup"));
				host.Wait(1f);
				host.Execute("call levelTutorialPointerPopup btnTriggerTutorial");
			}
			WaitFor(host, () => Open("wellDonePopup"), 10f);
			Assert.True(Gone() >= gone + 3);
		}

		[Fact]
		public void ClearingThePathWinsRecordsTheScoreAndMovesTheAvatarOn()
		{
			GameHost host = PlayFirstLevel();
			for (int i = 0; i < 100 && !Main.endGame; i++) Shoot(host);
			WaitFor(host, () => Open("levelCompletePopup"), 30f);
			int score = Main.instance.scoreInCurrentLevel;
			Assert.True(score >= MetaData.scoreStars[0]);
			// its entry clip shows the stars reached and counts the score up, then gives the close button back
			LevelCompletePopup popup = TestGame.Popup<LevelCompletePopup>();
			Assert.False(popup.closeButton.interactable);
			host.Wait(2f);
			Assert.Equal(score.ToString(), popup.scoreComplete.text);
			Assert.True(popup.closeButton.interactable);
			Assert.Equal(MetaData.scoreStars.Take(3).Select(s => score >= s), new[] { 1, 2, 3 }.Select(i => popup.GetComponent<Animator>().GetBool("glow" + i)));
			Assert.Equal(score, myUser.LevelsScores[1]);
			Assert.Equal(5, myUser.GetLives());
			Assert.Equal(50, myUser.Gold);
			Assert.Contains("\"LevelsScores\":{\"1\":" + score, PlayerPrefs.GetString("userData").Replace(" ", ""));

			Assert.True(Map.playMovingPlayerAnimation);
			host.Execute("call levelCompletePopup GoToBackToMainMenu");
			host.Wait(8f);
			Assert.Equal("SceneMap", SceneManager.GetActiveScene().name);
			Assert.False(Map.playMovingPlayerAnimation);
			// a new player has no chests event: the first win explains the question mark
			Assert.Equal(TreasureChests.State.INACTIVE, myUser.TreasureChests.state);
			Assert.Equal(new[] { "questionPopup" }, Objects.OpenPopups());
			// the won level reached Play Games: the first of the level achievements, a step of the next
			Assert.True(GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_beginner).IsUnlocked);
			Assert.Equal(1, GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_intermediate).CurrentSteps);
		}

		[Fact]
		public void BallsInTheHoleOfferARewindForGold_ThenFailAndRetryTakeLives()
		{
			GameHost host = PlayFirstLevel(() => { myUser.Gold = 20; myUser.PurpleStars = 1; });
			Assert.Equal(4, myUser.GetLives());
			WaitFor(host, () => Open("levelContinuePopup"));
			// it shows what the player can pay with
			GoldStockPopupAddon stock = TestGame.Popup<LevelContinuePopup>().GetComponent<GoldStockPopupAddon>();
			Assert.Equal(new[] { "20", "1" }, new[] { stock.goldAmount.text, stock.purpleStarAmount.text });
			host.Execute("call levelContinuePopup DoRewindBtn true");
			host.Wait(2f);
			Assert.False(Open("levelContinuePopup"));
			Assert.Equal(11, myUser.Gold);
			Assert.Equal(1, Main.instance.rewindCounter);
			Assert.False(Main.isGamePaused);

			// then for a purple star, then (free) after an ad: neither costs gold nor raises the price
			WaitFor(host, () => Open("levelContinuePopup"));
			host.Execute("call levelContinuePopup DoRewindBtn false");
			host.Wait(2f);
			Assert.Equal(new[] { 0, 11, 1 }, new[] { myUser.PurpleStars, myUser.Gold, Main.instance.rewindCounter });
			WaitFor(host, () => Open("levelContinuePopup"));
			host.Execute("call levelContinuePopup ShowAdBtn");
			host.Execute("call levelContinuePopup DoRewindBtn true");
			host.Wait(2f);
			Assert.False(Open("levelContinuePopup"));
			Assert.Equal(new[] { 11, 1 }, new[] { myUser.Gold, Main.instance.rewindCounter });

			WaitFor(host, () => Open("levelContinuePopup"));
			host.Execute("call levelContinuePopup QuitButton");
			WaitFor(host, () => Open("levelFailPopup"), 30f);
			Assert.Equal(1, myUser.LastLevelFailCounter);
			Assert.Equal(4, myUser.GetLives());

			host.Execute("call levelFailPopup RestartLevel");
			Assert.True(Open("levelPlayPopup"));
			host.Execute("call levelPlayPopup BtnGoToGameScene");
			host.Wait(2f);
			Assert.Equal("SceneGame", SceneManager.GetActiveScene().name);
			Assert.Equal(3, myUser.GetLives());
			// the ad paid for its one rewind: the next level's continue popup charges gold again
			WaitFor(host, () => Open("levelContinuePopup"));
			host.Execute("call levelContinuePopup DoRewindBtn true");
			host.Wait(2f);
			Assert.Equal(2, myUser.Gold);
		}

		[Fact]
		public void TutorialLevelShowsItsPointerAndIsMarkedWatched_UnlockPopupAtItsLevel()
		{
			GameHost host = ToLevel(1);
			Assert.True(myUser.TutorialWatched[1]);
			Assert.Contains("\"TutorialWatched\":{\"1\":true", PlayerPrefs.GetString("userData").Replace(" ", ""));
			WaitFor(host, () => Open("levelTutorialPointerPopup"));
			Assert.True(Main.isGamePaused);
			host.Execute("call levelTutorialPointerPopup btnTriggerTutorial");
			WaitFor(host, () => Open("wellDonePopup"));
			Assert.False(Main.instance.tutorialManager.IsTutorialActiveInLevel);

			// back on the map after winning level 4: its treasure opens (collected) into the flower's unlock popup
			host = ToMap(() => { for (int i = 1; i <= 4; i++) myUser.LevelsScores[i] = 3000; Map.playMovingPlayerAnimation = true; });
			WaitFor(host, () => Open("treasurePopup"), 10f);
			host.Execute("click collectButton");
			host.Wait(1f);
			Assert.Equal(new[] { "boosterUnlockedPopup" }, Objects.OpenPopups());
			Assert.Equal("BoosterUnlocked_in", TestGame.Popup<BoosterUnlockedPopup>().GetComponent<Animator>().currentState);
		}

		/// <summary>Distance of point p from the segment a-b (x and y).</summary>
		static float Distance(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector2 ab = new Vector2(b.x - a.x, b.y - a.y), ap = new Vector2(p.x - a.x, p.y - a.y);
			float t = Mathf.Clamp01((ap.x * ab.x + ap.y * ab.y) / ab.sqrMagnitude);
			return (ap - ab * t).magnitude;
		}
	}
}
