/*
 * Shows the start screen's main menu, stage select, modals and reward-video stones. The static
 * ModalNo and SelectNo are set by other code before these methods run. ModalNo picks the entry of
 * Modals that is opened or closed, and SelectNo picks the stage whose title, records, clear marks
 * and lock SelectDisp shows. FreeStoneCtr picks an ad network at random and retries on a miss.
 * RewardCtr adds stones when a video was watched and puts the free-stone button back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ChartboostSDK;

/// <summary>
/// Drives the start screen: the main menu, the stage select with its records and lock, the four
/// modals and the free stones from reward videos.
/// </summary>
public class StartMng : MonoBehaviour {

	/// <summary>
	/// ModalNo indexes Modals, so it must stay unchanged between ModalOpenCtr and ModalCloseCtr for
	/// the same modal to be closed.
	/// </summary>
	public static int ModalNo;		// 開くモーダル番号 0:キャラ 1:ショップ 2:遊び方 3:設定
	public static int SelectNo;		// 選択中のステージ番号

	[Header("MainMenu")]
	public GameObject MainMenu;			// メインメニュー
	[Header("SelectMenu")]
	public GameObject SelectMenu;		// ステージ選択
	[Header("Modals")]
	public GameObject[] Modals;			// キャラ、ショップ、遊び方、設定
	[Header("SelectNowBtn")]
	public GameObject SelectNowBtn;		// 選択中のステージボタン
	[Header("TitleTxt")]
	public Text TitleTxt;				// 曲名
	[Header("RecordTxt")]
	public Text RecordTxt;				// ステップ、ターン、プレイ回数
	[Header("ClearMarks")]
	public SpriteRenderer[] ClearMarks;	// Easy, Normal, Hard のクリアマーク
	[Header("PlayBtn")]
	public GameObject PlayBtn;			// プレイボタン
	[Header("SelectLock")]
	public StartMenu SelectLock;		// ステージのロック (InstObj: UnlockBtn, 石不足カバー, 価格)
	[Header("FreeStoneCover")]
	public GameObject FreeStoneCover;	// 無料石ボタンのカバー
	[Header("videoCnt")]
	public int videoCnt;				// 動画広告の試行回数

	/// <summary>
	/// Stays false until Start. In Unity, OnEnable runs before Start on the first enable, so that
	/// first call skips the redraw.
	/// </summary>
	private bool initFlag;

	void Start () {
		// 初回表示の後から再描画を行う
		initFlag = true;
	}

	void OnEnable () {
		// ゲームから戻った時に再描画
		if (!initFlag) {
			return;
		}
		if (SelectMenu.activeSelf) {
			SelectDisp();
		}
	}

	//--------- モーダル
	public void ModalOpenCtr () {
		Modals[ModalNo].SetActive(true);
		Modals[ModalNo].GetComponent<ModalMng>().ModalInit();

		if (CmnMng.SoundFlag) {
			SoundMng.modalOpen.Play();
		}
		CmnMng.processFlag = false;
	}

	public void ModalCloseCtr () {
		Modals[ModalNo].SetActive(false);

		if (CmnMng.SoundFlag) {
			SoundMng.modalClose.Play();
		}
		CmnMng.processFlag = false;
	}

	//--------- メニュー切り替え
	public void MainMenuDisp (bool disp) {
		MainMenu.SetActive(disp);
		// The two menus are always shown opposite each other, never both at once.
		SelectMenu.SetActive(!disp);
	}

	public void SelectMenuDisp () {
		MainMenuDisp(false);
		SelectDisp();

		if (CmnMng.SoundFlag) {
			SoundMng.selectOpen.Play();
		}
		CmnMng.processFlag = false;
	}

	//--------- ステージ選択の表示
	public void SelectDisp () {
		// 曲名
		if (CmnMng.Lang == "Japanese") {
			TitleTxt.text = DataMng.TitleJp[SelectNo];
		} else {
			TitleTxt.text = DataMng.TitleEn[SelectNo];
		}

		// 記録
		RecordTxt.text = "Step：" + PlayerPrefs.GetInt("recStageStep" + SelectNo).ToString("D5") +
						"\nTurn：" + PlayerPrefs.GetInt("recStageTurn" + SelectNo).ToString("D5") +
						"\nPlay：" + PlayerPrefs.GetInt("recStagePlay" + SelectNo).ToString("D5");

		// クリアマーク
		string[] LvStage = PlayerPrefs.GetString("recStageLv" + SelectNo).Split(',');
		// The fields of recStageLv line up with ClearMarks by index. With "clear,,clear", marks 0
		// and 2 light; any mark without a field stays off.
		for (int i = 0; i < ClearMarks.Length; i++) {
			ClearMarks[i].enabled = (i < LvStage.Length && LvStage[i] == "clear");
		}

		// プレイボタン (ロック中は押せない)
		PlayBtn.SetActive(true);
		// The button stays visible, but a locked stage's collider is off, so it can't be tapped.
		PlayBtn.GetComponent<Collider2D>().enabled = DataMng.stageOpen[SelectNo];

		// ロック表示
		SelectLock.no = SelectNo;
		SelectLock.SelectBtnCtr();
	}

	//--------- 無料石 (動画広告)
	public void FreeStoneCtr () {
		// 10回試して見つからなければあきらめる
		if (videoCnt >= 10) {
			Debug.Log("FreeStoneCtr: no reward video after " + videoCnt + " tries");
			RewardCtr(false);
			return;
		}

		// Picks by entry, so a network listed twice in VideoAdRatio is picked twice as often as
		// one listed once.
		string adName = CmnMng.VideoAdRatio[Random.Range(0, CmnMng.VideoAdRatio.Length)];
		CBLocation location = CBLocation.locationFromName("RewardVideo");

		if (adName == "SmaAd" && CmnMng.SmaAdCanPlay) {
			SmaADVideoPlugin.Instance.PlayVideo(CmnMng.SmaAdZoneId);
		} else if (adName == "Chartboost" && Chartboost.hasRewardedVideo(location)) {
			Chartboost.showRewardedVideo(location);
		} else if (adName == "UnityAd" && Advertisement.IsReady("rewardedVideoZone")) {
			// Only this branch passes a result callback here.
			Advertisement.Show("rewardedVideoZone", new ShowOptions { resultCallback = UnityAdResult });
		} else {
			// 動画がなければ別の広告で再試行
			videoCnt++;
			FreeStoneCtr();
		}
	}

	void UnityAdResult (ShowResult result) {
		if (result == ShowResult.Finished) {
			RewardCtr(true);
		} else {
			RewardCtr(false);
		}
	}

	public void RewardCtr (bool reward) {
		if (reward) {
			int stoneCnt = PlayerPrefs.GetInt("recStoneCnt");
			stoneCnt += CmnMng.RewardStone;
			PlayerPrefs.SetInt("recStoneCnt", stoneCnt);
			// Redraws the five stone digits from the stored value. For example, 120 stones with
			// RewardStone 10 saves and shows 130.
			Functions.DispNumber(PlayerPrefs.GetInt("recStoneCnt"), 5, DataMng.stoneDigs, null, UiMng.cmnNums);
		}

		// 動画終了、ボタンを戻す
		FreeStoneCover.SetActive(false);
	}
}
