// Stand-in for the SocialWorker share-sheet plug-in: prints the message and image it would share.
using System;
using UnityEngine;

namespace SWorker
{
	public enum SocialWorkerResult
	{
		Success,
		NotAvailable,
		Error
	}

	public static class SocialWorker
	{
		public static void CreateChooser(string message, string imagePath, Action<SocialWorkerResult> onResult)
		{
			Debug.Log("Share: " + message.Replace("\n", " ") + " [image " + imagePath + "]");
			if (onResult != null)
			{
				onResult(SocialWorkerResult.Success);
			}
		}
	}
}
