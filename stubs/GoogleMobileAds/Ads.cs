// Plain stand-in for Google Mobile Ads (GoogleMobileAds.Api): ads load on the next frame; a shown rewarded video opens, plays, rewards and closes over later frames.
using System;
using GoogleMobileAds;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }
	public class Reward : EventArgs { }

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }
		/// <summary>
		/// Empty here: nothing loads or shows, unlike Google Mobile Ads, which requests and
		/// displays a banner.
		/// </summary>
		public void LoadAd(AdRequest request) { }
		public void Show() { }
		public void Hide() { }
		public void Destroy() { }
	}

	public class InterstitialAd
	{
		bool loaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { LaterFrames.Run(1, () => loaded = true); }
		public bool IsLoaded() { return loaded; }
		public void Destroy() { }

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			LaterFrames.Run(1, () => OnAdClosed?.Invoke(this, EventArgs.Empty));
		}
	}

	public class RewardBasedVideoAd
	{
		bool loaded;

		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public bool IsLoaded() { return loaded; }

		/// <summary>
		/// Always succeeds a frame later; OnAdFailedToLoad is never raised, though real ad requests
		/// can fail.
		/// </summary>
		public void LoadAd(AdRequest request, string adUnitId)
		{
			LaterFrames.Run(1, () =>
			{
				loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			LaterFrames.Run(1, () => OnAdOpening?.Invoke(this, EventArgs.Empty));
			LaterFrames.Run(2, () => OnAdStarted?.Invoke(this, EventArgs.Empty));
			LaterFrames.Run(3, () => OnAdRewarded?.Invoke(this, new Reward()));
			LaterFrames.Run(4, () => OnAdClosed?.Invoke(this, EventArgs.Empty));
		}
	}
}
