/*
 * Runs two popup checks on a freshly started game. In the first, after the privacy policy is
 * accepted, the update popup is opened and closed through SingletonePopupMain; it must still count
 * as open until its out clip has played. In the second, loading must not reach ScenePlay until the
 * privacy policy is accepted.
 */
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class PopupTests
	{
		[Fact]
		public void PopupOpensAndClosesAfterItsOutClip()
		{
			Host.GameHost host = TestGame.Start();
			host.Execute("call privacyPolicyPopup BtnAccept");
			host.Wait(1f);
			SingletonePopupMain popups = SingletonePopupMain.Instance;
			Assert.False(popups.IsAnyPopupOpened());

			popups.ShowUpdatePopup();
			Assert.True(popups.IsPopupOpened(SingletonePopupMain.PopupType.Update));
			popups.updatePopup.ClosePopup();
			Assert.True(popups.IsAnyPopupOpened());
			// ClosePopup only starts the out clip, so the popup is checked again after waiting 0.6
			// seconds.
			host.Wait(0.6f);
			Assert.False(popups.IsPopupOpened(SingletonePopupMain.PopupType.Update));
			Assert.False(popups.IsAnyPopupOpened());
		}

		[Fact]
		public void LoadingWaitsForThePrivacyPolicy()
		{
			Host.GameHost host = TestGame.Start();
			host.Wait(5f);
			Assert.Contains("SceneLoading", SceneManager.LoadedScenes);
			Assert.DoesNotContain("ScenePlay", SceneManager.LoadedScenes);

			host.Execute("call privacyPolicyPopup BtnAccept");
			host.Wait(2f);
			Assert.Equal("ScenePlay", SceneManager.GetActiveScene().name);
			Assert.False(SingletonePopupMain.Instance.IsAnyPopupOpened());
		}
	}
}
