using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rules the level's jobs rest on, in a running level: chains painted through the shooter's own
	/// SetSpritesTexturesTypeForBall, then GameLogic's and Main's own methods.</summary>
	public class GameLogicTests
	{
		static GameHost Level(int n)
		{
			return PlayLevelTests.ToLevel(n, () => { for (int i = 1; i < n; i++) myUser.LevelsScores[i] = 3000; });
		}

		static LevelPath Path { get { return Main.instance.pathsInLevel[0]; } }

		/// <summary>Paints the chain from index at on with the given colours ("skull" and "color" are special balls).</summary>
		static void Paint(int at, params string[] colours)
		{
			for (int k = 0; k < colours.Length; k++) Shooter.instance.SetSpritesTexturesTypeForBall(Path.listOfAllBallsInPath[at + k], "ball_" + colours[k]);
		}

		/// <summary>The ball at index i lands in the chain from the shooter: what was destroyed and scored.</summary>
		static (bool, int, int) Land(int i)
		{
			int count = Path.listOfAllBallsInPath.Count, score = Main.instance.scoreInCurrentLevel;
			bool hit = GameLogic.DetectTypeOfBallCollision(Path.listOfAllBallsInPath[i], true);
			return (hit, count - Path.listOfAllBallsInPath.Count, Main.instance.scoreInCurrentLevel - score);
		}

		static bool Open(string popup) { return Objects.OpenPopups().Contains(popup); }

		[Fact]
		public void Matching_ThreeOfAColourGoTwoStay_AMulticolourBallJoinsBothSides_ASkullTouchingTheShotGoesOff_ThreeHitsInARowPayAStrike()
		{
			GameHost host = Level(10);
			host.Wait(2f);
			Main.isGamePaused = true;
			// from the rear, so each group's indexes stay put
			Paint(16, "blue", "skull", "red", "green");
			Assert.Equal((true, 1, 50), Land(18));
			Assert.Equal("ball_red", Path.listOfAllBallsInPath[17].ballType);
			Paint(11, "green", "red", "color", "blue", "yellow");
			Assert.Equal((true, 3, 150), Land(13));
			// the third hit in a row adds the strike bonus; a miss ends the streak
			Paint(6, "green", "red", "red", "red", "yellow");
			Assert.Equal((true, 3, 150 + 200), Land(8));
			Paint(1, "blue", "red", "red", "green");
			Assert.Equal((false, 0, 0), Land(2));
			Assert.Equal(0, Main.instance.strikeCounter);
		}

		[Fact]
		public void Combos_AGapWithMatchingEdgesClosesAndEachMergeScoresAHigherCombo_TheSecondPutsAPowerUpInTheShooter()
		{
			GameHost host = Level(10);
			host.Wait(2f);
			Main.isGamePaused = true;
			// a red shot between blues, between greens: the blues then the greens close the gaps; purple and orange don't
			Paint(3, "purple", "green", "green", "blue", "blue", "red", "red", "red", "blue", "green", "orange");
			Assert.Equal((true, 3, 150), Land(9));
			Assert.NotEmpty(Path.tempListBallsToMoveBack);
			int score = Main.instance.scoreInCurrentLevel;
			Main.isGamePaused = false;
			host.Wait(3f);
			Assert.Equal(500 + 150 + 1000 + 150, Main.instance.scoreInCurrentLevel - score);
			Assert.Equal(new[] { "ball_purple", "ball_orange" }, Path.listOfAllBallsInPath.Skip(3).Take(2).Select(b => b.ballType));
			Assert.Empty(Path.tempListBallsToMoveBack);
			// a combo of two whose last merge was green gives the multicolour ball
			Assert.Equal(GameSettings.ballTypeColor, Shooter.instance.typeBallToShoot);
		}

		[Fact]
		public void EndOfLevel_OnlyAnEmptyChainWithAllItsBallsInEndsIt_TheRestOfThePathPaysTheClearBonus_ThenTheWin()
		{
			GameHost host = Level(10);
			Func<int> clear = () =>
			{
				Main.isGamePaused = true;
				List<int> all = Enumerable.Range(0, Path.listOfAllBallsInPath.Count).Reverse().ToList();
				int front = Path.listOfAllBallsInPath[0].positionInPath;
				GameLogic.DestroyBallsInPath(Path, all, GameSettings.regularParticleType);
				Main.isGamePaused = false;
				return front;
			};
			clear();
			host.Wait(3f);
			Assert.False(Main.endGame);
			Assert.NotEmpty(Path.listOfAllBallsInPath);

			for (int i = 0; i < 240 && Path.NumberOfCreatedBalls < MetaData.numberOfBallsInCurrentLevel; i++) host.Wait(0.5f);
			int score = Main.instance.scoreInCurrentLevel, balls = Path.listOfAllBallsInPath.Count;
			int last = clear(), steps = 0;
			for (int at = last; at < Path.pathCordinatesArray.Length - 1; at += 1000) steps++;
			for (int i = 0; i < 40 && !Open("levelCompletePopup"); i++) host.Wait(0.5f);
			Assert.True(Open("levelCompletePopup"));
			Assert.Equal(50 * balls + 100 * steps, Main.instance.scoreInCurrentLevel - score);
		}

		[Fact]
		public void Rewind_PullsTheChainBackUnderTheShareOfThePath_ThenItRollsOnAfterASecond()
		{
			GameHost host = Level(10);
			int length = Path.pathCordinatesArray.Length;
			for (int i = 0; i < 200 && Path.listOfAllBallsInPath[0].positionInPath < length * 0.8f; i++) host.Wait(0.5f);
			Main.instance.DoRewind(0.5f);
			host.Wait(0.1f);
			for (int i = 0; i < 400 && Main.instance.isRewindActive; i++) host.Wait(0.05f);
			int front = Path.listOfAllBallsInPath[0].positionInPath;
			Assert.InRange(front, (int)(length * 0.45f), (int)(length * 0.5f) - 1);
			host.Wait(1f);
			Assert.True(Path.listOfAllBallsInPath[0].positionInPath > front);
		}

		[Fact]
		public void EndByMovesOrTime_WithoutAStarOffersARewind_WithOneTheHolesFlyAndTheLevelIsWon()
		{
			GameHost host = Level(8);
			MetaData.numberOfMoves = 1;
			PlayLevelTests.Shoot(host);
			for (int i = 0; i < 20 && !Open("levelContinuePopup"); i++) host.Wait(0.5f);
			Assert.True(Open("levelContinuePopup"));

			host = Level(8);
			MetaData.numberOfMoves = 1;
			Main.instance.scoreInCurrentLevel = MetaData.scoreStars[0];
			PlayLevelTests.Shoot(host);
			for (int i = 0; i < 20 && !Open("levelCompletePopup"); i++) host.Wait(0.5f);
			Assert.True(Open("levelCompletePopup"));
			Assert.False(Open("levelContinuePopup"));

			host = Level(20);
			HUD.instance.tempTimeInLevel = 1f;
			for (int i = 0; i < 20 && !Open("levelContinuePopup"); i++) host.Wait(0.5f);
			Assert.True(Open("levelContinuePopup"));
			Assert.True(Main.instance.time_up_flag);
		}
	}
}
