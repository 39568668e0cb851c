// Stand-in for the SmaAD video reward ad plug-in: initializing always succeeds and makes a video
// ready; playing one reports start, complete and the end card closed.
using System;
using UnityEngine;

public class SmaADVideoPlugin
{
	public static readonly SmaADVideoPlugin Instance = new SmaADVideoPlugin();

	public static event Action OnInitialize;
#pragma warning disable CS0067	// never raised: initializing and playing always succeed
	public static event Action OnFailedInitialize;
	public static event Action<int> OnSmaADVideoError;
	public static event Action OnStopPlayVideo;
#pragma warning restore CS0067
	public static event Action OnCloseEndCard;
	public static event Action<string> OnCompltePlayVideo;
	public static event Action OnReadyVideo;
	public static event Action OnStartPlayVideo;

	private bool initialized;

	private SmaADVideoPlugin()
	{
	}

	public void SetDebug(bool debug)
	{
		Debug.Log("SmaAD video: debug " + debug);
	}

	public void Initialize(string zoneId, string userId, bool skip)
	{
		Debug.Log("SmaAD video: initialize " + zoneId + " user " + userId + " skip " + skip);
		initialized = true;
		if (OnInitialize != null)
		{
			OnInitialize();
		}
		if (OnReadyVideo != null)
		{
			OnReadyVideo();
		}
	}

	public bool CanPlayVideo(string zoneId)
	{
		return initialized;
	}

	public void PlayVideo(string zoneId)
	{
		Debug.Log("SmaAD video: play " + zoneId);
		if (OnStartPlayVideo != null)
		{
			OnStartPlayVideo();
		}
		if (OnCompltePlayVideo != null)
		{
			OnCompltePlayVideo("1");
		}
		if (OnCloseEndCard != null)
		{
			OnCloseEndCard();
		}
	}

	public void OnPause()
	{
		Debug.Log("SmaAD video: pause");
	}

	public void OnResume()
	{
		Debug.Log("SmaAD video: resume");
	}
}
