/*
 * Tests the friend features end to end against the test server. Most tests reach the map logged in
 * through OnMapConnected, then click or call into popups. They check myUser, FB.result, the open
 * popups, captured console output and Engine.Exceptions. The rules tests skip the UI: they build
 * friends with Friend and fill the ban dictionaries directly. Printed swaps Console.Out to capture
 * what the dialogs, notification calls and analytics wrappers print. Many expected values are the
 * sample's ids, names and scores, so changing the sample changes these tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using FBWin;
using Xunit;

namespace Game.Tests
{
	/// <summary>The friends' jobs from the program's start against the server stand-in's sample (friends 100002 Mia, 100003 Leo, 100004 Nora).</summary>
	public class FriendsTests
	{
		/// <summary>
		/// Inbox rows are named by message type plus sender id, for example "life100002", with the
		/// clickable Button as their child.
		/// </summary>
		const string Inbox = "PopupCanvas/messagePopup/ListRoot/";

		/// <summary>On the map, connected to Facebook with the map's button, the connect popup closed.</summary>
		static GameHost OnMapConnected(string server = null)
		{
			// A null server falls back to TestServer.Url; the steps run in the order the screens
			// appear, and the waits let each one finish.
			GameHost host = TestGame.Start(server: server ?? TestServer.Url);
			host.Execute("call privacyPolicyPopup BtnAccept");
			host.Wait(5f);
			host.Click("PlayButton");
			host.Wait(3f);
			host.Execute("call welcomePopup HidePopupWelcome");
			host.Wait(1f);
			// The assert sits in the helper, so a missing map connect button fails the calling
			// test at once.
			Assert.True(host.Click("BtnConnectToFb"));
			host.Wait(3f);
			// The connect popup is closed so later clicks reach the map.
			host.Execute("call fbConnectPopup ClosePopup");
			host.Wait(4f);
			return host;
		}

		/// <summary>Runs the action with standard output kept, and returns what was printed.</summary>
		static string Printed(Action action)
		{
			// The writer is restored in finally, so output after a throwing action is not
			// swallowed.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try { action(); }
			finally { Console.SetOut(console); }
			return output.ToString();
		}

		static string[] Texts(Transform list, Func<Transform, Text> text)
		{
			// Rows are read in child order, so the asserts check the order shown on screen as well
			// as the texts.
			return list.Cast<Transform>().Select(row => text(row).text).ToArray();
		}

		[Fact]
		public void InboxTakesLivesAnswersAsksAndSendsKeys()
		{
			GameHost host = OnMapConnected();
			// The next asserts expect five lives after one life is taken, so the player starts
			// this step one short of that.
			myUser.RemoveUserLives(1, "LevelStarted1");
			host.Click("BtnOpenMessagesPopup");
			host.Wait(1f);
			foreach (string row in new[] { "life100002", "life100004", "ask100003", "keyRequest100004", "gateKey100002", "gateKey100003" })
				Assert.NotNull(GameObject.Find(Inbox + row));

			Assert.True(host.Click(Inbox + "life100002/Button"));
			host.Wait(1f);
			Assert.Equal(5, myUser.GetUserLives());
			Assert.Null(GameObject.Find(Inbox + "life100002"));
			// Taking a friend's life also puts that friend on the send-lives ban list.
			Assert.True(myUser.IsFriendBannedSendLives("100002"));
			// at five lives a life waits in the inbox
			Assert.False(host.Click(Inbox + "life100004/Button"));
			Assert.Contains(myUser.ListOfReceivedMessages, m => m.messageType == "life" && m.messageSender == "100004");

			host.Click(Inbox + "ask100003/Button");
			host.Click(Inbox + "keyRequest100004/Button");
			host.Wait(1f);
			// Answering the ask sends a life back to 100003, which bans him; both answered
			// messages leave the list.
			Assert.True(myUser.IsFriendBannedSendLives("100003"));
			Assert.DoesNotContain(myUser.ListOfReceivedMessages, m => m.messageType == "ask" || m.messageType == "keyRequest");
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ThirdKeyOpensTheGate()
		{
			GameHost host = OnMapConnected();
			// All 50 levels are scored and the first gate is closed, which is the state the gate
			// keys act on.
			myUser.LevelsScores = Enumerable.Range(1, 50).ToDictionary(level => level, level => 1000);
			myUser.GatesPassed[0] = false;
			// Keys are counted across messages: the accepted key from 100004 plus the one from
			// 100002 makes two and leaves the gate shut, and the one from 100003 makes three and
			// opens it.
			myUser.AddMessageToList(new Message("gateKeyAccepted", "100004", string.Empty, string.Empty));
			host.Click("BtnOpenMessagesPopup");
			host.Wait(1f);

			host.Click(Inbox + "gateKey100002/Button");
			Assert.False(myUser.GatesPassed[0]);
			host.Click(Inbox + "gateKey100003/Button");
			host.Wait(1f);
			Assert.True(myUser.GatesPassed[0]);
			// The substring "ey" covers gateKey, gateKeyAccepted and keyRequest, so no key message
			// of any kind may remain.
			Assert.DoesNotContain(myUser.ListOfReceivedMessages, m => m.messageType.Contains("ey"));
			Assert.Contains("unlockGatePopup", Objects.OpenPopups());
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void SendLivesToChosenFriendsAndAskAll()
		{
			GameHost host = OnMapConnected();
			host.Click("BtnSendLives");
			host.Wait(1f);
			SendLivesPopup popup = TestGame.Popup<SendLivesPopup>();
			// Rows are named by friend id in the sample's order, and sending stays disabled until
			// a friend is chosen.
			Assert.Equal(new[] { "100002", "100003", "100004" }, popup.cylevexFriendsRootList.transform.Cast<Transform>().Select(t => t.name));
			Assert.False(popup.sendLivesButton.interactable);

			host.Click("PopupCanvas/sendLivesPopup/CylevexFriendsRoot/GameFriendsBoxRoot/100003/Toggle");
			Assert.True(host.Click("SendButton"));
			host.Wait(1f);
			// "to%5B0%5D" is the URL-encoded to[0]; only the chosen friend is a recipient and only
			// he becomes banned.
			Assert.Contains("to%5B0%5D=100003", FB.result);
			Assert.True(myUser.IsFriendBannedSendLives("100003"));
			Assert.False(myUser.IsFriendBannedSendLives("100002"));

			host.Execute("call sendLivesPopup ClosePopup");
			host.Wait(1f);
			// Asking for lives reuses SendLivesPopup with a different title.
			host.Click("ShowAskForLifePopup");
			host.Wait(1f);
			popup = TestGame.Popup<SendLivesPopup>();
			Assert.Equal(Language.Get("ask_for_help"), popup.titleText.text);
			host.Click("ToggleCheckAllGame");
			// The ask dialog's request is printed rather than stored in FB.result, so it is
			// captured; with all friends checked, the list starts with 100002.
			string dialog = Printed(() => host.Click("SendButton"));
			Assert.Contains("&to=100002,", dialog);
			Assert.Contains("&action_type=ASKFOR", dialog);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void BanTimersAndWhoCanReceiveALife()
		{
			TestGame.Start();
			myUser.ListFBUFrindsUsingApp = new List<FBUser> { Friend("1", 0), Friend("2", 0) };
			// Ban times are local times stored as strings; a 23-hour-old ban still holds and a
			// 25-hour-old one has lapsed.
			myUser.bannedFriendsSendLives = new Dictionary<string, string> { { "1", DateTime.Now.AddHours(-23).ToString() }, { "2", DateTime.Now.AddHours(-25).ToString() } };
			Assert.True(myUser.IsFriendBannedSendLives("1"));
			Assert.False(myUser.IsFriendBannedSendLives("2"));
			// The check itself removes the lapsed entry.
			Assert.False(myUser.bannedFriendsSendLives.ContainsKey("2"));
			Assert.True(myUser.IsHaveAnyFriendToSendLives());
			myUser.BannedSendLivesAdd("2");
			// With both friends banned, nobody is left to receive a life.
			Assert.False(myUser.IsHaveAnyFriendToSendLives());

			// Invite bans work the same way on a shorter window: 59 minutes still bans, 61 does
			// not, so friend 1 is left out.
			myUser.bannedFriendsinvite = new Dictionary<string, string> { { "1", DateTime.Now.AddMinutes(-59).ToString() }, { "2", DateTime.Now.AddMinutes(-61).ToString() } };
			Assert.Equal(new[] { "2", "3" }, InviteFriendPopup.GetMax50RndFriends(new List<FBUser> { Friend("1", 0), Friend("2", 0), Friend("3", 0) }).Select(f => f.FBID));
			// There are 80 friends with ids 10 to 89; the pick must be 50 distinct ones, kept in
			// the input's ascending order.
			List<FBUser> many = Enumerable.Range(10, 80).Select(i => Friend(i.ToString(), 0)).ToList();
			List<string> picked = InviteFriendPopup.GetMax50RndFriends(many).Select(f => f.FBID).ToList();
			Assert.Equal(50, picked.Distinct().Count());
			Assert.Equal(picked.OrderBy(id => int.Parse(id)), picked);
		}

		[Fact]
		public void FriendOrdering()
		{
			TestGame.Start();
			myUser.LevelsScores = new Dictionary<int, int> { { 1, 500 }, { 2, 900 }, { 3, 700 } };
			myUser.ListFBUFrindsUsingApp = new List<FBUser> { Friend("a", 2, 950), Friend("b", 3, 600), Friend("c", 2, 800), Friend("d", 5, 100) };
			// passed on the map: the last friend one level behind; beaten on level 2: the best score below the player's
			Assert.Equal("c", myUser.FriendPassedOnLevel(3));
			Assert.Equal("c", myUser.FriendBeatenInLevel(1));
			// The player has no score on this level, so no beaten friend is found.
			Assert.Null(myUser.FriendBeatenInLevel(5));
		}

		static FBUser Friend(string id, int levels, int score = 1000)
		{
			// Friend builds a user with the given score on levels 1 to levels, and an empty second
			// dictionary; levels 0 gives no scores.
			return new FBUser(id, "Friend " + id, string.Empty, true, null, Enumerable.Range(1, levels).ToDictionary(l => l, l => score), new Dictionary<int, int>());
		}

		[Fact]
		public void LeaderboardPutsThePlayerAtHisRank()
		{
			GameHost host = OnMapConnected();
			// Two levels at 60000 give the player's total of 120000 shown in the friends ranking.
			myUser.LevelsScores = new Dictionary<int, int> { { 1, 60000 }, { 2, 60000 } };
			// The ranking is requested explicitly and awaited before the popup opens.
			SingletoneDBWebService.Instance.GetLeaderboardRanking();
			host.Wait(1f);
			host.Click("BtnOpenLBPopup");
			host.Wait(1f);
			LeaderboardPopup popup = TestGame.Popup<LeaderboardPopup>();
			Assert.Equal(new[] { "Mia Stone", "Alex Player", "Leo Park", "Nora Bell" }, Texts(popup.rankingFriendsRoot.transform, r => r.GetComponent<LeaderboardEntryPrefab>().playerName));
			// Totals are shown with a leading space and space-grouped thousands.
			Assert.Equal(new[] { " 161 000", " 120 000", " 98 500", " 75 000" }, Texts(popup.rankingFriendsRoot.transform, r => r.GetComponent<LeaderboardEntryPrefab>().playerXP));

			host.Click("ButtonWorldRank");
			Assert.True(popup.rankingWorld.activeSelf);
			// In the world ranking Leo ranks above the player despite 98500 against 120000, so
			// this list does not follow the local totals.
			Assert.Equal(new[] { "Mia Stone", "Leo Park", "Alex Player", "Nora Bell" }, Texts(popup.rankingWorld.transform, r => r.GetComponent<LeaderboardEntryPrefab>().playerName));
			Assert.Equal(new[] { "1.", "2.", "3.", "4." }, Texts(popup.rankingWorld.transform, r => r.GetComponent<LeaderboardEntryPrefab>().rankText));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void InviteSearchedFriend()
		{
			GameHost host = OnMapConnected();
			host.Click("BtnShowInviteFriendsPopup");
			host.Wait(1f);
			InviteFriendPopup popup = TestGame.Popup<InviteFriendPopup>();
			// Only active rows count, since search hides rows rather than removing them.
			Func<string[]> shown = () => popup.allFriensRootList.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
			Assert.Equal(new[] { "Sam Reed", "Ivy Lane", "Tom Hart" }, shown());
			Assert.True(popup.inviteButton.GetComponent<Button>().interactable);

			host.Click("ToggleCheckAllInvitable");
			// Unticking everything disables invite, so all rows start ticked.
			Assert.False(popup.inviteButton.GetComponent<Button>().interactable);
			host.Execute("call inviteFriendPopup btnSelectAll");
			// Child 3 of each row is its toggle.
			Assert.All(shown(), name => Assert.True(popup.allFriensRootList.transform.Find(name).GetChild(3).GetComponent<Toggle>().isOn));
			host.Click("ToggleCheckAllInvitable");
			// The upper-case query still finds "Tom Hart", so the match ignores case.
			popup.searchInput.text = "TOM";
			host.Click("btnOnKeySearch");
			Assert.Equal(new[] { "Tom Hart" }, shown());
			host.Click("PopupCanvas/inviteFriendPopup/InvitableFriendsBoxRoot/Tom Hart/Toggle");
			Assert.True(host.Click("InviteButton"));
			host.Wait(1f);
			// EndsWith proves the one searched friend is the sole recipient.
			Assert.EndsWith("to%5B0%5D=AVkInvite0003", FB.result);
			Assert.True(myUser.IsFriendBannedInvite("AVkInvite0003"));
			Assert.DoesNotContain("loadingPopup", Objects.OpenPopups());
			host.Execute("call inviteFriendPopup btnHidePopup");
			host.Wait(1f);
			Assert.DoesNotContain("inviteFriendPopup", Objects.OpenPopups());
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ConnectFromTheTitleWithPrizeThenLogOutAndShare()
		{
			GameHost host = TestGame.Start(server: TestServer.Url);
			host.Execute("call privacyPolicyPopup BtnAccept");
			host.Wait(5f);
			host.Click("FBConnectButton");
			host.Wait(3f);
			// The first connect from the title grants the connect gold and shows the reward text.
			Assert.Equal(GameSettings.goldAddFirstFBConnect, myUser.Gold);
			Assert.Equal(Language.Get("fb_connected_reward"), TestGame.Popup<FBConnectPopup>().description.text);
			host.Execute("call fbConnectPopup ClosePopup");
			host.Click("PlayButton");
			host.Wait(3f);
			host.Execute("call welcomePopup HidePopupWelcome");
			host.Click("SettingsButton");
			host.Wait(1f);
			// The same button logs out here: the id returns to "0" and the friend list empties.
			host.Click("fbLogOutButton");
			host.Wait(1f);
			Assert.Equal("0", myUser.FBID);
			Assert.False(SingletoneFacebook.fbInstance.IsFbLoggedIn());
			Assert.Empty(myUser.ListFBUFrindsUsingApp);

			// A second click logs back in as the sample user.
			host.Click("fbLogOutButton");
			host.Wait(3f);
			Assert.Equal("100001", myUser.FBID);
			host.Execute("call levelCompletePopup BtnShareOnFb");
			Assert.Contains("post_id=", FB.result);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AccountKnownElsewhereAsksWhichProgressToKeep()
		{
			// The sample is copied so two replies can be replaced without touching the shared one.
			string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			foreach (string file in Directory.GetFiles(TestServer.Sample, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(folder, Path.GetRelativePath(TestServer.Sample, file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			// The test expects this reply to make the game ask which progress to keep.
			File.WriteAllText(Path.Combine(folder, "GameService.svc", "UpdateFacebookAccount"), "\"{\\\"Request\\\":[{\\\"Status\\\":\\\"success\\\"}],\\\"Table\\\":[{\\\"resultNumber\\\":2,\\\"activeUserLvlCount\\\":2}]}\"");
			// The remote account holds 140 gold and scores 4000 and 5000 on levels 1 and 2, the
			// values asserted after the choice.
			File.WriteAllText(Path.Combine(folder, "GameService.svc", "GetAllUserDataByFBID"), "\"{\\\"Request\\\":[{\\\"Status\\\":\\\"success\\\"}],\\\"Table\\\":[{\\\"ID\\\":7,\\\"FBUserID\\\":\\\"100001\\\",\\\"Lives\\\":5,\\\"Gold\\\":140,\\\"PurpleStars\\\":0,\\\"Booster1\\\":1,\\\"Booster2\\\":0,\\\"Booster3\\\":0,\\\"Booster4\\\":0,\\\"Booster5\\\":0,\\\"SuperBall1\\\":-1,\\\"SuperBall2\\\":-1,\\\"LastSaveTime\\\":\\\"01/02/2020 10:00:00\\\",\\\"DateCreated\\\":\\\"01/01/2020\\\",\\\"DateFromServer\\\":\\\"01/02/2020\\\"}],\\\"Table1\\\":[{\\\"LVL\\\":1,\\\"LVLScore\\\":4000,\\\"ChallengeStar\\\":false},{\\\"LVL\\\":2,\\\"LVLScore\\\":5000,\\\"ChallengeStar\\\":false}]}\"");

			string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			GameHost host = TestGame.Start(server: TestServer.For(folder), dataDir: data);
			host.Execute("call privacyPolicyPopup BtnAccept");
			host.Wait(5f);
			host.Click("FBConnectButton");
			host.Wait(3f);
			Assert.Contains("facebookAccountPopup", Objects.OpenPopups());
			// No first-connect gold is given while the choice is open.
			Assert.Equal(0, myUser.Gold);

			host.Execute("call facebookAccountPopup UseRemoteDevice");
			host.Wait(2f);
			Assert.DoesNotContain("facebookAccountPopup", Objects.OpenPopups());
			Assert.Equal(140, myUser.Gold);
			Assert.Equal(new Dictionary<int, int> { { 1, 4000 }, { 2, 5000 } }, myUser.LevelsScores);
			Assert.Equal("100001", myUser.FBID);
			Assert.Empty(Engine.Exceptions);

			// the device kept the account's progress: the next start has it
			host.Quit();
			// A restart on the same data folder must load the chosen progress without any clicks.
			TestGame.Start(server: TestServer.For(folder), dataDir: data);
			Assert.Equal(140, myUser.Gold);
			Assert.Equal(new Dictionary<int, int> { { 1, 4000 }, { 2, 5000 } }, myUser.LevelsScores);
			Assert.Equal("100001", myUser.FBID);
		}

		[Fact]
		public void FriendsOnTheMapAndTheirScoresInTheLevelPopup()
		{
			GameHost host = OnMapConnected();
			Map map = Map._instance;
			Transform mia = map.friendAvatarRoot.Find("FrinedAvatar100002"), leo = map.friendAvatarRoot.Find("FrinedAvatar100003"), nora = map.friendAvatarRoot.Find("FrinedAvatar100004");
			Assert.NotNull(mia);
			// Mia's avatar sits 28 units right of and above Leo's; Nora's is placed relative to
			// map button 1.
			Assert.Equal(leo.localPosition + new Vector3(28f, 28f), mia.localPosition);
			Assert.Equal(map.buttonsMap[1].transform.localPosition + new Vector3(-4f, 115f), nora.localPosition);
			Assert.NotNull(mia.GetChild(0).GetChild(0).GetComponent<Image>().sprite);

			host.Click("LvlButton1");
			host.Wait(1f);
			HighscoreInPopup scores = TestGame.Popup<LevelPlayPopup>().highscoreList;
			// The level popup lists friends by score, highest first; in each row, child 3 holds
			// the name, child 2 the score and child 5 the rank.
			Assert.Equal(new[] { "Nora Bell", "Mia Stone", "Leo Park" }, Texts(scores.rootFriendsFields.transform, r => r.GetChild(0).GetChild(3).GetComponent<Text>()));
			Assert.Equal(new[] { "75000", "52000", "31000" }, Texts(scores.rootFriendsFields.transform, r => r.GetChild(0).GetChild(2).GetComponent<Text>()));
			Assert.Equal(new[] { "1", "2", "3" }, Texts(scores.rootFriendsFields.transform, r => r.GetChild(0).GetChild(5).GetComponent<Text>()));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void NotificationsScheduledInTheBackgroundAndCancelledOnReturn()
		{
			// host is set inside the lambda so the later steps can use it.
			GameHost host = null;
			string started = Printed(() =>
			{
				host = TestGame.Start(server: TestServer.Url);
				host.Execute("call privacyPolicyPopup BtnAccept");
				host.Wait(5f);
			});
			// the push plugin's token, sent to the notificator after the loading scene has gone, reached the server
			Assert.Matches("POST /GameService.svc/SavePushwooshToken .*\"pwToken\":\"token-", started);
			// With no lives lost and the flag not yet set, pausing prints no notification calls.
			Assert.DoesNotContain("LocalNotification", Printed(() => host.Focus(false)));
			host.Focus(true);
			host.Click("PlayButton");
			host.Wait(3f);
			// Losing two lives gives the refill notification, id 0, a delay that is whole seconds
			// in milliseconds.
			myUser.RemoveUserLives(2, "LevelStarted1");
			host.Wait(2f);
			// The motivation flag adds id 4 at 86400000 ms, one day, and is cleared once
			// scheduled.
			SingletoneNotifications.instance.motivationNotification = true;

			string paused = Printed(() => host.Focus(false));
			Assert.Contains("LocalNotification.CancelAllNotifications()", paused);
			Assert.Matches(@"LocalNotification\.SetNotification\(0, [0-9]+000, Woka Woka, " + Language.GetWithoutCaps("notification_1"), paused);
			Assert.Contains("LocalNotification.SetNotification(4, 86400000, Woka Woka, " + Language.GetWithoutCaps("notification_5"), paused);
			Assert.False(SingletoneNotifications.instance.motivationNotification);
			string back = Printed(() => host.Focus(true));
			// Returning only cancels and schedules nothing new.
			Assert.Contains("CancelAllNotifications()", back);
			Assert.DoesNotContain("SetNotification", back);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AnalyticsEventsReachTheThreeWrappers()
		{
			string printed = Printed(() =>
			{
				GameHost host = OnMapConnected();
				host.Click("BtnSendLives");
				host.Wait(1f);
				host.Click("ToggleCheckAllGame");
				host.Click("SendButton");
				host.Wait(1f);
			});
			foreach (string wrapper in new[] { "[Firebase] ", "[AppsFlyer] ", "[UnityAnalytics] " })
			{
				Assert.Contains(wrapper + "InstallApp {version=" + GameHost.Version + "}", printed);
				// Each event prints once per wrapper with the same text; the first connect's 20
				// gold is logged as received.
				Assert.Contains(wrapper + "Gold {package=FBFirstConnection, where=Init, received=True, amount=20}", printed);
				Assert.Contains(wrapper + "Messages {type=life, received=True, count=1}", printed);
				Assert.Contains(wrapper + "SocialEngagement {action=FBLifeSent}", printed);
			}
			Assert.Empty(Engine.Exceptions);
		}
	}
}
