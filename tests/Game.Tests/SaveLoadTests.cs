/*
 * Checks that the user survives a save and load through SaveLoadData, and that a save holding JSON
 * which is not a user falls back to the default user. Loading goes through SaveLoadData's private
 * LoadUserFromDevice by reflection, and the results are read from myUser. Quests and chests are
 * compared as MiniJSON strings of their dictionary forms rather than as objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SaveLoadTests
	{
		static User LoadUserFromDevice()
		{
			// LoadUserFromDevice is private and static, so it is invoked by reflection with no
			// target and no arguments. The returned User is discarded by the caller, because the
			// assertions read myUser.
			return (User)typeof(SaveLoadData).GetMethod("LoadUserFromDevice", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		}

		[Fact]
		public void SavedUserLoadsBackEqual()
		{
			TestGame.Start();
			myUser.Gold = 321;
			myUser.LevelsScores = new Dictionary<int, int> { { 1, 5000 }, { 2, 7200 }, { 3, 150 } };
			myUser.ListOfReceivedMessages = new List<Message> { new Message("life", "100002", "12", "Mia sent a life") };
			myUser.MyQuests[0].completedCount = 4;
			myUser.MyQuests[0].isActive = true;
			List<Chest> chests = new List<Chest> { new Chest(new List<string> { "Gold", "Booster2" }, new List<int> { 10, 1 }, 7, true), new Chest() };
			myUser.TreasureChests = new TreasureChests(60, DateTime.Now, DateTime.Now.AddDays(1), 1440, chests, TreasureChests.State.ACTIVE);
			TreasureChests arenaChests = new TreasureChests(60, DateTime.Now, DateTime.Now.AddDays(1), 0, new List<Chest> { new Chest(new List<string> { "InfinityLives" }, new List<int> { 30 }, 2, false) }, TreasureChests.State.ACTIVE);
			myUser.arena = Arena.NewArena(60, Arena.ArenaState.ACTIVE, DateTime.Now, DateTime.Now.AddDays(1), 1440, Arena.ArenaMode.STANDARD, new List<int> { 11, 12, 13 }, arenaChests, new Dictionary<int, int> { { 1, 900 } });
			// The quests are serialized before the save because the list is replaced with an empty
			// one before the load.
			string quests = Json(myUser.MyQuests.Select(q => q.ConvertQuestToDict()));

			SaveLoadData.Instance.SaveUserDataInstance("Test", true);
			// Each saved field is overwritten with an empty or default value, so an assertion
			// below can only pass if its value came back from the save.
			myUser.Gold = 0;
			myUser.LevelsScores = new Dictionary<int, int>();
			myUser.ListOfReceivedMessages = new List<Message>();
			myUser.MyQuests = new List<Quest>();
			myUser.TreasureChests = Treasures.GetDefaultTreasureChests();
			myUser.arena = new Arena();
			LoadUserFromDevice();

			Assert.Equal(321, myUser.Gold);
			Assert.Equal(new Dictionary<int, int> { { 1, 5000 }, { 2, 7200 }, { 3, 150 } }, myUser.LevelsScores);
			Assert.Equal(new[] { new Message("life", "100002", "12", "Mia sent a life") }, myUser.ListOfReceivedMessages);
			Assert.Equal(quests, Json(myUser.MyQuests.Select(q => q.ConvertQuestToDict())));
			Assert.Equal(60, myUser.TreasureChests.version);
			Assert.Equal(TreasureChests.State.ACTIVE, myUser.TreasureChests.state);
			Assert.Equal(Json(chests.Select(c => c.toDictionary())), Json(myUser.TreasureChests.chests.Select(c => c.toDictionary())));
			Assert.Equal(60, myUser.arena.version);
			Assert.Equal(Arena.ArenaMode.STANDARD, myUser.arena.arenaMode);
			Assert.Equal(new[] { 11, 12, 13 }, myUser.arena.levels);
			Assert.Equal(new Dictionary<int, int> { { 1, 900 } }, myUser.arena.arenaScores);
			Assert.Equal(Json(arenaChests.chests.Select(c => c.toDictionary())), Json(myUser.arena.arenaChests.chests.Select(c => c.toDictionary())));
		}

		/// <summary>
		/// Both sides go through the same serializer, so two lists match only when their entries
		/// serialize alike and in the same order.
		/// </summary>
		static string Json(IEnumerable<Dictionary<string, object>> items)
		{
			return Cylevex.MiniJSON.Json.Serialize(items.ToList());
		}

		[Fact]
		public void CorruptSaveFallsBackToTheDefaultUser()
		{
			string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataDir);
			// The userData string is valid JSON but holds no user fields, and the test expects the
			// load to fall back to User.ReturnDefaultUser.
			File.WriteAllText(Path.Combine(dataDir, "PlayerPrefs.json"), "{\"userData\": \"{\\\"corrupted\\\":true}\"}");
			myUser.Gold = 999;
			TestGame.Start(dataDir: dataDir);
			Assert.Equal(User.ReturnDefaultUser().Gold, myUser.Gold);
			Assert.Empty(myUser.LevelsScores);
			// Startup still reaches the privacy policy popup after the fallback.
			Assert.Contains("privacyPolicyPopup", Host.Objects.OpenPopups());
		}
	}
}
