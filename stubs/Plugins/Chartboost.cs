// Stands in for the Chartboost ads SDK: caching always succeeds, showing prints an [ad] line,
// and a shown rewarded video completes with a reward of 1.
using System;

namespace ChartboostSDK
{
	public enum CBLocation { Default }

	public enum CBImpressionError { NoAdFound }

	public static class Chartboost
	{
#pragma warning disable 67 // loads never fail here
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadRewardedVideo;
#pragma warning restore 67
		public static event Action<CBLocation> didCacheInterstitial, didCacheRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static void cacheInterstitial(CBLocation location)
		{
			if (didCacheInterstitial != null) didCacheInterstitial(location);
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			if (didCacheRewardedVideo != null) didCacheRewardedVideo(location);
		}

		public static void cacheMoreApps(CBLocation location)
		{
		}

		public static void showInterstitial(CBLocation location)
		{
			Console.WriteLine("[ad] chartboost interstitial");
		}

		public static void showRewardedVideo(CBLocation location)
		{
			Console.WriteLine("[ad] chartboost rewarded video");
			// Here completion fires inside the show call, reward 1, cached or not; the real SDK
			// reports it after the video is watched.
			if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
		}

		public static void showMoreApps(CBLocation location)
		{
			Console.WriteLine("[ad] chartboost more apps");
		}
	}
}
