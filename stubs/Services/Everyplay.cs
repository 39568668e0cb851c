// Stand-in for the Everyplay recording SDK: ready for recording as soon as a handler registers;
// recording, metadata, playback and the face-cam calls are kept and printed (there is no video).
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public delegate void FaceCamRecordingPermissionDelegate(bool granted);

	public enum FaceCamPreviewOrigin
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

	private static ReadyForRecordingDelegate readyForRecording;
	private static bool recording;
	private static bool hasRecording;
	private static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

	// Recording is supported, so a handler is told so as soon as it registers.
	public static event ReadyForRecordingDelegate ReadyForRecording
	{
		add
		{
			readyForRecording += value;
			Debug.Log("Everyplay: ready for recording");
			if (value != null)
			{
				value(true);
			}
		}
		remove
		{
			readyForRecording -= value;
		}
	}

	public static event FaceCamRecordingPermissionDelegate FaceCamRecordingPermission;

	public static void StartRecording()
	{
		Debug.Log("Everyplay: start recording");
		recording = true;
		metadata.Clear();
	}

	public static void StopRecording()
	{
		Debug.Log("Everyplay: stop recording");
		if (recording)
		{
			hasRecording = true;
		}
		recording = false;
	}

	public static bool IsRecording()
	{
		return recording;
	}

	public static void SetMetadata(string key, object value)
	{
		metadata[key] = value;
	}

	/// <summary>
	/// Only logs the metadata kept since the last StartRecording; the real SDK opens a player for
	/// the last recorded video.
	/// </summary>
	public static void PlayLastRecording()
	{
		if (!hasRecording)
		{
			Debug.Log("Everyplay: play last recording (none)");
			return;
		}
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, object> pair in metadata)
		{
			pairs.Add(pair.Key + "=" + pair.Value);
		}
		Debug.Log("Everyplay: play last recording (" + string.Join(", ", pairs) + ")");
	}

	public static void Show()
	{
		Debug.Log("Everyplay: show");
	}

	public static bool FaceCamIsRecordingPermissionGranted()
	{
		// Always false in this stub; the real SDK answers whether the player has granted camera
		// access for the face cam.
		return false;
	}

	// The stand-in has no camera, so the permission is refused.
	public static void FaceCamRequestRecordingPermission()
	{
		Debug.Log("Everyplay: face cam permission requested (refused)");
		if (FaceCamRecordingPermission != null)
		{
			FaceCamRecordingPermission(false);
		}
	}

	public static void FaceCamStartSession()
	{
		Debug.Log("Everyplay: face cam start session");
	}

	public static void FaceCamStopSession()
	{
		Debug.Log("Everyplay: face cam stop session");
	}

	public static void FaceCamSetPreviewOrigin(FaceCamPreviewOrigin origin)
	{
		Debug.Log("Everyplay: face cam preview origin " + origin);
	}

	public static void FaceCamSetPreviewScaleRetina(bool retina)
	{
		Debug.Log("Everyplay: face cam preview scale retina " + retina);
	}

	public static void FaceCamSetPreviewBorderWidth(int width)
	{
		Debug.Log("Everyplay: face cam preview border width " + width);
	}

	public static void FaceCamSetPreviewPositionX(int x)
	{
		Debug.Log("Everyplay: face cam preview x " + x);
	}

	public static void FaceCamSetPreviewPositionY(int y)
	{
		Debug.Log("Everyplay: face cam preview y " + y);
	}

	public static void FaceCamSetPreviewSideWidth(int width)
	{
		Debug.Log("Everyplay: face cam preview side width " + width);
	}
}
