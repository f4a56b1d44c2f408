/*
 * Checks Facebook login against the test server by driving the game through TestGame. A click on
 * the connect button logs in, raises the login delegate once and fills both friend lists. A saved
 * token an hour old leaves the SDK initialised with that token but not logged in.
 */
using System;
using System.IO;
using System.Linq;
using FBWin;
using Xunit;

namespace Game.Tests
{
	public class FacebookTests
	{
		[Fact]
		public void ConnectButtonLogsInAndLoadsFriends()
		{
			Host.GameHost host = TestGame.Start(server: TestServer.Url);
			// The privacy popup is accepted first, as every test here does before using the title
			// screen.
			host.Execute("call privacyPolicyPopup BtnAccept");
			host.Wait(1f);
			int logIns = 0;
			// The handler is added before the click, so the count sees only this login.
			SingletoneFacebook.fbInstance.delegateLogIn += () => logIns++;

			Assert.True(host.Click("FBConnectButton"));
			host.Wait(3f);
			Assert.True(FB.IsLoggedIn);
			Assert.Equal("100001", myUser.FBID);
			Assert.Equal("Alex Player", myUser.FBName);
			Assert.Equal(1, logIns);
			Assert.Equal(new[] { "100002", "100003", "100004" }, myUser.ListFBUFrindsUsingApp.Select(f => f.FBID));
			Assert.Equal(new[] { "AVkInvite0001", "AVkInvite0002", "AVkInvite0003" }, myUser.ListInitableFBUFrinds.Select(f => f.FBID));
			Assert.True(SingletoneFacebook.fbInstance.cylevexFriendsLoaded && SingletoneFacebook.fbInstance.invitableFriendsLoaded);
		}

		[Fact]
		public void ExpiredSavedTokenCountsAsLoggedOut()
		{
			// Each run gets its own fresh data folder, so saved prefs from other runs cannot leak
			// in.
			string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataDir);
			// The token's date is written one hour in the past, and the asserts below expect such
			// a token to count as logged out.
			File.WriteAllText(Path.Combine(dataDir, "PlayerPrefs.json"),
				"{\"FBsavedToken\": \"saved-token\", \"FBsavedTokenDate\": \"" + DateTime.UtcNow.AddHours(-1) + "\"}");
			Host.GameHost host = TestGame.Start(server: TestServer.Url, dataDir: dataDir);
			host.Execute("call privacyPolicyPopup BtnAccept");
			host.Wait(2f);
			Assert.True(SingletoneFacebook.fbInstance.IsFbInitialized());
			Assert.Equal("saved-token", FB.AccessToken);
			Assert.False(SingletoneFacebook.fbInstance.IsFbLoggedIn());
			Assert.Equal("0", myUser.FBID);
		}
	}
}
