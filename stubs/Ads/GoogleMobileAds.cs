// Stand-in for the Google Mobile Ads plug-in (BannerView, InterstitialAd, AdRequest, AdSize and
// the event args the game names). Nothing is fetched: each call prints what a person would see.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs { }

	public class BannerView
	{
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		bool loaded;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }
		public void LoadAd(AdRequest request) { loaded = true; Show(); }
		public void Show() { if (loaded) Console.WriteLine("ad: banner shown"); }
		public void Hide() => Console.WriteLine("ad: banner hidden");
		public void Destroy() => Console.WriteLine("ad: banner destroyed");
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		bool loaded;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
		public bool IsLoaded() => loaded;
		/// <summary>
		/// Only prints here; the plug-in shows a full-screen ad and raises OnAdClosed once it is
		/// dismissed, which this stub never raises.
		/// </summary>
		public void Show() { if (loaded) Console.WriteLine("ad: interstitial shown (AdMob)"); }
		public void Destroy() { loaded = false; }
	}
}
