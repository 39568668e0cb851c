// Stand-in for the native dialog plug-in (DialogManager): prints the dialog's text and answers as
// if OK were tapped.
using System;
using UnityEngine;

public class DialogManager
{
	public static readonly DialogManager Instance = new DialogManager();

	private DialogManager()
	{
	}

	public void ShowSubmitDialog(string text, Action<bool> callback)
	{
		Debug.Log("Dialog: " + text + " [OK]");
		if (callback != null)
		{
			callback(true);
		}
	}
}
