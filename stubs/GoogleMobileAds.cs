// Stand-in for the Google Mobile Ads SDK (an ad service, not rebuilt): banner, interstitial and
// rewarded video objects with the members AdMobManager uses. Loads succeed; showing a rewarded
// video rewards the player, then closes it. A full-screen ad sends the app to the background and
// back (OnApplicationPause true, then false), as the device does. AdPosition is in src/.
using System;
using UnityEngine;

namespace GoogleMobileAds.Common
{
	/// <summary>What every ad object shares: a load that succeeds and a count of shows.</summary>
	public class AdBase
	{
		public string AdUnitId { get; protected set; }
		public bool Loaded { get; protected set; }
		public bool Shown { get; protected set; }
		public int ShowCount { get; protected set; }
		public bool Destroyed { get; protected set; }
		public void LoadAd(GoogleMobileAds.Api.AdRequest request) { Loaded = true; }
		public bool IsLoaded() { return Loaded; }
		public virtual void Show() { Shown = true; ShowCount++; }
		public void Hide() { Shown = false; }
		public void Destroy() { Shown = false; Loaded = false; Destroyed = true; }
	}
}

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public int Width, Height;
		public AdSize(int width, int height) { Width = width; Height = height; }
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);
	}

	public class BannerView : Common.AdBase
	{
		public AdSize Size;
		public AdPosition Position;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { AdUnitId = adUnitId; Size = size; Position = position; }
	}

	public class InterstitialAd : Common.AdBase
	{
		public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }
		public override void Show() { if (Loaded) { Host.Pause(true); base.Show(); Loaded = false; Host.Pause(false); } }
	}

	public class Reward : EventArgs
	{
		public string Type = "reward";
		public double Amount = 1;
	}

	public class RewardedAd : Common.AdBase
	{
		public event EventHandler<Reward> OnUserEarnedReward;
		public event EventHandler<EventArgs> OnAdClosed;
		public RewardedAd(string adUnitId) { AdUnitId = adUnitId; }
		public override void Show()
		{
			if (!Loaded) return;
			Host.Pause(true);
			base.Show();
			Loaded = false;
			OnUserEarnedReward?.Invoke(this, new Reward());
			Shown = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
			Host.Pause(false);
		}
	}
}
