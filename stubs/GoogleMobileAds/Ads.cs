// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): the ad service. Ads load at once;
// the banner prints when it comes on or leaves the screen, and a video plays to its end.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId)
		{
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class BannerView
	{
		private bool isShown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
			setShown(true);
		}

		public void Hide()
		{
			setShown(false);
		}

		private void setShown(bool shown)
		{
			if (shown != isShown) {
				isShown = shown;
				Console.WriteLine(shown ? "Banner shown" : "Banner hidden");
			}
		}
	}

	public class Reward : EventArgs
	{
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class RewardBasedVideoAd
	{
		private static RewardBasedVideoAd instance;
		private bool isLoaded;

		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		static RewardBasedVideoAd()
		{
			// A fresh scene gets a fresh ad, with no handlers of the scene before.
			EngineHost.worldCleared += () => instance = null;
		}

		public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

		public void LoadAd(AdRequest request, string adUnitId)
		{
			isLoaded = true;
		}

		public bool IsLoaded()
		{
			return isLoaded;
		}

		// Plays the loaded video to its end: the reward, then the close.
		public void Show()
		{
			if (!isLoaded) {
				return;
			}
			isLoaded = false;
			Console.WriteLine("Video ad played");
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
