// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api) and its AppLovin and Vungle mediation
// adapters. A rewarded video loads at once (OnAdLoaded); Show raises OnAdOpening, OnAdStarted, OnAdRewarded and
// OnAdClosed in that order, as a video watched to its end, and the ad is used up until the next LoadAd.
using System;

namespace GoogleMobileAds.Api
{
	using GoogleMobileAds.Api.Mediation;

	public static class MobileAds
	{
		public static void Initialize(string appId) { }
	}

	public class AdRequest
	{
		AdRequest() { }

		public class Builder
		{
			public Builder AddMediationExtras(MediationExtras extras) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs { }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class RewardBasedVideoAd
	{
		static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
		bool loaded;

		RewardBasedVideoAd() { }

		public static RewardBasedVideoAd Instance { get { return instance; } }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("[GoogleMobileAds] rewarded video shown to its end");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		// No mediation network stands behind the stand-in.
		public string MediationAdapterClassName() { return string.Empty; }
	}
}

namespace GoogleMobileAds.Api.Mediation
{
	public abstract class MediationExtras { }
}

namespace GoogleMobileAds.Api.Mediation.Vungle
{
	public class VungleRewardedVideoMediationExtras : MediationExtras
	{
		public void SetAllPlacements(string[] placements) { }
	}
}

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
	public static class AppLovin
	{
		public static void Initialize() { }
		public static void SetHasUserConsent(bool hasUserConsent) { }
	}
}
