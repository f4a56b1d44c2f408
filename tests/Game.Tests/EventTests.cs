using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>The timed events (arena modes, the map's treasure chests), server gifts and deep links, from the program's start.</summary>
	public class EventTests
	{
		/// <summary>Starts with the server on that folder, accepts the privacy policy and goes to the map; closes the popups other jobs open first.</summary>
		static GameHost ToMap(string folder, string deepLink = null)
		{
			GameHost host = TestGame.Start(server: TestServer.For(folder), deepLink: deepLink);
			host.Execute("call privacyPolicyPopup BtnAccept");
			host.Wait(5f);
			host.Click("PlayButton");
			host.Wait(3f);
			foreach (string other in new[] { "piggyBankPopup", "wokaMessagePopup", "wheelOfFortunePopup" })
				if (Open(other))
				{
					if (other == "wokaMessagePopup") host.Click("CollectButton"); // the Monday message
					else host.Call(other, "ClosePopup", null);
					host.Wait(2f);
				}
			return host;
		}

		/// <summary>From the map through the arena's introduction and its popup to the arena map.</summary>
		static void IntoArena(GameHost host, Arena.ArenaMode mode)
		{
			if (mode != Arena.ArenaMode.HALLOWEEN)
			{
				Assert.Contains("arenaIntroducePopup", Objects.OpenPopups());
				host.Click("OkButton");
				host.Wait(2f);
			}
			Assert.Contains("arenaTreasuresPopup", Objects.OpenPopups());
			host.Click("ArenaOkButton");
			host.Wait(4f);
			Assert.Equal("SceneArena", SceneManager.GetActiveScene().name);
		}

		static void NoEventExceptions()
		{
			// the game's frame that threw, in one of the events' files
			foreach (Exception e in Engine.Exceptions)
			{
				string frame = e.StackTrace.Split('\n').FirstOrDefault(l => l.Contains("/src/")) ?? "";
				Assert.False(new[] { "Arena", "Treasure", "Chest", "Pumpkin", "Halloween", "DeepLink", "CustomReward", "Woka" }.Any(frame.Contains), e.ToString());
			}
		}

		static bool Open(string popup) { return Objects.OpenPopups().Contains(popup); }

		/// <summary>Plays the arena level whose play popup is open: shoots until it is won, or lets the balls reach the hole.</summary>
		static void PlayArenaLevel(GameHost host, bool win)
		{
			host.Execute("call levelPlayPopup BtnGoToGameScene");
			host.Wait(1f);
			Assert.Equal("SceneGame", SceneManager.GetActiveScene().name);
			for (int i = 0; i < 40 && !Main.instance.gameIsStarted; i++) host.Wait(0.5f);
			for (int i = 0; win && i < 100 && !Main.endGame; i++) PlayLevelTests.Shoot(host);
			string popup = win ? "levelCompletePopup" : "levelContinuePopup";
			for (int i = 0; i < 120 && !Open(popup); i++) host.Wait(1f);
			Assert.True(Open(popup));
		}

		[Fact]
		public void ArenaLevelsWonFromItsMapGiveScoresAndChestsUntilItIsCompleted()
		{
			UnityEngine.Random.InitState(1);
			GameHost host = ToMap("sample-arena");
			host.Click("CloseButton"); // the map's chests popup comes first
			host.Wait(2f);
			Assert.Equal(Arena.ArenaState.ACTIVE, myUser.arena.State);
			Assert.InRange((myUser.arena.endDate - DateTime.Now).TotalMinutes, 1430, 1440);
			IntoArena(host, Arena.ArenaMode.STANDARD);
			Assert.Equal(new[] { 3, 6, 10 }, myUser.arena.arenaChests.chests.Select(c => c.level));
			Assert.True(Open("levelPlayPopup")); // the splash ends on the first level
			Assert.Equal(5, myUser.GetUserArenaLives());

			// the first level won: its score, the arena life taken at its start given back
			PlayArenaLevel(host, true);
			Assert.Equal(Main.instance.scoreInCurrentLevel, myUser.arena.arenaScores[1]);
			Assert.Equal(5, myUser.GetUserArenaLives());
			host.Execute("call levelCompletePopup GoToBackToMainMenu");
			host.Wait(8f); // the player's avatar walks to the next level
			Assert.Equal("SceneArena", SceneManager.GetActiveScene().name);

			// the second from the arena map's button: the first chest opens with its rewards
			int booster = myUser.Boosters[0];
			host.Click("LvlButton2");
			PlayArenaLevel(host, true);
			host.Execute("call levelCompletePopup GoToBackToMainMenu");
			host.Wait(8f);
			Assert.True(Open("arenaTreasureChestRewardPopup"));
			host.Click("OpenChest");
			host.Wait(2f);
			Assert.Equal(booster + 1, myUser.Boosters[0]);
			Assert.True(myUser.arena.arenaChests.chests[0].opened);
			host.Click("CollectButton");
			host.Wait(2f);
			Assert.False(Open("arenaTreasureChestRewardPopup"));

			// levels 3 and 4 won (as saved), the fifth from the arena map: the second chest opens with its own rewards
			myUser.arena.arenaScores.Add(3, 5000);
			myUser.arena.arenaScores.Add(4, 5000);
			host.Click("BackButton");
			host.Wait(3f);
			host.Execute("call Sidebar btnGoToArena");
			host.Wait(4f);
			booster = myUser.Boosters[3];
			host.Click("LvlButton5");
			PlayArenaLevel(host, true);
			host.Execute("call levelCompletePopup GoToBackToMainMenu");
			host.Wait(8f);
			host.Click("OpenChest");
			host.Wait(2f);
			Assert.True(myUser.arena.arenaChests.chests[1].opened);
			Assert.Equal(booster + 1, myUser.Boosters[3]);
			NoEventExceptions();
		}

		[Fact]
		public void ArenasLastLevelWonOpensTheLastChestAndCompletesIt()
		{
			UnityEngine.Random.InitState(1);
			GameHost host = ToMap("sample-arena");
			host.Click("CloseButton");
			host.Wait(2f);
			IntoArena(host, Arena.ArenaMode.STANDARD);
			// nine levels won and two chests opened (as saved), back through the map; the last level won
			for (int level = 1; level <= 9; level++) myUser.arena.arenaScores.Add(level, 5000);
			myUser.arena.arenaChests.chests[0].opened = myUser.arena.arenaChests.chests[1].opened = true;
			host.Click("BackButton");
			host.Wait(3f);
			host.Execute("call Sidebar btnGoToArena");
			host.Wait(4f);
			host.Click("LvlButton10");
			PlayArenaLevel(host, true);
			host.Execute("call levelCompletePopup GoToBackToMainMenu");
			for (int i = 0; i < 20 && !Open("arenaTreasureChestRewardPopup"); i++) host.Wait(1f);
			host.Click("OpenChest");
			host.Wait(2f);
			host.Click("CollectButton");
			host.Wait(2f);
			Assert.True(myUser.arena.arenaChests.chests[2].opened);
			Assert.True(Open("arenaTreasuresPopup"));
			Assert.Equal(Language.Get("arena_completed"), GameObject.Find("StandardArena/message").GetComponent<UnityEngine.UI.Text>().text);
			NoEventExceptions();
		}

		[Fact]
		public void FriendsInTheArenaAtTheirLevelsAndBesideTheScoreBar()
		{
			UnityEngine.Random.InitState(1);
			GameHost host = ToMap("sample-arena");
			Assert.True(host.Click("BtnConnectToFb"));
			host.Wait(4f);
			host.Execute("call fbConnectPopup ClosePopup");
			host.Wait(1f);
			host.Click("CloseButton");
			host.Wait(2f);
			IntoArena(host, Arena.ArenaMode.STANDARD);
			// the friends' arena scores (Mia won two levels, Leo one; players made up fill the board); each stands at the next level's button
			Assert.Equal(new[] { 27500, 9000, 0 }, myUser.ListFBUFrindsUsingApp.Take(3).Select(f => f.ArenaTotalScore));
			SceneArena arena = SceneArena._instance;
			Transform mia = arena.friendAvatarRoot.Find("FrinedAvatar100002");
			Assert.Equal(arena.buttonsArena[2].transform.localPosition + new Vector3(-4f, 115f), mia.localPosition);

			// in the arena's first level the lowest, one between and the highest are beside the score bar
			host.Click("LvlButton1");
			host.Execute("call levelPlayPopup BtnGoToGameScene");
			host.Wait(2f);
			Assert.Equal(3, HUD.instance.avatarRoot.childCount);
			NoEventExceptions();
		}

		[Fact]
		public void ArenaEndsWhenItsTimeIsUp()
		{
			GameHost host = ToMap("sample-arena");
			host.Click("CloseButton");
			host.Wait(2f);
			IntoArena(host, Arena.ArenaMode.STANDARD);
			myUser.arena.endDate = DateTime.Now.AddMinutes(-1);
			host.Click("BackButton");
			host.Wait(3f);
			Assert.True(Open("arenaTreasuresPopup"));
			Assert.Equal(Language.Get("arena_failed"), GameObject.Find("StandardArena/message").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal(Arena.ArenaState.INACTIVE, myUser.arena.State);
			NoEventExceptions();
		}

		[Fact]
		public void MapChestsActivateOpenAtTheirLevelsAndEnd()
		{
			GameHost host = ToMap("sample-arena");
			Assert.Equal(TreasureChests.State.ACTIVE, myUser.TreasureChests.state);
			Assert.Equal(new[] { 62, 63, 64 }, myUser.TreasureChests.chests.Select(c => c.level));
			Assert.True(Open("treasureChestsPopup")); // after the splash
			// the sidebar shows the running event: the chests' title and time left
			Assert.Equal(Language.Get("treasures_title"), GameObject.Find("EventTreasureChests/ChestsTitle").GetComponent<UnityEngine.UI.Text>().text);
			host.Click("CloseButton");
			host.Wait(1f);
			host.Call("arenaIntroducePopup", "ClosePopup", null);
			host.Wait(1f);
			host.Call("arenaTreasuresPopup", "ClosePopup", null);
			host.Wait(1f);

			// level 61 won: the chest at level 62 opens and gives its gold
			myUser.LevelsScores.Add(61, 5000);
			int gold = myUser.Gold;
			LoadingScene.LoadScene("SceneMap");
			host.Wait(3f);
			Assert.True(Open("treasureChestRewardPopup"));
			host.Click("OpenChest");
			host.Wait(2f);
			Assert.Equal(gold + 20, myUser.Gold);
			host.Click("CollectButton");
			host.Wait(2f);
			Assert.True(Open("treasureChestsPopup"));
			host.Click("CloseButton");
			host.Wait(1f);

			myUser.TreasureChests.endDate = DateTime.Now.AddMinutes(-1);
			LoadingScene.LoadScene("SceneMap");
			host.Wait(3f);
			Assert.Equal(TreasureChests.State.INACTIVE, myUser.TreasureChests.state);
			Assert.Equal(Language.Get("treasures_failed"), GameObject.Find("treasureChestsPopup/message").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Null(GameObject.Find("EventTreasureChests"));
			NoEventExceptions();
		}

		/// <summary>A server folder of the test's own: sample-arena with the chests' and the arena's starts (server time tokens or dates) moved.</summary>
		static string LaterStart(string chestsStart, string arenaStart)
		{
			string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			string sample = Path.Combine(Path.GetDirectoryName(TestServer.Sample), "sample-arena");
			foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(folder, Path.GetRelativePath(sample, file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.WriteAllText(copy, File.ReadAllText(file).Replace("\\\"StartDate\\\":\\\"$NOW-10$", "\\\"StartDate\\\":\\\"" + chestsStart).Replace("\\\"DateStart\\\":\\\"$NOW-10$", "\\\"DateStart\\\":\\\"" + arenaStart));
			}
			return folder;
		}

		[Fact]
		public void EventsWithALaterStartWait_MapChestsActivateAtTheirStart()
		{
			GameHost host = ToMap(LaterStart("$NOW+60$", "$NOW+60$"));
			Assert.Equal(TreasureChests.State.COUNTDOWN, myUser.TreasureChests.state);
			Assert.False(Open("treasureChestsPopup"));
			// the arena, which starts later too, cannot be entered before its start
			Assert.Equal(Arena.ArenaState.COUNTDOWN, myUser.arena.State);
			host.Execute("call Sidebar btnGoToArena");
			host.Wait(2f);
			Assert.Equal("SceneMap", SceneManager.GetActiveScene().name);

			// its start passed, the avatar arrives at the next level: the chests start from there
			myUser.TreasureChests.startDate = DateTime.Now.AddMinutes(-1);
			myUser.LevelsScores.Add(61, 5000);
			Map.playMovingPlayerAnimation = true;
			LoadingScene.LoadScene("SceneMap");
			for (int i = 0; i < 20 && !Open("treasureChestsPopup"); i++) host.Wait(1f);
			Assert.Equal(TreasureChests.State.ACTIVE, myUser.TreasureChests.state);
			Assert.Equal(new[] { 63, 64, 65 }, myUser.TreasureChests.chests.Select(c => c.level));
			NoEventExceptions();
		}

		[Fact]
		public void SidebarsArenaTimerCountsToTheStartActivatesTheArenaOnTheMapAndGoesThere()
		{
			GameHost host = ToMap(LaterStart("$NOW+60$", DateTime.Now.AddSeconds(25).ToString("yyyy-MM-ddTHH:mm:ss")));
			UnityEngine.UI.Text title = GameObject.Find("EventArena/ArenaTitle").GetComponent<UnityEngine.UI.Text>();
			UnityEngine.UI.Text time = GameObject.Find("EventArena/ArenaTime").GetComponent<UnityEngine.UI.Text>();
			Assert.Equal(Language.Get("event_countdown"), title.text);
			Assert.False(host.Click("ArenaGoButton"));
			string counted = time.text;
			host.Wait(3f);
			Assert.NotEqual(counted, time.text);
			Assert.EndsWith(Language.Get("date_format_secunde"), time.text);

			// at the start, on the map, the timer activates the arena
			for (int i = 0; i < 30 && !Open("arenaIntroducePopup"); i++) host.Wait(1f);
			Assert.True(Open("arenaIntroducePopup"));
			Assert.Equal(Arena.ArenaState.ACTIVE, myUser.arena.State);
			Assert.Equal("SceneMap", SceneManager.GetActiveScene().name);
			Assert.Equal(Language.Get("arena_title"), title.text);
			host.Click("OkButton");
			host.Wait(2f);
			host.Call("arenaTreasuresPopup", "ClosePopup", null);
			host.Wait(2f);
			Assert.True(host.Click("ArenaGoButton"));
			host.Wait(4f);
			Assert.Equal("SceneArena", SceneManager.GetActiveScene().name);
			NoEventExceptions();
		}

		[Fact]
		public void HalloweenGateWaitsForPumpkinsAndOpensWithGoldOrAnAd()
		{
			UnityEngine.Random.InitState(1);
			GameHost host = ToMap("sample-halloween");
			IntoArena(host, Arena.ArenaMode.HALLOWEEN);
			Assert.Equal(new[] { 5, 13, 25 }, myUser.arena.arenaChests.chests.Select(c => c.level));
			// four levels won (as saved), back through the map; the fifth won with its pumpkin balls: the first gate's timer starts
			for (int level = 1; level <= 4; level++) myUser.arena.arenaScores.Add(level, 5000);
			myUser.Gold = 40;
			host.Click("BackButton");
			host.Wait(3f);
			host.Execute("call Sidebar btnGoToArena");
			host.Wait(4f);
			host.Click("LvlButton5");
			PlayArenaLevel(host, true);
			int stars = MetaData.scoreStars.Take(3).Count(t => Main.instance.scoreInCurrentLevel >= t);
			Assert.True(Main.instance.pumpkinsInCurrentLevel > 0);
			Assert.Equal(Main.instance.pumpkinsInCurrentLevel + GameSettings.marbleweenStarValues[stars], myUser.PumpkinCounter);
			host.Execute("call levelCompletePopup GoToBackToMainMenu");
			for (int i = 0; i < 20 && !Open("halloweenStatusPopup"); i++) host.Wait(1f);
			Assert.True(Open("halloweenStatusPopup"));
			Assert.True(myUser.IsPumpkinTimerActive);
			Assert.Equal(myUser.PumpkinCounter + "/150", GameObject.Find("PumpkinButton/Pumpkins").GetComponent<UnityEngine.UI.Text>().text);
			host.Click("BuyButton");
			host.Wait(2f);
			Assert.Equal(40 - GameSettings.marbleweenGateCosts[0], myUser.Gold);
			Assert.Equal(PumpkinState.SecondChest, myUser.PumpkinState);
			Assert.True(Open("arenaTreasureChestRewardPopup")); // the first chest
			int pumpkins = myUser.PumpkinCounter;
			host.Call("halloweenStatusPopup", "GivePumpkins", null); // the rewarded ad's callback
			Assert.Equal(pumpkins + 10, myUser.PumpkinCounter);
			NoEventExceptions();
		}

		[Theory]
		[InlineData(0, 0, 0)]
		[InlineData(149, 5, 0)]
		[InlineData(150, 4, 0)]
		[InlineData(150, 5, 1)]
		[InlineData(400, 5, 1)]
		[InlineData(400, 13, 2)]
		[InlineData(780, 25, 3)]
		public void PumpkinStateIsTheLowerOfThresholdAndGate(int pumpkins, int levelsWon, int state)
		{
			myUser.arena = new Arena();
			for (int level = 1; level <= levelsWon; level++) myUser.arena.arenaScores.Add(level, 1);
			myUser.PumpkinCounter = pumpkins;
			Assert.Equal(state, (int)myUser.PumpkinState);
		}

		[Theory]
		[InlineData("sample-valentine", Arena.ArenaMode.VALENTINE)]
		[InlineData("sample-hard", Arena.ArenaMode.HARD)]
		public void SingleChestArenaLosesItsScoresWithALife(string folder, Arena.ArenaMode mode)
		{
			UnityEngine.Random.InitState(1);
			GameHost host = ToMap(folder);
			IntoArena(host, mode);
			Assert.Equal(new[] { 5 }, myUser.arena.arenaChests.chests.Select(c => c.level));
			Assert.True(Open("levelPlayPopup")); // the chest splash ends on the first level
			Assert.True(myUser.arena.RewindWarningPopup());
			// the first level won, the next one lost: quitting past the warning loses the arena's scores with the life
			PlayArenaLevel(host, true);
			host.Execute("call levelCompletePopup GoToBackToMainMenu");
			for (int i = 0; i < 20 && !Open("levelPlayPopup"); i++) host.Wait(1f);
			PlayArenaLevel(host, false);
			Assert.Single(myUser.arena.arenaScores);
			host.Execute("call levelContinuePopup QuitButton");
			Assert.True(Open("arenaRewindWarningPopup"));
			host.Click("QuitButton");
			host.Wait(3f);
			Assert.False(Open("arenaRewindWarningPopup"));
			Assert.Empty(myUser.arena.arenaScores);
			for (int i = 0; i < 30 && !Open("levelFailPopup"); i++) host.Wait(1f);
			Assert.True(Open("levelFailPopup"));
			NoEventExceptions();
		}

		[Fact]
		public void ArenaActivationNeedsANewerVersionAndFiftyLevels()
		{
			myUser.arena = new Arena();
			myUser.arena.version = 60;
			myUser.LevelsScores = Enumerable.Range(1, 50).ToDictionary(l => l, l => 1);
			Assert.True(Arena.CheckArenaActivation(61));
			Assert.False(Arena.CheckArenaActivation(60));
			myUser.LevelsScores.Remove(50);
			Assert.False(Arena.CheckArenaActivation(61));
			myUser.LevelsScores = Enumerable.Range(1, 40).ToDictionary(l => l, l => 1);
			Assert.Equal(new[] { 3, 1, 1, 3 }, new[] { 1, 2, 3, 4 }.Select(Arena.GetNumberOfChests));
			// map chests: the first and the next level share a map part, the last chest level exists
			Assert.True(Treasures.CheckAvailableLevels(9, 10)); // 40 played: levels 41 and 50 share a part
			Assert.False(Treasures.CheckAvailableLevels(10, 10)); // levels 41 and 51 do not
			Assert.False(Treasures.CheckAvailableLevels(1, 1000)); // past the last level
		}

		[Theory]
		[InlineData("https://app.example/?deeplinkid=d1&deeplinktype=linkpartappk&linkparttype=shop", "LinkPartShopShow")]
		[InlineData("{\"data\":{\"deeplinkid\":\"d2\",\"deeplinktype\":\"linkpartappk\",\"linkparttype\":\"leaderboard\"}}", "LinkPartLeaderboardShow")]
		[InlineData("{\"data\":\"{\\\"deeplinkid\\\":\\\"d7\\\",\\\"deeplinktype\\\":\\\"linkpartappk\\\",\\\"linkparttype\\\":\\\"shop\\\"}\"}", "LinkPartShopShow")]
		[InlineData("{\"url\":\"https://app.example/?deeplinkid=d3&deeplinktype=linkpartappk&linkparttype=supersale\"}", "LinkPartSuperSaleShow")]
		[InlineData("{\"deeplinkid\":\"d4\",\"deeplinktype\":\"specialoffer\"}", "LinkPartSpecialOfferShow")]
		[InlineData("{\"l\":\"https://app.example/?deeplinkid=d5&deeplinktype=fbconnect\"}", "FacebookConnectFlag")]
		[InlineData("https://app.example/?deeplinkid=d6&deeplinktype=simpleopenappk", null)]
		[InlineData("not a link", null)]
		public void DeepLinkSetsItsFlag(string link, string flag)
		{
			Statics.Restore();
			DeepLinksController.DeserializeDeepLink(link);
			foreach (FieldInfo f in typeof(DeepLinksController).GetFields().Where(f => f.FieldType == typeof(bool)))
				Assert.Equal(f.Name == flag, (bool)f.GetValue(null));
		}

		[Fact]
		public void RewardLinkGivesItsGoldThroughTheServersAnswer()
		{
			GameHost host = ToMap("sample-arena", "{\"userdata\":{\"deeplinkid\":\"r1\",\"deeplinktype\":\"reward\",\"deeplinkreachhowmany\":\"20\",\"rewardtype\":\"goldamount\",\"rewardamount\":\"25\"}}");
			// the piggy bank and the wheel go first; the reward is the deep link's popup
			Assert.True(Open("customRewardPopup"));
			int gold = myUser.Gold;
			host.Click("CollectButton");
			host.Wait(1f);
			Assert.Equal(gold + 25, myUser.Gold);
			NoEventExceptions();
		}

		[Fact]
		public void ShopLinkOpensTheShopOnTheMap()
		{
			ToMap("sample-arena", "https://app.example/?deeplinkid=d1&deeplinktype=linkpartappk&linkparttype=shop");
			Assert.True(Open("shopPopupNew"));
		}

		[Fact]
		public void MondayMessageWaitsInTheInbox()
		{
			GameHost host = TestGame.Start(server: TestServer.Url);
			host.Execute("call privacyPolicyPopup BtnAccept");
			host.Wait(3f);
			// the server's Monday message, as its answer adds it
			bool monday = DateTime.Now.DayOfWeek == DayOfWeek.Monday;
			Assert.Equal(monday, myUser.ListOfReceivedMessages.Any(m => m.messageType == "daily3"));
			if (!monday)
			{
				myUser.AddMessageToList(new Message("daily3", "CylevexCylevex" + DateTime.Now, "1", Language.Get("free_3lives_received")));
				Map.wokaMessageRecived = true;
			}
			host.Click("PlayButton");
			host.Wait(3f);
			host.Call("welcomePopup", "HidePopupWelcome", null);
			host.Wait(1f);
			Assert.True(Open("wokaMessagePopup"));
			host.Click("CollectButton");
			host.Wait(3f);
			Assert.False(Open("wokaMessagePopup"));
			Assert.Contains(myUser.ListOfReceivedMessages, m => m.messageType == "daily3");
		}
	}
}
