// Stand-in for the Chartboost SDK: rewarded videos and interstitials are cached at once; a cached
// rewarded video stays there, and showing it reports complete, dismiss and close.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBImpressionError
	{
		Internal,
		InternetUnavailable,
		NetworkFailure,
		NoAdFound
	}

	public class CBLocation
	{
		private static readonly Dictionary<string, CBLocation> locations = new Dictionary<string, CBLocation>();

		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public static CBLocation locationFromName(string name)
		{
			CBLocation location;
			if (!locations.TryGetValue(name, out location))
			{
				location = new CBLocation(name);
				locations[name] = location;
			}
			return location;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class Chartboost
	{
		private static readonly HashSet<string> cachedRewardedVideos = new HashSet<string>();

		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation> didCacheInterstitial;
#pragma warning disable CS0067	// never raised: every load succeeds
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
#pragma warning restore CS0067

		public static void cacheRewardedVideo(CBLocation location)
		{
			Debug.Log("Chartboost: cache rewarded video " + location);
			cachedRewardedVideos.Add(location.ToString());
			if (didCacheRewardedVideo != null)
			{
				didCacheRewardedVideo(location);
			}
		}

		public static void cacheInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: cache interstitial " + location);
			if (didCacheInterstitial != null)
			{
				didCacheInterstitial(location);
			}
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return cachedRewardedVideos.Contains(location.ToString());
		}

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: show interstitial " + location);
		}

		/// <summary>
		/// All three events fire at once inside this call, in that order and with a fixed reward of
		/// 1, whether or not the location was cached; the real SDK raises them only after the
		/// player has watched or left the video.
		/// </summary>
		public static void showRewardedVideo(CBLocation location)
		{
			Debug.Log("Chartboost: show rewarded video " + location);
			if (didCompleteRewardedVideo != null)
			{
				didCompleteRewardedVideo(location, 1);
			}
			if (didDismissRewardedVideo != null)
			{
				didDismissRewardedVideo(location);
			}
			if (didCloseRewardedVideo != null)
			{
				didCloseRewardedVideo(location);
			}
		}
	}
}
