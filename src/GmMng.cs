/*
 * Builds and runs one rhythm-stage play session. On enable it clones the stage prefab and lays out
 * Easy, Normal and Hard step chains from the GmStageData tables, then arms a delayed start. A tap
 * before play starts the music. While playing, Update works off musical timing: it slides the
 * stage diagonally, bounces the character, updates the progress readout and hides difficulty
 * branches at their change rows, and each tap flips the walking direction at most once per beat. A
 * missed trigger calls OverCtr at once, while reaching endCnt marks a clear that reaches OverCtr
 * once the music stops; OverCtr saves totals and fills the result text, and its tween completion
 * runs MoveToResult with the ad and replay handling.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using ChartboostSDK;

public class GmMng : MonoBehaviour {
	
	public static int        stgNo;					// ゲームステージ番号
	/// <summary>
	/// Reset to 0 on every enable; Update, OverCtr and MoveToResult use it to pick visible
	/// branches, the result label and the saved level slot, so it has to stay within 0..2.
	/// </summary>
	public   static int        stgLv;					// ゲーム選曲難易度
	public   	    GameObject MusicObj;				// BGM格納オブジェクト
	public          GameObject Background;				// BG格納オブジェクト
	public          GameObject ResultScene;				// リザルトシーンオブジェクト
	public          SpriteRenderer ResultBack;			// リザルト用バックグラウンド
	public 		    GameObject StartObj;				// 演奏開始時のオブジェクト
	public   		GmStageData stgData;				// ステージデータクラス
	public 		    GameObject Stage;					// ステージのオブジェクト
	/// <summary>
	/// Private clone of the Stage prefab; OnEnable destroys the previous clone before making a new
	/// one, and defaultSet destroys it too.
	/// </summary>
	private 		GameObject stage;					// 実際に操作するステージ（複製で作成）	
	public 		    GameObject[] stageChild;    		// ステージ子要素（難易度別）
	public 		    GameObject Chara;					// キャラクタ格納オブジェクト
	public 		    GameObject Step;					// ステップオブジェクト
	public          BoxCollider2D TapPoint;             // タップ可能エリア
	public          GameObject TapObj;                  // タップ時の円エフェクトオブジェクト
	/// <summary>
	/// Only one tap effect exists at a time: TapCtr destroys the previous instance first, and
	/// TapObjDisable destroys it after one and a half music units, about 0.19 s with a 0.125 s
	/// unit.
	/// </summary>
	private         GameObject tapObj;                  // タップ時の円エフェクトオブジェクト複製保存用
	public          GameObject PerDigObj;               // 位置調整用％オブジェクト
	/// <summary>
	/// Reset to the Awake default on each enable; Update shifts the digits right of it by 0.07 per
	/// extra digit.
	/// </summary>
	private         Vector3 PerDigObjPosi;              // 位置調整用％オブジェクト位置
	private         Vector3 PerDigObjDef;               // 位置調整用％オブジェクトデフォルト位置
	public          SpriteRenderer[] PerDigs;           // 進行率表示用オブジェクト
	public          Sprite[] PerNums;                   // 進行率表示数値画像
	public          GameObject PerBar;                  // 進行率棒グラフ
	/// <summary>
	/// Target of the current beat's slide; each beat moves it by -moveCol on x and -2*moveRow on y,
	/// and Update lerps the clone toward it.
	/// </summary>
	private 		Vector3 StageMove;					// ステージ移動値
	private 		Vector3 CharaDefPosi;				// キャラクタデフォルト位置
	/// <summary>
	/// Set in Awake 0.4 above the default position; the character lerps up to here and back down
	/// within each beat.
	/// </summary>
	private 		Vector3 CharaJumpPosi;				// キャラクタの拍ごとにジャンプする場合の位置（浮く）
	private 		Vector3 CharaJumpPosiH;				// キャラクタの拍ごとにジャンプする場合の位置（浮く弱め）
	public			Color32[] CoverColors;				// ボードの色
	public static	Color32   coverColor;				// ボードの色	
							
	/// <summary>
	/// Starts at 1 on every enable and TapCtr negates it, so its sign is the current walking
	/// direction; OverCtr also uses it for the fall tilt.
	/// </summary>
	private float   moveCol;							// 1小節あたりの横移動量
	/// <summary>
	/// Steps are laid out 0.2 apart per row, and each beat lowers the stage by 2*moveRow = 0.4,
	/// which is two rows.
	/// </summary>
	private float   moveRow;							// 1小節あたりの縦移動量
	/// <summary>
	/// Reset to zero on every beat and grown by frame time; it drives both the jump and the stage
	/// slide fractions.
	/// </summary>
	private float   elapsedTime;						// 経過時間
	private 		Vector3 StartPosition;				// X,Y位置移動開始時デフォルト位置

	public static int   stepScr;						// 階段の段数？スコア
	/// <summary>
	/// Incremented in Update on units 0 and 2 and compared with endCnt and the ChangePoint rows.
	/// </summary>
	public static int   stepCnt;						// ステップ数カウンタ
	public static int   turnScr;						// タップ回数
	/// <summary>
	/// Set to Bar*8-1, so Bar 16 gives 127; reaching it marks the stage cleared.
	/// </summary>
	public static int   endCnt;							// 終了時のステップ数
	/// <summary>
	/// Index 1 holds the first Normal row and index 2 the first Hard row; Update compares stepCnt
	/// with them to hide or show branches.
	/// </summary>
	public static int[] ChangePoint;					// 色が変わる段

	private int     rotatX;								// 縦横回転量
	private 		Vector3 stepPosi;					// ステップオブジェクト位置
	/// <summary>
	/// True from PlayCtr until a clear or game over; TapCtr uses it to choose between turning and
	/// starting.
	/// </summary>
	public 	 static	bool isPlaying;						// 演奏中か？
	public   static bool cleared;						// クリアしたか？
	private   		bool touchFlag;						// タップ可能か？
	/// <summary>
	/// Cleared on each beat and set by a turn, so at most one turn counts per beat.
	/// </summary>
	private 		bool procsFlag;						// タップ処理中か？
	/// <summary>
	/// Guards the clear branch at the end of Update so OverCtr(true) runs only once while cleared
	/// stays true.
	/// </summary>
	private 		bool resultFlag;					// リザルト画面フラグ

	public GameObject    RelustBoard;			    // リザルトボードオブジェクト
	public Text          TitleTxt;				    // リザルトタイトルテキストオブジェクト
	public Text          StateTxt;				    // リザルトステータステキストオブジェクト
	public GameObject[]  ResultBall;				// リザルトスクリーン用キャラオブジェクト		
	public GameObject[]  ResultBallText;			// リザルトスクリーン用キャラオブジェクト	
	public GameObject ResultReplayObj;		// リザルト動画オブジェクト
	public GameObject ResultReplayImage;   // リザルト動画格納オブジェクト
	/// <summary>
	/// Texture loaded from the latest replay capture; ResultPluginCtr destroys it and its sprite
	/// before loading the next one.
	/// </summary>
	private Texture2D replayTexture;       // リザルト動画の最終フレーム
	/// <summary>
	/// Set when Update captures a replay frame and read by ResultPluginCtr, so it names the latest
	/// capture for this platform.
	/// </summary>
	private string Texturepath;                    // Texturepath

	/// <summary>
	/// Runs before the first OnEnable, so the default character and percent positions it records
	/// are ready for OnEnable to restore.
	/// </summary>
	private void Awake(){

		// 各種位置初期化
		CharaDefPosi 	 = Chara.transform.position;
		CharaJumpPosi 	 = new Vector3(CharaDefPosi.x, CharaDefPosi.y+0.4f, CharaDefPosi.z);
		CharaJumpPosiH 	 = new Vector3(CharaDefPosi.x, CharaDefPosi.y+0.2f, CharaDefPosi.z);
		PerDigObjDef     = PerDigObj.transform.position;
	}

	// Use this for initialization
	private void Start () {
		// BGMを再生
		Music.Play("MusicMng", Music.CurrentSection.Name);		
	}

	/// <summary>
	/// Rebuilds the whole session each time the object is enabled. It resets flags and scores,
	/// replaces the stage clone and loads the data for stgNo. It then creates one Step per table
	/// entry in three loops and finally starts StartObjCtr. Normal must be built before Hard
	/// because it records branchObj.
	/// </summary>
	private void OnEnable(){
				
		// ステージ／BG等初期化
		moveCol 		  = 1.0f;			// 横移動量
		moveRow 		  = 0.2f;		    // 縦移動量
		cleared           = false;			// クリアしていない
		resultFlag        = false;
		TapPoint.enabled  = false;

		if( stage || stage != null){ Destroy(stage); } 
		PerDigObjPosi = PerDigObjDef;
		PerDigObj.transform.position = PerDigObjDef;
		
		// ステージを生成
		stage 			  = Instantiate(Stage);		// ステージオブジェクトを作成
		stage.transform.parent = this.gameObject.transform;			// MangerObjectの子オブジェクトに設定
		stage.transform.position = UiMng.GmStagePosi;				// ステージ初期位置
		Background.transform.position = UiMng.BackgroundPosi;				// BG位置調整
		StageMove		  = stage.transform.position;				// ステージのX,Y変化時の変化値代入用
		// Children are looked up by name, so the prefab needs Easy, Normal and Hard; their order
		// 0..2 matches each step's Lv and stgLv.
		stageChild 		  = new GameObject[]{						// 子要素を取得
			stage.transform.FindChild("Easy").gameObject,		    // 入門（Easy ）
			stage.transform.FindChild("Normal").gameObject,         // 中級（Normal） 
			stage.transform.FindChild("Hard").gameObject            // 中級後半（Hard）
		};

		// リザルト関連初期化
		RelustBoard.SetActive(false);		// ゲームオーバー時に出すオブジェクトを予め非表示に
		ResultScene.SetActive(false);		// クリア時リザルト画面表示オブジェクトを非表示に
		Chara.transform.position = CharaDefPosi;

		// ターン＆スコア変数初期化
		MusicObj.GetComponent<AudioSource>().clip = DataMng.tracks[stgNo];
		Music.CurrentSection.Tempo = DataMng.BPM[stgNo];
		stgLv             = 0;				// 初期調整
		stepScr           = 0;				// ステップスコア
		turnScr           = 0;                // ターンスコア
		stepCnt 		  = 0;				// 現在のステップ数
		// Must run before endCnt and the loops below, since they read Bar and the three tables it
		// selects.
		GmStageData.Init(stgNo);   			// ステージ番号に合わせてデータを取得
		endCnt			  = GmStageData.Bar*8-1; // 終了時のステップ数
		ChangePoint       = new int[3];     // 色が変わる段
		// The progress bar starts at zero height and the readout at 0.
		PerBar.transform.localScale = new Vector3(2, 0, 1);
		Functions.DispNumber(0, 3, PerDigs, null, PerNums);
		
		// Z軸座標に段数 * 0.0001の値を加算することで段数で並び替え
		float[] eachRowZ = new float[endCnt];
		// Each row gets its own small z offset, e.g. row 10 adds 0.001, so steps sort by row;
		// every row value in the tables must be below endCnt for this lookup.
		for(int idx=0; idx < endCnt; idx++){ eachRowZ[idx] += 0.0001f*idx; }
		
		// ステージ生成まわり
		GameObject oldObj = null;
		// Length/2 is the entry count because each entry holds two values: column 0 the horizontal
		// offset and column 1 the row.
		for(int idx = 0; idx < GmStageData.Easy.Length/2; idx++){
			
			// ステップオブジェクトを生成
			GameObject stepObj 					= Instantiate(Step);					   // Stepを生成
			stepObj.transform.parent			= stageChild[0].transform;							   // 子要素に追加
			Vector3 stepPosi 				    = stage.transform.position;							   // ステージ起点移動用変数に初期位置代入
			// Example: entry (3, 5) lands 3 right and 1.0 up from the stage origin, plus row 5's z
			// offset.
			stepPosi.x 		   		   		   += moveCol*GmStageData.Easy[idx, 0];					   // X座標位置調整
			stepPosi.y 		   		   		   += moveRow*GmStageData.Easy[idx, 1];					   // Y座標位置調整
			stepPosi.z 		   		   		   += eachRowZ[GmStageData.Easy[idx, 1]];				   // Z座標に加算値を加える
			stepObj.transform.position 			= stepPosi;											   // オブジェクトを実際に移動
			stepObj.GetComponent<GmStepMng>().No= GmStageData.Easy[idx, 1]; 						   // 段数を入れておく
			stepObj.GetComponent<GmStepMng>().Lv= 0; 										           // レベル入れておく


			// ステージ次のステップ登録
			if( idx == 0 ) { oldObj = stepObj; } 
			else { 
				// Steps that share a row all attach to the same predecessor. As in the Normal loop,
				// the predecessor only moves on at the last step of a row, so every step on a row
				// becomes a possible next step.
				oldObj.GetComponent<GmStepMng>().NextSteps.Add(stepObj);
				// Example with rows [0,1,1,2] as steps A, B, C, D: B and C both attach to A; the
				// predecessor moves to C because the following row differs, so D attaches to C.
				if(idx < GmStageData.Easy.Length/2-1 && GmStageData.Easy[idx, 1] != GmStageData.Easy[idx+1, 1]){
					oldObj = stepObj; 	
				}
			}

			//ボード変更点
			if( GmStageData.Easy[idx, 1] == GmStageData.Normal[0, 1]) {
				// The Easy row where Normal begins gets the first label; the next entry is read
				// here, so this row can't be the table's last entry.
				stepObj.GetComponent<GmStepMng>().BoardText.GetComponent<SpriteRenderer>().sprite = stepObj.GetComponent<GmStepMng>().BoardTextSp[0];
				stepObj.GetComponent<GmStepMng>().Board.SetActive(true);
				// The board and label are mirrored with a -1 x scale when the next entry's column
				// is smaller than this one's.
				if(GmStageData.Easy[idx+1, 0] < GmStageData.Easy[idx, 0]){
					Vector3 rotator = new Vector3(-1, 1, 1);
					stepObj.GetComponent<GmStepMng>().Board.transform.localScale = rotator;
					stepObj.GetComponent<GmStepMng>().BoardText.transform.localScale = rotator;
				}
				ChangePoint[0] = GmStageData.Easy[idx, 1];
			}

			// ストーンを置く
			int appear = UnityEngine.Random.Range(0, DataMng.stoneRate[0]);
			// Integer Random.Range excludes its upper bound, so a rate of 5 gives each step a
			// one-in-five stone; idx > 0 keeps the first Easy step free, and CompFlag stops all
			// stones.
			if(idx > 0 && appear == 0 && !DataMng.CompFlag){	
				stepObj.GetComponent<GmStepMng>().Stone.enabled = true;	
				stepObj.GetComponent<GmStepMng>().stoneFlag = true;
			}

			// Y座標が順次変化した際に棒を出現させる
			if(GmStageData.Easy[idx, 1] < 24) {
				// 1段目の場合、次のステップを登録しておいて実行
				stepObj.SetActive(true); 
				// Only steps on rows below 24 are activated and rendered here; the Hard loop does
				// no such display.
				stepObj.GetComponent<GmStepMng>().DispRenderer();
				stepObj.GetComponent<GmStepMng>().dispFlag = true;
			}
		}

		GameObject branchObj = null;
		// oldObj restarts at the first Normal entry, so Easy and Normal form separate chains that
		// use the same linking rule.
		for(int idx = 0; idx < GmStageData.Normal.Length/2; idx++){

			// ステップオブジェクトを生成
			GameObject stepObj 					= Instantiate(Step);					   // Stepを生成
			stepObj.transform.parent			= stageChild[1].transform;							   // 子要素に追加
			Vector3 stepPosi 				    = stage.transform.position;							   // ステージ起点移動用変数に初期位置代入
			stepPosi.x 		   		   		   += moveCol*GmStageData.Normal[idx, 0];				   // X座標位置調整
			stepPosi.y 		   		   		   += moveRow*GmStageData.Normal[idx, 1];				   // Y座標位置調整
			stepPosi.z 		   		   		   += eachRowZ[GmStageData.Normal[idx, 1]];			   // Z座標に加算値を加える
			stepObj.transform.position 			= stepPosi;											   // オブジェクトを実際に移動
			stepObj.GetComponent<GmStepMng>().No= GmStageData.Normal[idx, 1]; 						   // 段数を入れておく
			stepObj.GetComponent<GmStepMng>().Lv= 1; 										           // レベル入れておく

			// ステージ次のステップを登録
			if( idx == 0 ) { oldObj = stepObj; } 
			else { 
				oldObj.GetComponent<GmStepMng>().NextSteps.Add(stepObj);
				if(idx < GmStageData.Normal.Length/2-1 && GmStageData.Normal[idx, 1] != GmStageData.Normal[idx+1, 1]){
					oldObj = stepObj; 	
				}
			}

			//ボード変更点
			if( GmStageData.Normal[idx, 1] == GmStageData.Hard[0, 1]) {
				stepObj.GetComponent<GmStepMng>().BoardText.GetComponent<SpriteRenderer>().sprite = stepObj.GetComponent<GmStepMng>().BoardTextSp[1];
				stepObj.GetComponent<GmStepMng>().Board.SetActive(true);
				if(GmStageData.Normal[idx+1, 0] < GmStageData.Normal[idx, 0]){
					Vector3 rotator = new Vector3(-1, 1, 1);
					stepObj.GetComponent<GmStepMng>().Board.transform.localScale = rotator;
					stepObj.GetComponent<GmStepMng>().BoardText.transform.localScale = rotator;
				}
				// Remembers the Normal step on the row where Hard begins. The Hard loop attaches
				// its first step here, so Hard[0,1] must match a Normal row or branchObj stays null.
				branchObj = stepObj;
			}

			//ボード変更点2
			if( idx == 0 ) {
				// The first Normal step gets the second label and changeFlag, and its row becomes
				// ChangePoint[1].
				stepObj.GetComponent<GmStepMng>().BoardText.GetComponent<SpriteRenderer>().sprite = stepObj.GetComponent<GmStepMng>().BoardTextSp[1];
				stepObj.GetComponent<GmStepMng>().Board.SetActive(true);
				stepObj.GetComponent<GmStepMng>().changeFlag = true;
				if(GmStageData.Normal[idx+1, 0] < GmStageData.Normal[idx, 0]){
					Vector3 rotator = new Vector3(-1, 1, 1);
					stepObj.GetComponent<GmStepMng>().Board.transform.localScale = rotator;
					stepObj.GetComponent<GmStepMng>().BoardText.transform.localScale = rotator;
				}
				ChangePoint[1] = GmStageData.Normal[idx, 1];
			}

			// ストーンを置く
			int appear = UnityEngine.Random.Range(0, DataMng.stoneRate[1]);
			// Unlike Easy, the first Normal step can also receive a stone.
			if(appear == 0 && !DataMng.CompFlag){	
				stepObj.GetComponent<GmStepMng>().Stone.enabled = true;	
				stepObj.GetComponent<GmStepMng>().stoneFlag = true;
			}

			// Y座標が順次変化した際に棒を出現させる
			if(GmStageData.Normal[idx, 1] < 24) {
				// 1段目の場合、次のステップを登録しておいて実行
				stepObj.SetActive(true); 
				stepObj.GetComponent<GmStepMng>().DispRenderer();
				stepObj.GetComponent<GmStepMng>().dispFlag = true;
			}
		}

		// Hardステージ生成
		for(int idx = 0; idx < GmStageData.Hard.Length/2; idx++){

			// ステップオブジェクトを生成
			GameObject stepObj 					= Instantiate(Step);					   // Stepを生成
			stepObj.transform.parent			= stageChild[2].transform;							   // 子要素に追加
			Vector3 stepPosi 				    = stage.transform.position;							   // ステージ起点移動用変数に初期位置代入
			stepPosi.x 		   		   		   += moveCol*GmStageData.Hard[idx, 0];				       // X座標位置調整
			stepPosi.y 		   		   		   += moveRow*GmStageData.Hard[idx, 1];				       // Y座標位置調整
			stepPosi.z 		   		   		   += eachRowZ[GmStageData.Hard[idx, 1]];			       // Z座標に加算値を加える
			stepObj.transform.position 			= stepPosi;											   // オブジェクトを実際に移動
			stepObj.GetComponent<GmStepMng>().No= GmStageData.Hard[idx, 1]; 						   // 段数を入れておく
			stepObj.GetComponent<GmStepMng>().Lv= 2; 										           // レベル入れておく


			// ステージ次のステップを登録
			if( idx == 0 ) { branchObj.GetComponent<GmStepMng>().NextSteps.Add(stepObj); oldObj = stepObj; } 
			else { 
				oldObj.GetComponent<GmStepMng>().NextSteps.Add(stepObj);
				if(idx < GmStageData.Hard.Length/2-1 && GmStageData.Hard[idx, 1] != GmStageData.Hard[idx+1, 1]){
					oldObj = stepObj; 	
				}
			}

			//ボード変更点2
			if( idx == 0 ) {
				// The first Hard step gets the third label and changeFlag, and its row becomes
				// ChangePoint[2].
				stepObj.GetComponent<GmStepMng>().BoardText.GetComponent<SpriteRenderer>().sprite = stepObj.GetComponent<GmStepMng>().BoardTextSp[2];
				stepObj.GetComponent<GmStepMng>().Board.SetActive(true);
				stepObj.GetComponent<GmStepMng>().changeFlag = true;
				if(GmStageData.Hard[idx+1, 0] < GmStageData.Hard[idx, 0]){
					Vector3 rotator = new Vector3(-1, 1, 1);
					stepObj.GetComponent<GmStepMng>().Board.transform.localScale = rotator;
					stepObj.GetComponent<GmStepMng>().BoardText.transform.localScale = rotator;
				}
				ChangePoint[2] = GmStageData.Hard[idx, 1];
			}

			// ストーンを置く
			int appear = UnityEngine.Random.Range(0, DataMng.stoneRate[2]);
			if(appear == 0 && !DataMng.CompFlag){	
				stepObj.GetComponent<GmStepMng>().Stone.enabled = true;	
				stepObj.GetComponent<GmStepMng>().stoneFlag = true;
			}
		}
		// The Hard branch starts hidden; Update shows it again 23 steps before ChangePoint[2] when
		// stgLv is 1.
		stageChild[2].gameObject.SetActive(false);
		StartCoroutine("StartObjCtr");		
	}	
	
	// 演奏開始オブジェクト制御
	IEnumerator StartObjCtr(){

		// One second after enable, any music still running, including the BGM Start plays, is
		// stopped and the volume reset to 1. After two more seconds the start prompt appears
		// unless play has begun, and taps are accepted.
		yield return new WaitForSeconds(1f);

		// 一応
		if(Music.IsPlaying){ 
			Music.Stop();
			MusicObj.GetComponent<AudioSource>().volume=1;
		}

		yield return new WaitForSeconds(2f);

		if(!isPlaying){ StartObj.SetActive(true); }
		TapPoint.enabled = true;

	}

	// Play的なアレ
	private void PlayCtr(){

		// 演奏開始オブジェクトクリアして音楽再生
		StartObj.SetActive(false);
		// Reached from TapCtr when not playing; setting isPlaying lets Update begin stepping.
		Music.Play("MusicMng", Music.CurrentSection.Name);

		// 演奏開始状態に変更
		isPlaying = true;
	}


	// Update is called once per frame
	void Update () {

		if (isPlaying){

			elapsedTime += Time.deltaTime;  // 経過時間　

			// 拍が変わった場合
			if( Music.IsJustChanged) {	

				// Progress is stepCnt/endCnt; e.g. 64 of 127 gives 0.504, a bar height of 100.8
				// and a readout of 50.
				if(Music.Just.Unit == 0 || Music.Just.Unit == 2) {

					// 進行度を取得
					stepCnt++;			//ステップ数を加算
					float Per = (float)stepCnt/(float)endCnt;
					PerBar.transform.localScale = new Vector3(2, 200*Per, 1);
					Functions.DispNumber( (int)(Per*100), 3, PerDigs, null, PerNums);
					// Two-digit values move the percent object 0.07 right of its base and
					// three-digit values 0.14, keeping it after the digits.
					if( ((int)(Per*100)).ToString().Length == 2){
						PerDigObj.transform.position = new Vector3( PerDigObjPosi.x + 0.07f, PerDigObjPosi.y, PerDigObjPosi.z);
					} else if( ((int)(Per*100)).ToString().Length == 3){
						PerDigObj.transform.position = new Vector3( PerDigObjPosi.x + 0.07f*2f, PerDigObjPosi.y, PerDigObjPosi.z);
					}
				}
					
				// With recording on and supported, a frame is captured at music position (0, 0,
				// 2); each branch sets Texturepath to where ResultPluginCtr reads that platform's
				// capture.
				if(Music.IsJustChangedAt(0, 0, 2) && CmnMng.RecFlag && CmnMng.RecSupportedFlag){
					// 録画中ならリプレイ表示用にスクリーンショットを撮影
					if(Application.platform == RuntimePlatform.Android){
						Application.CaptureScreenshot("screenshotP.png");
						Texturepath = Application.persistentDataPath + "/screenshotP.png";
					} else if(Application.platform == RuntimePlatform.IPhonePlayer){	
						Application.CaptureScreenshot("../Library/Caches/screenshotP.png");
						Texturepath = Application.temporaryCachePath + "/screenshotP.png";
					} else {	
						Application.CaptureScreenshot("/Users/dortaren/Documents/Unity/StairwayToHeaven/screenshotP.png");
						Texturepath = "/Users/dortaren/Documents/Unity/StairwayToHeaven/screenshotP.png";
					}
				}

			}

			// Each beat clears the tap lock and timer and sets up the next slide: from the current
			// position to one column over and two rows down.
			if(Music.IsJustChangedBeat()){

				// タッチ判定初期化
				procsFlag = false;					// 処理フラグを下ろす
				elapsedTime = 0f;                   // 経過時間初期化

				// 移動先座標計算
				StartPosition 	  = StageMove;			// 現在のステージ位置を記憶
				StageMove.x      += -moveCol;			// 横にずらす
				StageMove.y 	 += -moveRow*2;			// 縦にずらす
				Chara.transform.position 
						          = CharaDefPosi;		// キャラクタを元に戻す

				// ボード表示調整
				if( stepCnt-1 == ChangePoint[1]){

					if( stgLv == 0){
						stageChild[1].SetActive(false);
						stageChild[2].SetActive(false);
					} else {
						stageChild[0].gameObject.SetActive(false);
					}

				}
				// One step past the first Hard row, the same is done: at stgLv 1 Hard goes,
				// otherwise Normal.
				if( stepCnt-1 == ChangePoint[2]){

					if( stgLv == 1){
						stageChild[2].SetActive(false);
					} else {
						stageChild[1].SetActive(false);
					}
				
				}		
			}

			// Checked every frame; with ChangePoint[2] at 80, Hard reappears at step 57 for a
			// player on Normal.
			if(stepCnt+23 == ChangePoint[2] && stgLv == 1){
				stageChild[2].gameObject.SetActive(true);
			}

			// BGを演奏中拍数に合わせて落としていく
			float BackPerPosi = Music.AudioTimeSec/Music.CurrentSource.clip.length;	// 演奏割合
			// The background sinks with played audio: halfway through the clip it sits at y
			// -16.64, at the end at -33.28.
			Background.transform.position = new Vector3( 0f, -33.28f*BackPerPosi, 0f);  // ゲームオブジェクト位置を調整

			// キャラクタ移動
			float halfPer   = elapsedTime/((float)Music.MusicTimeUnit*2.0f);
			float walkPer   = elapsedTime/((float)Music.MusicTimeUnit*4.0f);
			if(elapsedTime < (float)Music.MusicTimeUnit*2) {
					
				// 上がる時間で上限にいく
				Chara.transform.position = Vector3.Lerp(CharaDefPosi, CharaJumpPosi, halfPer);

			}
			else {
					
				// 下がる時間の半分でデフォルトへ
				Chara.transform.position = Vector3.Lerp(CharaJumpPosi, CharaDefPosi, halfPer - 1.0f);

				// 通常時間の半分は経つのでタップ受付へ
				touchFlag = true;
			}
			
			// ステージ移動
			stage.transform.position = Vector3.Lerp(StartPosition, StageMove, walkPer);

			// 曲が終わったら演奏終了
			if(stepCnt == endCnt) {
				// Reaching endCnt only marks the clear; the result waits for the music to stop,
				// checked at the end of Update.
				isPlaying           = false;
				cleared             = true;
			}

			// 一歩先を取得
			if(Music.IsNearChanged && Music.Near.Unit == 1){
						
				// 1小節後にフラグがTrueでなければ終了
				if (!Chara.GetComponent<CharaMng>().triggerFlag){
					// At each near change of unit 1 the character must have set triggerFlag since
					// the last check, otherwise play ends as a game over; the flag is then
					// cleared.
					isPlaying = false;
					Music.Stop();
					OverCtr(false);
				}

				// 次の段の準備
				Chara.GetComponent<CharaMng>().triggerFlag = false;

			}

		}		
		// ノーツ取り切った場合
		if(!Music.IsPlaying && cleared && !resultFlag){
			resultFlag = true;
			OverCtr(true);
			Debug.Log("b: " + Chara.GetComponent<CharaMng>().triggerFlag);
		}
	} // Updateおわり

	// タップした時の動き
	public void TapCtr(){
			
		// 演奏中で、タップ可能、まだ処理してないなら動く
		if(isPlaying && touchFlag && !procsFlag) {
										
			// 左右移動量を反転
			moveCol *= -1.0f;				  
			// Negating moveCol reverses the next beat's stage slide, and the character's x scale
			// is mirrored to match.
			Vector3 oldScale = Chara.transform.localScale;
			oldScale.x *= -1f;
			Chara.transform.localScale = oldScale;
			turnScr++;
						
			procsFlag = true;				// 処理開始
					
			// タップ跡オブジェクトを表示
			if( tapObj || tapObj != null){ Destroy(tapObj); } 
			tapObj = Instantiate(TapObj);					// タップオブジェクトを作成
			tapObj.transform.parent = this.gameObject.transform;		// MangerObjectの子オブジェクトに設定
			// The effect is placed at the pointer's world position with z fixed at -3.
			Vector3 mousePosi = Camera.main.ScreenToWorldPoint(Input.mousePosition); // クリックした位置を取得
			tapObj.transform.position = new Vector3(mousePosi.x, mousePosi.y, -3f);  // タップオブジェクト位置
			Invoke("TapObjDisable", (float)Music.MusicTimeUnit*1.5f);                // エフェクト再生の猶予
					
		} else if(!isPlaying){
			// A tap arriving while not playing starts the music instead of turning.
			PlayCtr();
		}

	}

	// エフェクト非表示
	void TapObjDisable() { Destroy(tapObj); }

	// エンディング
	void OverCtr(bool clear){

		// どのパターンも共通処理
		TapPoint.enabled = false;

		// Both outcomes reach MoveToResult through the tween's oncomplete. A clear lifts the
		// character to screen height while fading and shrinking it over 1.5 s. A game over tilts
		// it by -160*moveCol degrees, e.g. -160 while walking with moveCol 1, and then drops it
		// below the screen.
		if(clear) {
			// クリア時は動かす
			float clearTime = 1.5f;
			SoundMng.gameClear.Play();
			iTween.MoveTo(Chara, iTween.Hash("y", UiMng.scrnHeight, "time", clearTime, "oncompletetarget", this.gameObject, "oncomplete", "MoveToResult", "easeType", "linear"));
			iTween.ColorTo(Chara, iTween.Hash("a", 0, "time", clearTime, "easeType", "linear"));						 // 透過
			iTween.ScaleTo(Chara, iTween.Hash("x", 0.2, "y", 0.2, "time", clearTime, "easeType", "linear"));			 // 縮めて
			ResultBack.enabled = false;
		} else {
			// ゲームオーバーの場合はそのまま
			SoundMng.gameOver.Play();
			iTween.RotateTo(Chara, iTween.Hash("z", -160*moveCol, "time", 0.3f, "delay", 0.3f, "easeType", "linear"));		 // 傾いて
			iTween.MoveTo(Chara, iTween.Hash("y", -UiMng.scrnHeight-1.20, "time", 0.5f, "delay", 0.8f, "oncompletetarget", this.gameObject, "oncomplete", "MoveToResult", "easeType", "linear"));	 // 落ちる
			ResultBack.enabled = true;
		}

		// スクリーンショットも撮影しておく
		StartCoroutine("ScreenshotCtr");

		// リザルト画面バナーは非表示
		CmnMng.BannarShowFlag = false;
		CmnMng.AdMobHide("BN");	
		ADGUnitySDK_BN.hideADG();

		// リザルト画面に遷移
		string Lv = "EASY"; string LvColor = "cyan"; 
		// stgLv 0, 1 and 2 map to EASY/cyan, NORMAL/yellow and HARD/red; any other value keeps
		// EASY.
		if(stgLv == 1){ Lv="NORMAL"; LvColor="yellow"; } else if(stgLv == 2){ Lv="HARD"; LvColor="red"; }
		if(CmnMng.Lang == "Japanese"){
			TitleTxt.text = DataMng.TitleJp[stgNo];
		} else { 
			TitleTxt.text = DataMng.TitleEn[stgNo];
		}
		// D5 zero-pads to five digits, so 42 shows as 00042.
		StateTxt.text = "<color="+LvColor+">" + Lv+"</color>"+"\n"+"Step："+ stepScr.ToString("D5") + 
						  "\n"+"Turn："+ turnScr.ToString("D5") ;
		
		// データ更新（ステップ数）
		int recScore = PlayerPrefs.GetInt("recStageStep" + stgNo);
		recScore += stepScr;
		PlayerPrefs.SetInt("recStageStep" + stgNo, recScore);

		// データ更新（タップ数）
		recScore = PlayerPrefs.GetInt("recStageTurn" + stgNo);
		recScore += turnScr;
		PlayerPrefs.SetInt("recStageTurn" + stgNo, recScore);

		// データ更新（プレイ回数）
		recScore = PlayerPrefs.GetInt("recStagePlay" + stgNo);
		recScore += 1;
		PlayerPrefs.SetInt("recStagePlay" + stgNo, recScore);

		// データ更新（総合ステップ数）
		recScore = PlayerPrefs.GetInt("recTotalStep");
		recScore += stepScr;
		PlayerPrefs.SetInt("recTotalStep", recScore);

		// データ更新（総合タップ数）
		recScore = PlayerPrefs.GetInt("recTotalTurn");
		recScore += turnScr;
		PlayerPrefs.SetInt("recTotalTurn", recScore);

		// ランキング登録
		RankingMng.ReportScore( PlayerPrefs.GetInt("recTotalStep"), PlayerPrefs.GetInt("recTotalTurn"));

		// リザルト画面用の輪をセット
		string[] LvStage = PlayerPrefs.GetString("recStageLv" + stgNo).Split(',');
		Color32 setColor = Color.white;
		for(int n = 0; n < LvStage.Length; n++) { 
			if(LvStage[n] == "not") {
				setColor.a = 0; 
				ResultBallText[n].GetComponent<SpriteRenderer>().material.color = UiMng.ballColors[0];
			} else {
				setColor.a = 255;
				ResultBallText[n].GetComponent<SpriteRenderer>().material.color = UiMng.ballColors[1];
			}
			ResultBall[n].GetComponent<SpriteRenderer>().material.color = setColor;		// 透過度を反映
		}		

	} // OverCtrのおわり

	// 画面確認のため1秒ほど待ってスクリーンショットを撮る
	IEnumerator ScreenshotCtr(){
		
		// 1秒待機
		yield return new WaitForSeconds(0.9f);
		
		// Runs 0.9 s after OverCtr starts it and saves the result capture under a different name
		// from the replay frame.
		if(Application.platform == RuntimePlatform.Android){
			Application.CaptureScreenshot("screenshotR.png");
		} else if(Application.platform == RuntimePlatform.IPhonePlayer){	
			Application.CaptureScreenshot("../Library/Caches/screenshotR.png");
		} else { Application.CaptureScreenshot("/Users/dortaren/Documents/Unity/StairwayToHeaven/screenshotR.png"); }
		
	}

	// リザルト画面に遷移（クリア演出含む）
	IEnumerator MoveToResult(){

		// 動画非表示
		ResultReplayObj.SetActive(false);

		// リザルト画面モードに遷移
		RelustBoard.SetActive(true);
		// ResultPluginCtr then shows an interstitial only when InstCnt is 0, then counts up to
		// InstWaitCnt and resets; with InstWaitCnt 4 that is results 1, 6, 11.
		ResultScene.SetActive(true);

		// Admob広告処理
		ResultPluginCtr();


		// クリアした場合
		string[] LvStage = PlayerPrefs.GetString("recStageLv" + stgNo).Split(',');
		// Only a first clear of this level updates the save: the entry becomes "clear", all three
		// entries are written back, and the ball fades in after 0.2 s. The saved string needs
		// three entries.
		if(cleared && LvStage[stgLv] == "not"){
				
			// クリアフラグを立てる
			LvStage[stgLv] = "clear";

			// 結果を保存
			string save = LvStage[0]+","+LvStage[1]+","+LvStage[2];
			PlayerPrefs.SetString("recStageLv" + stgNo, save); 

			// 次のスコアシートをクリア
			LvStage = PlayerPrefs.GetString("recStageLv" + stgNo).Split(',');

			iTween.ColorTo(ResultBall[stgLv], iTween.Hash("a", 1, "delay", 0.2, "time", 1.0f, "includechildren", false, "easeType", "linear"));					// 丸とテキスト色を変更
			iTween.ColorTo(ResultBallText[stgLv], iTween.Hash("color", (Color)UiMng.ballColors[1], "delay", 0.2, "time", 1.0f, "includechildren", false, "easeType", "linear"));					// 丸とテキスト色を変更

		}

		// After 0.2 s the character's scale, rotation and alpha are reset instantly for the next
		// play.
		yield return new WaitForSeconds(0.2f);

		// キャラクタ回転とサイズ調整を元に戻す
		Chara.transform.localScale = new Vector3( 1, 1, 1);	   // サイズを元に戻す
		iTween.RotateTo(Chara, iTween.Hash("z", 0, "time", 0));	 // 回転を元に戻す
		iTween.ColorTo(Chara, iTween.Hash("a",  1, "time", 0));	 // 透過を戻す

	} // MoveToResultIEnumeratorのおわり
	
	// 広告など表示など
	private void ResultPluginCtr(){

		// 広告を取り除いてないなら表示をする
		if(!DataMng.NoAdsFlag){

			// interstitialは5ゲーム毎にスルー
			if(CmnMng.InstCnt == 0){	

				// Admob広告が入手できるなら優先
				if(CmnMng.AdMob && AdMobManager.interstitial.IsLoaded()){

					// ネイティブプラグインによる広告表示
					CmnMng.AdMobShow("IS");

				} else if(DataMng.Area == "JP"){

					// Entries are drawn uniformly, so their mix sets the odds; 7 AdGen of 10
					// entries gives 70%.
					int Rnd = UnityEngine.Random.Range(0, CmnMng.InstAdRatio.Length); // 0～9までの数
					if(CmnMng.InstAdRatio[Rnd] == "AdGen"){

						// AdGenの場合
						ADGUnitySDK_IS.showInterADG();
						// The next interstitial is requested right after this one is shown.
						ADGUnitySDK_IS.loadInterADG();

					} else if(CmnMng.InstAdRatio[Rnd] == "imobile"){

						// IMobileの場合
						IMobileSdkAdsUnityPlugin.show( CmnMng.imobileFullScreen );

					} else {

						// 何かのエラーでIMobileサーバー読み込み失敗時にも表示
						IMobileSdkAdsUnityPlugin.show( CmnMng.imobileFullScreen );
					}

				} else { 

					// Admob広告が入手できないなら表示
					Chartboost.showInterstitial(CBLocation.locationFromName("Image"));
				}
	
				// インタースティシャルを表示したためカウンタを初期化
				CmnMng.InstCnt = 1;

			} else if( CmnMng.InstCnt >= CmnMng.InstWaitCnt){

				// カウント数を初期化
				CmnMng.InstCnt = 0;

			} else {

				// カウント数を加算
				CmnMng.InstCnt++;
			}

			// Admobを優先
			if(CmnMng.AdMob){

				// レクタングル広告のクロスプロモ
				CmnMng.AdMobShow("RC");

			}else if(!CmnMng.RectShow){

				// AdGenによる広告表示（一応）
				ADGUnitySDK_RC.initADG();
				// Without AdMob, the first result initialises the rectangle ad and sets RectShow;
				// later results only show it.
				CmnMng.RectShow = true;

			}else if(CmnMng.RectShow){
				ADGUnitySDK_RC.showADG();
			}
		}

		// リプレイが録画中だったら停止
		if(Everyplay.IsRecording()){

			// 録画停止&リプレイ録画完了後のタイミングでクロスプロモ表示
			if(CmnMng.FaceFlag) { Everyplay.FaceCamStopSession(); }	// フェイスカムも停止
			// Recording stops before the last frame is loaded from Texturepath.
			Everyplay.StopRecording();

			// 前回の最終フレームを破棄してから、動画の最終フレームをオブジェクトに取り込む
			if(replayTexture){ Destroy(ResultReplayImage.GetComponent<SpriteRenderer>().sprite); Destroy(replayTexture); }
			// The capture is read at full screen size; the old texture and sprite are destroyed
			// first, so only one replay texture is held.
			Texture2D ScreenShot =  Functions.ReadTexture( Texturepath, 
															Screen.width,
															Screen.height);
			replayTexture = ScreenShot;

			// 上部をトリミング（3：2化し中央に来るようにする）
			float trimHeight = (float)Screen.width/3f*2f;
			// Crops a centered 3:2 band: on a 1080x1920 screen the band is 720 high starting at
			// 600.
			float diff       = (Screen.height-trimHeight)/2f;
			ResultReplayImage.GetComponent<SpriteRenderer>().sprite = Sprite.Create( ScreenShot,
													new Rect( 0, diff, Screen.width, trimHeight),
													new Vector2(0.5f,0.5f),
													CameraSetting.pixelsToUnits
			);
		
			// スケール調整
			Vector2 reSize = new Vector2( 172f/Screen.width, 112f/trimHeight);
			// The scale fits the sprite to 172 by 112: 172/1080 ≈ 0.159 and 112/720 ≈ 0.156.
			ResultReplayImage.transform.localScale = new Vector3(reSize.x, reSize.y, 1f);
			ResultReplayObj.SetActive(true);

		}
			
		// Runs only with RakutenFlag set and Area "JP".
		if(CmnMng.RakutenFlag && DataMng.Area == "JP"){
			// 1Day1Play登録
			SessionM.GetInstance().LogAction("1Day1Play");
			// プッシュ通知を表示するようにディレクターに進言
			SessionM.GetInstance().PresentActivity( ActivityType.PUSH);
		}

	} // ResultPluginCtrのおわり

	/// <summary>
	/// Destroys the current stage clone; the next OnEnable builds a fresh one.
	/// </summary>
	public void defaultSet(){ 
		Destroy (stage); 
	}

}
