/*
 * Tests drive the game through a GameHost from its first scene, starting it with an optional test
 * server and data folder. ToTitle starts the game and accepts the privacy policy, and ToMap goes
 * on through Play and hides the welcome popup. Each test then sets or reads the static myUser
 * state, clicks or calls objects by name, waits, and asserts on the active scene, the open popups
 * and the texts shown.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>From the first scene to the map and a chosen level.</summary>
	public class StartAndMapTests
	{
		/// <summary>
		/// The privacy policy is accepted before anything else, so the tests begin on the title
		/// with that popup already answered.
		/// </summary>
		static GameHost ToTitle(string server = null, string dataDir = null)
		{
			GameHost host = TestGame.Start(server, dataDir: dataDir);
			host.Execute("call privacyPolicyPopup BtnAccept");
			host.Wait(3f);
			return host;
		}

		/// <summary>
		/// Only the server is passed on, so map tests use the default data folder. The welcome
		/// popup is hidden here because the first map entry opens it.
		/// </summary>
		static GameHost ToMap(string server = null)
		{
			GameHost host = ToTitle(server);
			host.Execute("click PlayButton");
			host.Wait(2f);
			host.Execute("call welcomePopup HidePopupWelcome");
			host.Wait(1f);
			return host;
		}

		/// <summary>
		/// GameObject.Find returns null for a missing or inactive object, so GetComponent then
		/// throws a NullReferenceException instead of failing an assertion.
		/// </summary>
		static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

		[Fact]
		public void FirstStartSavesTheNewUserAndTheNextStartLoadsIt()
		{
			// A new folder under the temp path on each run means the first start finds no saved
			// data and creates a new user.
			string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			GameHost host = ToTitle(dataDir: data);
			Assert.Equal("ScenePlay", SceneManager.GetActiveScene().name);
			Assert.Equal(1040, MetaData.allLevels.Length);
			// Backslashes are stripped because the flag can sit inside an escaped nested JSON
			// string; only the key and its value are checked.
			Assert.Contains("\"privacyPolicyAccepted\":true", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")).Replace("\\", ""));
			myUser.Gold = 42;
			SaveLoadData.Instance.SaveUserDataInstance("Test", true);
			host.Quit();

			// Gold is cleared before the second start, so the 42 read back can only come from the
			// saved data.
			myUser.Gold = 0;
			TestGame.Start(dataDir: data);
			Assert.Equal("ScenePlay", SceneManager.GetActiveScene().name);
			Assert.Equal(42, myUser.Gold);
		}

		[Fact]
		public void ServerVersionNewerThanTheAppShowsTheUpdatePopup()
		{
			ToTitle(TestServer.Url);
			// The test server reports store version 1.2.41, which opens the update popup. The
			// second start has no server and no popup, so 1.3.0 is set by hand to open it again.
			Assert.Equal("1.2.41", myUser.storeApplicationVersion);
			Assert.True(SingletonePopupMain.Instance.IsPopupOpened(SingletonePopupMain.PopupType.Update));

			ToTitle();
			Assert.False(SingletonePopupMain.Instance.IsPopupOpened(SingletonePopupMain.PopupType.Update));
			myUser.storeApplicationVersion = "1.3.0";
			myUser.ShowUpdatePopup();
			Assert.True(SingletonePopupMain.Instance.IsPopupOpened(SingletonePopupMain.PopupType.Update));
		}

		[Fact]
		public void PlayGoesToTheMapAndTheFirstEntryShowsTheWelcomeQueue()
		{
			GameHost host = ToTitle();
			host.Execute("click PlayButton");
			host.Wait(2f);
			Assert.Equal("SceneMap", SceneManager.GetActiveScene().name);
			Assert.Contains("welcomePopup", Objects.OpenPopups());
			host.Execute("call welcomePopup HidePopupWelcome");
			host.Wait(1f);
			Assert.False(SingletonePopupMain.Instance.IsAnyPopupOpened());
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheMapShowsThePartOfTheProgressAndSwitchesParts()
		{
			GameHost host = ToTitle();
			// challenge level 14 won with its order met: its purple star shows and level 15 opens
			for (int level = 1; level <= 14; level++) myUser.LevelsScores[level] = 1000;
			myUser.LevelPurpleStar.Add(14);
			host.Execute("click PlayButton");
			host.Wait(2f);
			Assert.NotNull(GameObject.Find("MapSegment2(Clone)"));
			Assert.True(GameObject.Find("LvlButton14/PurpleStar(Clone)/Star").activeSelf);
			// Levels 1 to 14 are won, which leaves 15 as the next playable level and 16 locked.
			Assert.False(GameObject.Find("LvlButton16").GetComponent<Button>().interactable);
			host.Execute("click LvlButton15");
			Assert.Contains("levelPlayPopup", Objects.OpenPopups());
			// The current level is counted from zero: button 15 gives 14, and button 1 gives 0
			// further down.
			Assert.Equal(14, MetaData.currentLevel);
			SingletonePopupMain.Instance.HideLevelPlayPopup();

			host.Execute("click BtnOpenChaptersPopup");
			Assert.Contains("chaptersPopup", Objects.OpenPopups());
			host.Execute("call ChapterCard(Clone)#1 GoToChapter");
			host.Wait(1f);
			// The same card is called twice with a wait in between; afterwards segment 1 is shown
			// with level 10 playable.
			host.Execute("call ChapterCard(Clone)#1 GoToChapter");
			host.Wait(3f);
			Assert.NotNull(GameObject.Find("MapSegment1(Clone)"));
			Assert.True(GameObject.Find("LvlButton10").GetComponent<Button>().interactable);
		}

		[Fact]
		public void ALevelButtonOpensItsPopupAndPlayLoadsTheLevel()
		{
			GameHost host = ToMap();
			host.Execute("click LvlButton1");
			Assert.Contains("levelPlayPopup", Objects.OpenPopups());
			Assert.Equal(0, MetaData.currentLevel);
			Assert.Contains("1", Shown("levelPlayPopup/levelNum"));
			Assert.Null(GameObject.Find("superBallButton1"));
			SingletonePopupMain.Instance.HideLevelPlayPopup();

			for (int level = 1; level <= 18; level++) myUser.LevelsScores[level] = 1000;
			// There is one super ball of the first kind and none of the second. The first click
			// activates it; the second click finds none and opens the booster shop instead.
			myUser.SuperBalls[0] = 1;
			myUser.SuperBalls[1] = 0;
			Map._instance.LoadLevel(18);

			host.Execute("click superBallButton1");
			Assert.True(MetaData.activatedSuperBalls[0]);
			host.Execute("click superBallButton2");
			Assert.False(MetaData.activatedSuperBalls[1]);
			Assert.Contains("buyBoosterPopup", Objects.OpenPopups());
			SingletonePopupMain.Instance.HideBuyBoosterPopup();

			host.Execute("call levelPlayPopup BtnGoToGameScene");
			host.Wait(2f);
			Assert.Equal("SceneGame", SceneManager.GetActiveScene().name);
			Assert.Equal(18, MetaData.currentLevel);
		}

		[Fact]
		public void SettingsToggleSoundAndExitTheMapToTheTitle()
		{
			GameHost host = ToMap();
			host.Execute("click SettingsButton");
			host.Execute("click soundToggle");
			Assert.False(myUser.SoundSettings);
			host.Execute("click mapExitButton");
			host.Wait(2f);
			Assert.Equal("ScenePlay", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void ALifeComesBackAfterItsTimeAndGoldRefillsTheRest()
		{
			GameHost host = ToTitle();
			myUser.RemoveUserLives(5, "Test");
			// With the timer set 31 minutes back, one life has returned and the HUD counts 28 or
			// 29 minutes to the next.
			myUser.Last5LivesTime = DateTime.Now.AddMinutes(-31).ToString();
			host.Execute("click PlayButton");
			host.Wait(2f);
			host.Execute("call welcomePopup HidePopupWelcome");
			Assert.Equal(1, myUser.GetUserLives());
			Assert.Matches("^(29|28):", Shown("CanvasHUD/LifeTime"));

			myUser.Gold = 20;
			host.Execute("click BuyLivesButton");
			host.Execute("call moreLivesPopup BtnRefillWithGold");
			Assert.Equal(5, myUser.GetUserLives());
			// A refill costs GameSettings.goldsRefillLives, taken from the 20 gold and bringing
			// lives back to 5.
			Assert.Equal(20 - GameSettings.goldsRefillLives, myUser.Gold);
		}

		[Fact]
		public void WithNoLivesALevelButtonOpensMoreLivesAndTooLittleGoldOpensTheShop()
		{
			GameHost host = ToMap();
			myUser.RemoveUserLives(5, "Test");
			host.Execute("click LvlButton1");
			Assert.Contains("moreLivesPopup", Objects.OpenPopups());
			Assert.DoesNotContain("levelPlayPopup", Objects.OpenPopups());
			host.Execute("call moreLivesPopup BtnRefillWithGold");
			// Without enough gold the refill leaves lives at 0 and opens the buy-gold popup.
			Assert.Equal(0, myUser.GetUserLives());
			Assert.Contains("buyGoldPopup", Objects.OpenPopups());
		}

		[Fact]
		public void FeedbackChecksTheFormAndPostsIt()
		{
			GameHost host = ToTitle(TestServer.Url);
			host.Execute("click FeedbackButton");
			host.Execute("call feedbackPopup btnSendFeedback");
			host.Wait(1f);
			// Sending the empty form shows the email error; the second send, after email and
			// message are set, gets the server's msg_sent answer.
			Assert.True(GameObject.Find("feedbackPopup/errorEmail") != null);
			host.Execute("call email set_text player@example.com");
			host.Execute("call message set_text The game is great fun");
			host.Execute("call feedbackPopup btnSendFeedback");
			host.Wait(2f);
			Assert.Equal(Language.Get("msg_sent"), Shown("infoPopup/title"));

			// Without a server, the feedback button shows the internet_issue title instead of the
			// form.
			host = ToTitle();
			host.Execute("click FeedbackButton");
			Assert.Equal(Language.Get("internet_issue"), Shown("infoPopup/title"));
		}

		[Fact]
		public void MapSkinsFollowTheSeason()
		{
			GameHost host = ToTitle();
			// The flag is set before Play so the map loads the winter skin. The next start shows
			// the normal skin again, so the flag does not outlast a restart.
			GameSettings.winterEdition = true;
			host.Execute("click PlayButton");
			host.Wait(1f);
			Assert.NotNull(GameObject.Find("SkinWINTER"));
			Assert.Null(GameObject.Find("SkinNORMAL"));

			ToMap();
			Assert.NotNull(GameObject.Find("SkinNORMAL"));
			Assert.Null(GameObject.Find("SkinWINTER"));
		}
	}
}
