// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialized; showing an ad
// calls back Finished, as if it was watched to the end (Failed before Initialize).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private static bool initialized;

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool allowPrecache { get; set; }

		public static void Initialize(string gameId)
		{
			Debug.Log("Unity Ads: initialize " + gameId);
			initialized = true;
		}

		public static bool IsReady(string zoneId = null)
		{
			return initialized;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Unity Ads: show " + zoneId + (initialized ? "" : " (not initialized)"));
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
			}
		}
	}
}
