/*
 * These tests start the game through StartOnMap with saved user data, which, with Levels and
 * myUser, can only come from the static import of ShopTests, since C# allows no methods or fields
 * at namespace level. They drive the game by host commands ("click", "call") and timed waits, then
 * check both the visible popups and the user's saved state. Random.InitState seeds fix each run's
 * draws, so prizes, quests and level play repeat. Every test ends by checking that
 * Engine.Exceptions stayed empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.ShopTests;

namespace Game.Tests
{
	/// <summary>Wheel of fortune, quests, achievements, rewarded videos and the rate prompt, from the program's start.</summary>
	public class RewardsTests
	{
		/// <summary>
		/// A shorthand so the rate test can open its popup without repeating the Instance lookup.
		/// </summary>
		static SingletonePopupMain Popups { get { return SingletonePopupMain.Instance; } }

		/// <summary>
		/// The item count is the total of boosters and super balls, so the wheel test can see
		/// whether a claim gave an item prize.
		/// </summary>
		static int Items() { return myUser.Boosters.Sum() + myUser.SuperBalls.Sum(); }

		[Fact]
		public void WheelSpinsShowsThePrizeClaimsItThenGivesAnAdSpin()
		{
			UnityEngine.Random.InitState(7);
			// Forty won levels and a null wheel entry let the start create a wheel with a free
			// spin.
			GameHost host = StartOnMap(new Dictionary<string, object> { { "LevelsScores", Levels(40) }, { "WheelOfFortune", null } });
			// The super sale popup is closed first, so the wheel popup's turn button is the one
			// clicked later.
			host.Execute("call superSalePopup ClosePopup");
			host.Wait(1f);
			if (Objects.OpenPopups().Contains("wokaMessagePopup")) // the Monday message comes before the wheel
			{
				host.Click("CollectButton");
				host.Wait(2f);
			}
			WheelOfFortunePopup wheel = TestGame.Popup<WheelOfFortunePopup>();
			Assert.Equal(QuateLio.WheelState.SpinAvailable, myUser.wheelOfFortune.GetWheelState());
			// Eight sectors are checked, and each must hold exactly one reward child.
			Assert.Equal(8, wheel.rewardRoots.Count(r => r.transform.childCount == 1));

			host.Execute("click TurnButton");
			// The prize panel stays hidden right after the click and appears only after a
			// one-second wait.
			Assert.False(wheel.prizePopup.activeSelf);
			host.Wait(1f);
			Assert.True(wheel.prizePopup.activeSelf);
			Assert.NotEqual(0, wheel.prizeRoot.transform.childCount);
			bool lives = myUser.InfinityLivesPlayTimeEnd > DateTime.Now;
			// Spinning alone gives nothing yet; the reward arrives only when hideReward claims it.
			Assert.Equal(0, Items());

			host.Execute("call wheelOfFortunePopup hideReward");
			host.Wait(1f);
			// The prize may be an item or infinite lives, so either change shows that the claim
			// took effect.
			Assert.True(Items() > 0 || myUser.InfinityLivesPlayTimeEnd > DateTime.Now);
			Assert.InRange((DateTime.Now - myUser.wheelOfFortune.lastPrizeDate).TotalSeconds, 0, 5);
			// The next free spin is about 36 hours away, and the range allows for the seconds
			// since the claim.
			Assert.InRange(myUser.wheelOfFortune.GetTimeToNextSpin().TotalHours, 35.9, 36);

			// the next spin is the ad's: the video plays, the wheel spins, the claim uses up the ad
			Assert.Equal(QuateLio.WheelState.AdAvailable, myUser.wheelOfFortune.GetWheelState());
			Assert.True(wheel.adSpinAddon.activeSelf);
			// The ad spin uses the same button; the 1.5 s wait covers the video and then the spin.
			host.Execute("click TurnButton");
			host.Wait(1.5f);
			Assert.True(wheel.prizePopup.activeSelf);
			host.Execute("call wheelOfFortunePopup hideReward");
			host.Wait(1f);
			// Claiming the ad spin uses up the ad, and the wheel then reports no spin of either
			// kind and closes.
			Assert.Equal(QuateLio.AdState.Unavailable, myUser.wheelOfFortune.adAvailable);
			Assert.Equal(QuateLio.WheelState.Unavailable, myUser.wheelOfFortune.GetWheelState());
			Assert.False(wheel.gameObject.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void WheelOddsFollowTheCumulativePercentages()
		{
			TestGame.Start();
			WheelOfFortune wheel = WheelOfFortune.GetDefaultWheelOfFortune();
			// The rewards hold cumulative upper bounds, not the share of each sector.
			Assert.Equal(new[] { 14, 28, 42, 56, 70, 84, 94, 100 }, wheel.rewardList.Select(r => (int)r.percentage));
			UnityEngine.Random.InitState(1);
			int[] hits = new int[8];
			// 10100 draws spread over 101 equally likely values give 100 hits per value; for
			// example, the first sector's 15 values expect 1500 and the last sector's 6 values (95
			// to 100) expect 600, each within ±150.
			for (int i = 0; i < 10100; i++) hits[wheel.GetRewardIndex()]++;
			// a draw of 0..100 inclusive: 15 values for the first sector, 14 for the next five, 10, 6
			int[] expected = { 1500, 1400, 1400, 1400, 1400, 1400, 1000, 600 };
			for (int i = 0; i < 8; i++) Assert.InRange(hits[i], expected[i] - 150, expected[i] + 150);
		}

		[Fact]
		public void QuestsProgressFromPlayAreClaimedAndSkipped()
		{
			UnityEngine.Random.InitState(3);
			// Quest version 0 is older than the server's list, and the tutorial entry for level 2
			// is marked as seen so play isn't interrupted.
			GameHost host = StartOnMap(new Dictionary<string, object> { { "LevelsScores", Levels(1) }, { "Gold", 0 }, { "QuestsVersion", 0 }, { "TutorialWatched", new Dictionary<string, object> { { "2", true } } } });
			// the server's list (a newer version) was added to the quests
			Assert.Contains(myUser.MyQuests, q => q.questText == "pop_balls" && q.questCount == 200);
			Assert.Equal(3, myUser.MyQuests.Count(q => q.isActive));
			Quest levels = myUser.MyQuests.First(q => q.isActive && q.questText == "complete_levels");
			Quest balls = myUser.MyQuests.First(q => q.isActive && q.questText == "pop_balls");

			// level 2 won for the first time: one more level (the last it needs), its popped balls
			levels.completedCount = levels.questCount - 1;
			host.Execute("click LvlButton2");
			host.Execute("call levelPlayPopup BtnGoToGameScene");
			host.Wait(2f);
			// a pop quest for a colour the level lacks
			string absent = Quests.Instance.Balls.First(b => !MetaData.typeOfballsInCurentLevel.Any(t => t.image == b));
			// An added pop quest for a colour the level lacks must stay at zero, which shows that
			// pops count by colour.
			Quest colour = new Quest("pop_balls", 100, 0, absent, false, "gold", 1, 0, true, false);
			myUser.MyQuests.Add(colour);
			for (int i = 0; i < 100 && !Main.endGame; i++) PlayLevelTests.Shoot(host);
			// Level end and the complete popup come after a delay, so this polls once per second
			// for up to 20 seconds.
			for (int i = 0; i < 20 && TestGame.Popup<LevelCompletePopup>() == null; i++) host.Wait(1f);
			Assert.True(levels.completed);
			Assert.Equal(Main.instance.destroyedBallByType.Values.Sum(), balls.completedCount);
			Assert.Equal(0, colour.completedCount);
			// The colour quest is removed before the map, so only the original quests reach the
			// quests popup.
			myUser.MyQuests.Remove(colour);
			Assert.True(Map.showQuestsPopup);
			host.Execute("call levelCompletePopup GoToBackToMainMenu");
			// The wait covers the scene change back to the map, where the quests popup must be the
			// only one open.
			host.Wait(8f);
			Assert.Equal(new[] { "questsPopup" }, Objects.OpenPopups());

			host.Execute("click CompleteQuest");
			// Gold began at 0, so the balance equals the claimed quest's reward.
			Assert.Equal(levels.rewardCount, myUser.Gold);
			Assert.False(levels.completed);
			Assert.Equal(0, levels.completedCount);
			// A claimed quest goes on hold, its progress is reset, and a reward popup replaces the
			// quests popup.
			Assert.Single(myUser.questsOnHold);
			Assert.Contains("questRewardPopup", Objects.OpenPopups());
			host.Wait(1f);
			Assert.DoesNotContain("questsPopup", Objects.OpenPopups());

			// the map's sidebar lists the quests too and skips one
			Map._instance.SidebarOpen();
			host.Execute("click Sidebar/QuestHandler/QuestsFields/Quest0/SkipQuest");
			Assert.Equal(2, myUser.questsOnHold.Count);
			// A skip also puts a quest on hold, yet three quests stay active, so another takes its
			// place.
			Assert.Equal(3, myUser.MyQuests.Count(q => q.isActive));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AchievementsSignInSaveTheIdAndOpenTheirUi()
		{
			GameHost host = StartOnMap(new Dictionary<string, object>());
			// On a normal start, sign-in stores the platform user's id, and achievements then open
			// without the service popup.
			Assert.Equal(Social.localUser.id, myUser.GoogleServiceID);
			host.Execute("click BtnShowAchievements");
			Assert.DoesNotContain("googleServicePopup", Objects.OpenPopups());

			// a player whose sign-in failed before is told, and can connect from there
			host = StartOnMap(new Dictionary<string, object> { { "GoogleServiceID", "-1" } });
			host.Execute("click BtnShowAchievements");
			Assert.Contains("googleServicePopup", Objects.OpenPopups());
			host.Execute("call googleServicePopup btnConnect");
			host.Wait(1f);
			Assert.Equal(Social.localUser.id, myUser.GoogleServiceID);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void RewardedVideoRefillsLivesAfterTheAdAndTheCooldownHolds()
		{
			// The player starts with no lives, so the lives button opens the popup that offers an
			// ad.
			GameHost host = StartOnMap(new Dictionary<string, object> { { "Lives", 0 }, { "Last5LivesTime", DateTime.Now.ToString() } });
			host.Execute("click BuyLivesButton");
			Assert.Contains("moreLivesPopup", Objects.OpenPopups());
			host.Execute("call moreLivesPopup BtnWatchAd");
			host.Wait(2f);
			Assert.Equal(5, myUser.GetUserLives());
			// Once the refill video is watched, it is no longer offered.
			Assert.False(UnityAds.Instance.IsRefillAdReady(AdService.ADMOB, AdPlacement.refillVideo));

			// every placement rewards after the ad closes; rewind waits its cooldown once watched
			foreach (AdPlacement placement in new[] { AdPlacement.rewindVideo, AdPlacement.halloween, AdPlacement.wheelOfFortune })
			{
				int rewarded = 0;
				UnityAds.Instance.ShowAd(() => rewarded++, placement);
				// The reward callback doesn't run during ShowAd itself; it runs within the
				// following second.
				Assert.Equal(0, rewarded);
				host.Wait(1f);
				Assert.Equal(1, rewarded);
			}
			Assert.True(UnityAds.Instance.IsRewindAdReady(AdService.ADMOB, AdPlacement.rewindVideo));
			UnityAds.Instance.SetRewindAdTime();
			// SetRewindAdTime starts the rewind cooldown, so the rewind ad that was ready before
			// is now refused.
			Assert.False(UnityAds.Instance.IsRewindAdReady(AdService.ADMOB, AdPlacement.rewindVideo));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void RateAppAfterItsLevelsAndDaysLaterAndNeverAreKept()
		{
			UnityEngine.Random.InitState(1);
			// Nine won levels and a last prompt three days ago let the next win bring up the rate
			// prompt.
			GameHost host = StartOnMap(new Dictionary<string, object> { { "LevelsScores", Levels(9) }, { "RateItLastDate", DateTime.Now.AddDays(-3).ToString() }, { "TutorialWatched", new Dictionary<string, object> { { "1", true } } } });
			// a level won: the complete popup's score count ends with the prompt
			host.Execute("click LvlButton1");
			host.Execute("call levelPlayPopup BtnGoToGameScene");
			host.Wait(2f);
			for (int i = 0; i < 100 && !Main.endGame; i++) PlayLevelTests.Shoot(host);
			for (int i = 0; i < 20 && TestGame.Popup<RateAppPopup>() == null; i++) host.Wait(1f);
			Assert.Contains("levelCompletePopup", Objects.OpenPopups());
			Assert.Contains("rateAppPopup", Objects.OpenPopups());
			myUser.RateItLastDate = DateTime.Now.AddDays(-1).ToString();
			// A last prompt only one day ago blocks it again, while fifteen levels with an old
			// enough date allow it.
			Assert.False(myUser.RateApp());
			myUser.LevelsScores = new Dictionary<int, int>(Enumerable.Range(1, 15).ToDictionary(i => i, i => 1000));
			Assert.True(myUser.RateApp());

			host.Execute("call rateAppPopup BtnLater");
			host.Wait(1f);
			Assert.DoesNotContain("rateAppPopup", Objects.OpenPopups());
			// "Later" records a new date, which blocks the prompt and is written into the saved
			// userData string.
			Assert.False(myUser.RateApp());
			Assert.Contains("\"RateItLastDate\":\"" + myUser.RateItLastDate + "\"", PlayerPrefs.GetString("userData"));

			myUser.RateItLastDate = DateTime.Now.AddDays(-2).ToString();
			Popups.ShowRateAppPopup();
			host.Execute("call rateAppPopup BtnNever");
			// "Never" stores DateTime.MinValue, and after that even a sixteenth level doesn't
			// bring the prompt back.
			Assert.Equal(DateTime.MinValue.ToString(), myUser.RateItLastDate);
			myUser.LevelsScores.Add(16, 1);
			Assert.False(myUser.RateApp());
			Assert.Empty(Engine.Exceptions);
		}
	}
}
