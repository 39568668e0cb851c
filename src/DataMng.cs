/*
 * Seeds and loads the game's saved progress in PlayerPrefs, then decides a region and fetches ad
 * and reward settings from a server. Awake writes a default for every missing key, shows the stone
 * counter, starts the CountryCode coroutine, and calls DataLoad and then uiMng.CharaEdit. DataLoad
 * turns comma-separated bool strings into the static open arrays and their counts. DataSave writes
 * those arrays back in the same form and reloads them. CountryCode sets Area and then starts
 * PropertyCheck, which fills CmnMng's ad tables and rates and ends by calling cmnMng.ShowAds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;

public class DataMng : MonoBehaviour {
	public static string AppVer = "1.0.1";
	public static int[] Price = { 50, 300, 100, 200 };
	public CmnMng cmnMng;
	public UiMng uiMng;
	/// <summary>
	/// Region code used to choose the ad tables. It is null until CountryCode sets it, and it stays
	/// unset when there is no server value and the clock check does not match.
	/// </summary>
	public static string Area;

	public static int StageCnt = 8;		// ステージ数
	public static int BodyCnt = 6;		// 体数
	public static int EyeCnt = 20;		// 目数
	public static int PartsCnt = 16;	// 付属数

	public static bool NoAdsFlag;	// 広告削除フラグ
	public static bool CompFlag;	// おまけ機能　石の数を99999個に

	// ステージ開放
	public static bool[] stageOpen;
	// パーツ開放
	public static bool[] bodyOpen;		// 体
	public static bool[] eyeOpen;		// 目
	public static bool[] partsOpen;		// 付属
	public static bool palleteOpen;		// パレット
	/// <summary>
	/// Holds the three open arrays in body, eye, parts order. Each DataLoad builds a new list, so
	/// it always points at the newest arrays.
	/// </summary>
	public static List<bool[]> charaOpenList;
	public static int bodyOpenCnt;
	public static int eyeOpenCnt;
	public static int PartsOpenCnt;

	// ミュージック
	public AudioClip[] Tracks;
	public static AudioClip[] tracks;

	/// <summary>
	/// PropertyCheck overwrites these three values in place from StoneRate0 to StoneRate2. If
	/// parsing fails partway, the values already read stay updated and the rest keep their earlier
	/// values.
	/// </summary>
	public static int[] stoneRate = { 30,20,10 };
	/// <summary>
	/// TitleJp, TitleEn and BPM each hold eight entries, matching StageCnt. The size tags are Unity
	/// rich text that draw the second line smaller.
	/// </summary>
	public static string[] TitleJp = { "交響曲第40番\n<size=18>ト短調第1楽章</size>", "威風堂々", "前奏曲\n<size=18>オペラ｢カルメン｣より</size>", "白鳥の湖", "蛍の光", "大きな古時計",
									"第1番ホ長調｢春｣\n<size=18>｢四季｣より</size>", "ウィリアム・テル" };
	public static string[] TitleEn = { "Symphony No.40", "Pomp and Circumstance", "Prelude\n<size=18>from Opera Carmen</size>", 
										"Swan Lake", "Auld Lang Syne", "Grandfather's Clock", "Spring\n<size=18>Vivaldi \"Four Seasons\"</size>", "William Tell" };
	public static int[] BPM = { 120, 150, 150, 170, 160, 145, 192, 150 };
	public SpriteRenderer[] StoneDigs;
	public static SpriteRenderer[] stoneDigs;

	void Awake() {
		// 変数に入れて保持
		tracks = Tracks;
		stoneDigs = StoneDigs;

		// 初回起動時のデータ読み込み
		if (!PlayerPrefs.HasKey("recTotalStep")) {
			PlayerPrefs.SetInt("recTotalStep", 0);
		}
		if (!PlayerPrefs.HasKey("recTotalTurn")) {
			PlayerPrefs.SetInt("recTotalTurn", 0);
		}
		if (!PlayerPrefs.HasKey("recStoneCnt")) {
			PlayerPrefs.SetInt("recStoneCnt", 0);
		}
		if (!PlayerPrefs.HasKey("setStageOpen")) {
			// The first two stages start open and the rest closed. With StageCnt 8 the stored
			// value is "true,true" followed by six ",false".
			string temp = "true,true";
			for (int i = 2; i < StageCnt; i++) {
				temp += ",false";
			}
			PlayerPrefs.SetString("setStageOpen", temp);
		}
		for (int i = 0; i < StageCnt; i++) {
			// Every stage has its own keys, so stage 3 uses recStageStep3, recStageTurn3,
			// recStagePlay3 and recStageLv3.
			if (!PlayerPrefs.HasKey("recStageStep" + i)) {
				PlayerPrefs.SetInt("recStageStep" + i, 0);
			}
			if (!PlayerPrefs.HasKey("recStageTurn" + i)) {
				PlayerPrefs.SetInt("recStageTurn" + i, 0);
			}
			if (!PlayerPrefs.HasKey("recStagePlay" + i)) {
				PlayerPrefs.SetInt("recStagePlay" + i, 0);
			}
			if (!PlayerPrefs.HasKey("recStageLv" + i)) {
				PlayerPrefs.SetString("recStageLv" + i, "not,not,not");
			}
		}
		if (!PlayerPrefs.HasKey("setCharaBodyOpen")) {
			// Only the first body starts unlocked. Eyes and parts below follow the same pattern of
			// "true" followed by ",false" up to their counts.
			string temp = "true";
			for (int i = 1; i < BodyCnt; i++) {
				temp += ",false";
			}
			PlayerPrefs.SetString("setCharaBodyOpen", temp);
		}
		if (BodyCnt> PlayerPrefs.GetString("setCharaBodyOpen").Length) {
			string temp = PlayerPrefs.GetString("setCharaBodyOpen");
			for (int i = PlayerPrefs.GetString("setCharaBodyOpen").Length; i < BodyCnt; i++) {
				temp += ",false";
			}
			PlayerPrefs.SetString("setCharaBodyOpen", temp);
		}
		if (!PlayerPrefs.HasKey("setCharaEyeOpen")) {
			string temp = "true";
			for (int i = 1; i < EyeCnt; i++) {
				temp += ",false";
			}
			PlayerPrefs.SetString("setCharaEyeOpen", temp);
		}
		if (EyeCnt > PlayerPrefs.GetString("setCharaEyeOpen").Length) {
			string temp = PlayerPrefs.GetString("setCharaEyeOpen");
			for (int i = PlayerPrefs.GetString("setCharaEyeOpen").Length; i < EyeCnt; i++) {
				temp += ",false";
			}
			PlayerPrefs.SetString("setCharaEyeOpen", temp);
		}
		if (!PlayerPrefs.HasKey("setCharaPartsOpen")) {
			string temp = "true";
			for (int i = 1; i < PartsCnt; i++) {
				temp += ",false";
			}
			PlayerPrefs.SetString("setCharaPartsOpen", temp);
		}
		if (PartsCnt > PlayerPrefs.GetString("setCharaPartsOpen").Length) {
			string temp = PlayerPrefs.GetString("setCharaPartsOpen");
			for (int i = PlayerPrefs.GetString("setCharaPartsOpen").Length; i < PartsCnt; i++) {
				temp += ",false";
			}
			PlayerPrefs.SetString("setCharaPartsOpen", temp);
		}
		if (!PlayerPrefs.HasKey("setCharaBody")) {
			PlayerPrefs.SetInt("setCharaBody", 0);
		}
		if (!PlayerPrefs.HasKey("setCharaEye")) {
			PlayerPrefs.SetInt("setCharaEye", 0);
		}
		if (!PlayerPrefs.HasKey("setCharaParts")) {
			PlayerPrefs.SetInt("setCharaParts", 0);
		}
		if (!PlayerPrefs.HasKey("setColorBody")) {
			PlayerPrefs.SetInt("setColorBody", 0);
		}
		if (!PlayerPrefs.HasKey("setColorEye")) {
			PlayerPrefs.SetInt("setColorEye", 0);
		}
		if (!PlayerPrefs.HasKey("setColorParts")) {
			PlayerPrefs.SetInt("setColorParts", 0);
		}
		if (!PlayerPrefs.HasKey("setColorPalleteOpen")) {
			// Stored as text because it is read with bool.Parse. That call ignores case, so
			// "False" here and the "True" written by bool.ToString both parse.
			PlayerPrefs.SetString("setColorPalleteOpen", "False");
		}
		if (!PlayerPrefs.HasKey("setNoAdsFlag")) {
			PlayerPrefs.SetString("setNoAdsFlag", "False");
		}
		NoAdsFlag = bool.Parse(PlayerPrefs.GetString("setNoAdsFlag"));
		if (!PlayerPrefs.HasKey("setCompFlag")) {
			PlayerPrefs.SetString("setCompFlag", "False");
		}
		CompFlag = bool.Parse(PlayerPrefs.GetString("setCompFlag"));
		// おまけ機能
		if (CompFlag) {
			Functions.DispNumber(99999, 5, StoneDigs, null, UiMng.cmnNums);
		} else {
			Functions.DispNumber(PlayerPrefs.GetInt("recStoneCnt"), 5, stoneDigs, null, UiMng.cmnNums);
		}

		// 起動時のセットアップ
		StartCoroutine("CountryCode");
		DataLoad();
		uiMng.CharaEdit();
	}

	// ゲームデータの読み込み
	public void DataLoad() {
		// ステージ開放
		stageOpen = new bool[StageCnt];
		// Each entry is parsed with bool.Parse. Slots past the end of the stored list keep the
		// false that new bool[] gives them.
		string[] temp = PlayerPrefs.GetString("setStageOpen").Split(','); // カンマ区切りで分割
		for (int i = 0; i < temp.Length; i++) {
			stageOpen[i] = bool.Parse(temp[i]);
		}
		// 体のパーツ開放
		bodyOpen = new bool[BodyCnt];
		// Each load recounts the open entries from zero, so the reload at the end of DataSave
		// keeps the counts in step with the arrays.
		bodyOpenCnt = 0;
		temp = PlayerPrefs.GetString("setCharaBodyOpen").Split(',');
		for (int i = 0; i < temp.Length; i++) {
			bodyOpen[i] = bool.Parse(temp[i]);
			if (bodyOpen[i]) {
				bodyOpenCnt++;
			}
		}
		// 目のパーツ開放
		eyeOpen = new bool[EyeCnt];
		eyeOpenCnt = 0;
		temp = PlayerPrefs.GetString("setCharaEyeOpen").Split(',');
		for (int i = 0; i < temp.Length; i++) {
			eyeOpen[i] = bool.Parse(temp[i]);
			if (eyeOpen[i]) {
				eyeOpenCnt++;
			}
		}
		// 付属のパーツ開放
		partsOpen = new bool[PartsCnt];
		PartsOpenCnt = 0;
		temp = PlayerPrefs.GetString("setCharaPartsOpen").Split(',');
		for (int i = 0; i < temp.Length; i++) {
			partsOpen[i] = bool.Parse(temp[i]);
			if (partsOpen[i]) {
				PartsOpenCnt++;
			}
		}
		// カラーパレットの開放
		palleteOpen = bool.Parse(PlayerPrefs.GetString("setColorPalleteOpen"));
		charaOpenList = new List<bool[]> { bodyOpen, eyeOpen, partsOpen };
	}

	// ゲームデータの保存
	public void DataSave() {
		// Joins each array into text such as "True,False,False", which DataLoad reads back. Index
		// 0 is read first, so DataLoad must already have created the arrays with their nonzero
		// sizes.
		string setStr = string.Empty;
		// ステージ開放
		setStr = stageOpen[0].ToString();
		for (int i = 1; i < stageOpen.Length; i++) {
			setStr = setStr + "," + stageOpen[i].ToString();
		}
		PlayerPrefs.SetString("setStageOpen", setStr);
		// 体のパーツ開放
		setStr = bodyOpen[0].ToString();
		for (int i = 1; i < bodyOpen.Length; i++) {
			setStr = setStr + "," + bodyOpen[i].ToString();
		}
		PlayerPrefs.SetString("setCharaBodyOpen", setStr);
		// 目のパーツ開放
		setStr = eyeOpen[0].ToString();
		for (int i = 1; i < eyeOpen.Length; i++) {
			setStr = setStr + "," + eyeOpen[i].ToString();
		}
		PlayerPrefs.SetString("setCharaEyeOpen", setStr);
		// 付属のパーツ開放
		setStr = partsOpen[0].ToString();
		for (int i = 1; i < partsOpen.Length; i++) {
			setStr = setStr + "," + partsOpen[i].ToString();
		}
		PlayerPrefs.SetString("setCharaPartsOpen", setStr);
		// データ再読み込み
		DataLoad();
	}

	/// <summary>
	/// Every path ends by starting PropertyCheck. A usable country_code from the server sets Area
	/// directly. Every other outcome uses the clock check, which can only set "JP" and otherwise
	/// leaves Area as it was.
	/// </summary>
	IEnumerator CountryCode() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			yield return new WaitForSeconds(0.5f);
			// The difference is 9 on a UTC+9 clock, or -15 when the local date is a day ahead of
			// UTC. For example, local 08:00 against UTC 23:00 gives 8 - 23 = -15.
			int hourDiff = DateTime.Now.Hour - DateTime.UtcNow.Hour;
			if (hourDiff == 9 || hourDiff == -15) {
				Area = "JP";
			}
			Debug.Log("NetworkReachability.NotReachable LanguageSetting: " + Area);
		} else {
			WWW w = new WWW("http://ad.studio.example/appli/ipcheck.php");
			// Waits up to 4 seconds. After that, w may still be unfinished, which is handled by
			// the final else branch.
			yield return StartCoroutine(ResponceCheckForTimeOutWWW(w, 4.0f));
			if (w.error != null) {
				yield return new WaitForSeconds(0.5f);
				int hourDiff = DateTime.Now.Hour - DateTime.UtcNow.Hour;
				if (hourDiff == 9 || hourDiff == -15) {
					Area = "JP";
				}
				Debug.Log("LanguageSetting: " + Area);
			} else if (w.isDone) {
				var jsonData = Json.Deserialize(w.text) as Dictionary<string, object>;
				// A reply that is not an object, lacks "country_code" or holds no string there
				// falls back to the clock offset.
				if (jsonData != null && jsonData.ContainsKey("country_code") && jsonData["country_code"] as string != null) {
					Area = (string)jsonData["country_code"];
					Debug.Log("country_code: " + Area);
				} else {
					int hourDiff = DateTime.Now.Hour - DateTime.UtcNow.Hour;
					if (hourDiff == 9 || hourDiff == -15) {
						Area = "JP";
					}
					Debug.Log("LanguageSetting: " + Area);
				}
			} else {
				int hourDiff = DateTime.Now.Hour - DateTime.UtcNow.Hour;
				if (hourDiff == 9 || hourDiff == -15) {
					Area = "JP";
				}
				Debug.Log("all else LanguageSetting: " + Area);
			}
		}
		StartCoroutine("PropertyCheck");
	}

	/// <summary>
	/// Resets CmnMng's ad settings to built-in defaults chosen by Area, then overwrites them from
	/// the server reply if it arrives within 2 seconds. cmnMng.ShowAds runs on every path, so the
	/// defaults apply when offline or after a failure.
	/// </summary>
	IEnumerator PropertyCheck() {
		CmnMng.InstWaitCnt = 3;
		CmnMng.RewardStone = 3;
		CmnMng.RakutenFlag = false;
		if (Area == "JP") {
			CmnMng.VideoAdRatio = new string[10] { "SmaAd", "SmaAd", "SmaAd", "SmaAd", "SmaAd", "SmaAd", "Chartboost", "UnityAd", "Chartboost", "UnityAd" };
			CmnMng.InstAdRatio = new string[10] { "AdGen", "AdGen", "AdGen", "AdGen", "AdGen", "imobile", "imobile", "imobile", "imobile", "imobile" };
		} else {
			CmnMng.VideoAdRatio = new string[10] { "Chartboost", "UnityAd", "Chartboost", "UnityAd", "Chartboost", "UnityAd", "Chartboost", "UnityAd", "Chartboost", "UnityAd" };
		}
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("NetworkReachability.NotReachable [PropertyCheck]");
		} else {
			WWW w = new WWW("http://ad.studio.example/appli/StairwayToHeaven/Property.php");
			yield return StartCoroutine(ResponceCheckForTimeOutWWW(w, 2.0f));
			if (w.error != null) {
				Debug.Log("AdChecker Failed: " + w.error);
			} else if (w.isDone) {
				// The video table is cleared before the server values are read; if a key is
				// missing or a value does not parse, the default video table is put back, the
				// values not yet read keep their defaults and ShowAds still runs.
				string[] videoDefault = CmnMng.VideoAdRatio;
				CmnMng.VideoAdRatio = new string[10];
				try {
					var jsonData = Json.Deserialize(w.text) as Dictionary<string, object>;
					// Keys are built from the prefix, a name and the slot. For slot 3 outside JP
					// the key is "AndVideoEn3"; in JP the code also reads "AndInstJp3" into
					// InstAdRatio.
					string os = "And";
					// Values arrive as objects that are cast to string and then parsed. A missing
					// key, a non-string value, a non-object reply or unparsable text throws into
					// the catch below.
					CmnMng.AdMob = bool.Parse((string)jsonData[os + "AdMobFlag"]);
					for (int i = 0; i < CmnMng.VideoAdRatio.Length; i++) {
						if (Area == "JP") {
							CmnMng.VideoAdRatio[i] = (string)jsonData[os + "VideoJp" + i];
							CmnMng.InstAdRatio[i] = (string)jsonData[os + "InstJp" + i];
						} else {
							CmnMng.VideoAdRatio[i] = (string)jsonData[os + "VideoEn" + i];
						}
					}
					for (int i = 0;i< stoneRate.Length;i++) {
						stoneRate[i] = int.Parse((string)jsonData["StoneRate" + i]);
					}
					CmnMng.InstWaitCnt = int.Parse((string)jsonData["InstWaitCnt"]);
					CmnMng.RewardStone = int.Parse((string)jsonData["RewardCnt"]);
					CmnMng.RakutenFlag = bool.Parse((string)jsonData["RakutenFlag"]);
				} catch (Exception e) {
					Debug.Log("AdChecker Failed: " + e.Message);
					CmnMng.VideoAdRatio = videoDefault;
				}
			}
		}

		cmnMng.ShowAds();
	}

	/// <summary>
	/// Polls once per frame until the request finishes or timeout seconds of Time.time have passed,
	/// without cancelling the request, so callers check error and isDone afterwards. With timeout
	/// 2.0 and a start at 10.0, it stops on the first frame at or after 12.0. The last yield adds
	/// one more frame either way.
	/// </summary>
	private IEnumerator ResponceCheckForTimeOutWWW(WWW www, float timeout) {
		float requestTime = Time.time;
		while (!www.isDone) {
			if (Time.time - requestTime < timeout) {
				yield return null;
			} else {
				Debug.LogWarning("TimeOut: DataMng");
				break;
			}
		}
		yield return null;
	}
}
