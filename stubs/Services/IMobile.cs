// Stand-in for the i-mobile ad SDK plug-in: full-screen spots that are ready once started; results
// are reported to the observer objects by SendMessage, as the plug-in does.
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
	private static readonly List<string> observers = new List<string>();

	public static void addObserver(string gameObjectName)
	{
		Debug.Log("i-mobile: observer " + gameObjectName);
		if (!observers.Contains(gameObjectName))
		{
			observers.Add(gameObjectName);
		}
	}

	public static void registerFullScreen(string publisherId, string mediaId, string spotId)
	{
		Debug.Log("i-mobile: register full screen " + publisherId + " " + mediaId + " " + spotId);
	}

	public static void start(string spotId)
	{
		Debug.Log("i-mobile: start " + spotId);
		Report("imobileSdkAdsSpotDidReady", spotId);
	}

	// Shows the spot and reports it closed at once, as if the player had closed it.
	public static void show(string spotId)
	{
		Debug.Log("i-mobile: show " + spotId);
		Report("imobileSdkAdsSpotDidClose", spotId);
	}

	private static void Report(string message, string spotId)
	{
		foreach (string name in observers.ToArray())
		{
			GameObject observer = GameObject.Find(name);
			if (observer == null)
			{
				Debug.Log("i-mobile: observer " + name + " not found");
				continue;
			}
			observer.SendMessage(message, spotId);
		}
	}
}
