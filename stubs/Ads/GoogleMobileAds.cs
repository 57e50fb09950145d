// Stand-in for Google AdMob (GoogleMobileAds.Api), the types AdMobScript names: a native express view whose
// request loads nothing, so none of its events is raised.
using System;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public AdSize(int width, int height) { }
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; }
	}

	public class NativeExpressAdView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public NativeExpressAdView(string adUnitId, AdSize adSize, int x, int y) { }

		public void LoadAd(AdRequest request) { }
		public void Show() { }
	}
}
