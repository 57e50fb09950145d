// Stand-in for nend's native ads (NendUnityPlugin.AD.Native), as NendAdsScript calls them: the client answers
// every load at once that it has no ad.
using System;

namespace NendUnityPlugin.AD.Native
{
	public enum AdvertisingExplicitly
	{
		PR
	}

	public delegate void NativeAdLoadedCallback(INativeAd ad, int code, string message);

	public interface INativeAd
	{
		event EventHandler AdClicked;
		string ShortText { get; }
		string GetAdvertisingExplicitlyText(AdvertisingExplicitly type);
		void Activate(UnityEngine.GameObject adObject, UnityEngine.GameObject informationObject);
	}

	public interface INativeAdClient
	{
		void LoadNativeAd(NativeAdLoadedCallback callback);
		void DisableAutoReload();
	}

	public static class NativeAdClientFactory
	{
		public static INativeAdClient NewClient(string spotId, string apiKey)
		{
			return new NativeAdClient();
		}

		private class NativeAdClient : INativeAdClient
		{
			public void LoadNativeAd(NativeAdLoadedCallback callback)
			{
				callback(null, 204, "No ad.");
			}

			public void DisableAutoReload() { }
		}
	}
}
