/*
 * Runs scene transitions behind an overlay on this object. toOtherScene fades the overlay in, and
 * iTween then calls setGameScene or setStartScene with the object to hide; that method swaps
 * scenes, waits a second and calls ChangeScene. ChangeScene stops the loading blink, handles BGM
 * and the banner ad, and fades the overlay out. ChangeEnd then may start recording and always
 * deactivates the overlay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadMng : MonoBehaviour {
	public SoundMng soundMng;
	public GameObject Loading;
	public GameObject Background;
	public GameObject StartScene;
	public GameObject GmScene;

	private bool BlinkFlag;

	void Awake () {
		Blink();
	}

	// ロード画像の点滅を開始
	void Blink() {
		Loading.SetActive(true);
		iTween.ColorTo(Loading, iTween.Hash("a", 0, "time", 2.0, "delay", 0.3, 
			"loopType", iTween.LoopType.pingPong, "easeType", "easeInQuad"));
	}

	// シーン移動を開始
	public void ChangeScene(string page) {
		// ロード画像の点滅を停止
		if (Loading) {
			Loading.SetActive(false);
			// Removing the looping tween and then setting alpha to 1 in zero time leaves Loading
			// fully opaque for its next use.
			Destroy(Loading.GetComponent<iTween>());
			iTween.ColorTo(Loading, iTween.Hash("a", 1, "time", 0));
		}
		// BGMを再生
		if (page == "StartScene" && CmnMng.MusicFlag) {
			soundMng.MainBgmPlay();
		}
		// BannarShowFlag limits this block to the first call that qualifies.
		if (!DataMng.NoAdsFlag && !CmnMng.BannarShowFlag) {
			CmnMng.BannarShowFlag = true;
			// 広告を表示
			if (CmnMng.AdMob) {
				CmnMng.AdMobShow("BN");
			} else {
				if (!CmnMng.BanaShow) {
					ADGUnitySDK_BN.initADG();
					CmnMng.BanaShow = true;
				} else if (CmnMng.BanaShow) {
					ADGUnitySDK_BN.showADG();
				}
			}
		}
		// 背景演出でシーン遷移
		iTween.ColorTo(gameObject, iTween.Hash("a", 0, "time", 1.0, "oncompletetarget", gameObject,
		 "oncompleteparams", page, "oncomplete", "ChangeEnd", "easeType", "linear"));
	}

	void ChangeEnd(string page) {
		// EveryPlay 録画開始
		if (page == "GameScene" && CmnMng.RecFlag && CmnMng.RecSupportedFlag) {
			if (CmnMng.FaceFlag && CmnMng.FaceSupportedFlag) {
				Everyplay.FaceCamSetPreviewOrigin(Everyplay.FaceCamPreviewOrigin.TopLeft);
				Everyplay.FaceCamSetPreviewScaleRetina(true);
				Everyplay.FaceCamSetPreviewBorderWidth(2);
				// iPad models get twice the preview offsets and side width.
				if (SystemInfo.deviceModel.Contains("iPad")) {
					Everyplay.FaceCamSetPreviewPositionX(20);
					Everyplay.FaceCamSetPreviewPositionY(120);
					Everyplay.FaceCamSetPreviewSideWidth(100);
				} else {
					Everyplay.FaceCamSetPreviewPositionX(10);
					Everyplay.FaceCamSetPreviewPositionY(60);
					Everyplay.FaceCamSetPreviewSideWidth(50);
				}
				Everyplay.FaceCamStartSession();
			}
			Everyplay.StartRecording();
		}
		gameObject.SetActive(false);
	}

	// シーン移動を開始
	public void toOtherScene(GameObject go, string function) {
		gameObject.SetActive(true);
		// BGMを停止
		if (function == "setGameScene" && CmnMng.MusicFlag) {
			soundMng.MainBgmStop();
		}
		// Matching is by substring of the object's name. Leaving a game scene hides the rectangle
		// ads.
		if (go.name.IndexOf("GameScene") != -1) {
			CmnMng.AdMobHide("RC");
			ADGUnitySDK_RC.hideADG();
		}
		// 背景演出でシーン遷移
		iTween.ColorTo(gameObject, iTween.Hash("a", 1, "time", 1.0, "oncompletetarget", gameObject,
		 "oncomplete", function, "oncompleteparams", go, "easeType", "linear"));
	}
	
	/// <summary>
	/// Called by name from the iTween completion in toOtherScene once the overlay is opaque. The
	/// overlay stays up for one second before ChangeScene fades it out.
	/// </summary>
	IEnumerator setGameScene(GameObject go) {
		go.SetActive(false);
		GmScene.SetActive(true);
		yield return new WaitForSeconds(1);
		ChangeScene("GameScene");
	}

	IEnumerator setStartScene(GameObject go) {
		// Puts the background back at the position UiMng.UiCtr recorded.
		Background.transform.position = UiMng.BackgroundPosi;
		go.SetActive(false);
		StartScene.SetActive(true);
		yield return new WaitForSeconds(1);
		ChangeScene("StartScene");
	}
}
