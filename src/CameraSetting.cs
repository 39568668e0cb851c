/*
 * Sizes the orthographic camera so a fixed pixel width fills the screen, then initializes the UI
 * once the size is set.
 */
using UnityEngine;
using System.Collections.Generic;  // Listはこれに必要だよ

public class CameraSetting : MonoBehaviour {
	// Inspectorから設定するフィールド
	public Camera camera;				// カメラ
	public UiMng uiMng;					// UIマネージャー
	
	public static int targetWidth = 640;
	public static float pixelsToUnits = 100;
	public static float Ratio;
	
	private bool init;
	
	// Use this for initialization
	void Awake () {
		
		init = false;
		Ratio = ((float)Screen.width/(float)Screen.height);
		
		if(SystemInfo.deviceModel.Contains("iPad")){
			targetWidth = 768;	// for iPad2
		}else{
			targetWidth = 640;
		}
		
		// Scales the target width to the screen's aspect; for 640 on a 1080x1920 screen, height is
		// round(1137.78) = 1138, giving an orthographic size of 1138 / 100 / 2 = 5.69.
		int height = Mathf.RoundToInt((float)targetWidth / Screen.width * Screen.height);
		camera.orthographicSize = height / pixelsToUnits / 2;
		
			uiMng.Init();
		init = true;
	}
}
