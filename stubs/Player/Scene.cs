// Stand-in for the game's Unity scene file: lays out every object and serialized field the scripts
// use, with blank sprites, silent clips, colliders on the buttons and the templates (prefabs).
// Nothing runs while it lays out; Engine.Boot starts the scripts afterwards.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static class Scene
{
	static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	static Sprite Sp(string name) => sprites.TryGetValue(name, out var s) ? s : sprites[name] = new Sprite(name);
	static Sprite[] Sps(string name, int count) { var a = new Sprite[count]; for (int i = 0; i < count; i++) a[i] = Sp(name + i); return a; }

	// A new object under parent, at a world position.
	static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.position = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	static SpriteRenderer Rend(GameObject g, bool enabled = true)
	{
		var r = g.AddComponent<SpriteRenderer>();
		r.sprite = Sp(g.name);
		r.enabled = enabled;
		return r;
	}

	static GameObject Box(GameObject g, float w, float h) { g.AddComponent<BoxCollider2D>().size = new Vector2(w, h); return g; }
	static GameObject Circle(GameObject g, float r) { g.AddComponent<CircleCollider2D>().radius = r; return g; }
	static GameObject Pic(string name, GameObject parent, float x, float y, float z, bool enabled = true, bool active = true)
	{
		var g = Obj(name, parent, x, y, z, active);
		Rend(g, enabled);
		return g;
	}

	static Text Txt(string name, GameObject parent, float x, float y, float z) => Obj(name, parent, x, y, z).AddComponent<Text>();

	static AudioSource Sound(string name, GameObject parent, float length)
	{
		var a = Obj(name, parent).AddComponent<AudioSource>();
		a.clip = new AudioClip(name, length);
		return a;
	}

	static Color32 C(byte r, byte g, byte b) => new Color32(r, g, b, 255);

	public static void Lay()
	{
		// 共通 ---------------------------------------------------------------------------------
		var camObj = Obj("Main Camera", null, 0, 0, -10);
		var camera = camObj.AddComponent<Camera>();

		var ga = Obj("GoogleAnalyticsManager", null).AddComponent<CGoogleAnalytics>();
		var adMob = Obj("AdMobManager", null).AddComponent<AdMobManager>();
		adMob.Android_Banner = "YOUR_ADMOB_ANDROID_BANNER_ID";
		adMob.Android_Rectangle = "YOUR_ADMOB_ANDROID_RECT_ID";
		adMob.Android_Interstitial = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
		Obj("PurchaseMng", null).AddComponent<PurchaseMng>();
		var sessionM = Obj("SessionM", null, active: false);

		// Sounds
		var soundObj = Obj("SoundMng", null);
		var soundMng = soundObj.AddComponent<SoundMng>();
		soundMng.MainBgm = Sound("MainBgm", soundObj, 120f).gameObject;
		soundMng.MainBgm.GetComponent<AudioSource>().volume = 0;
		soundMng.GameClear = Sound("GameClear", soundObj, 2f);
		soundMng.GameOver = Sound("GameOver", soundObj, 2f);
		soundMng.GameStone = Sound("GameStone", soundObj, 0.5f);
		soundMng.GameTap = Sound("GameTap", soundObj, 0.3f);
		soundMng.ModalClose = Sound("ModalClose", soundObj, 0.5f);
		soundMng.ModalLock = Sound("ModalLock", soundObj, 0.5f);
		soundMng.ModalOpen = Sound("ModalOpen", soundObj, 0.5f);
		soundMng.MouseDown = Sound("MouseDown", soundObj, 0.3f);
		soundMng.MouseUp = Sound("MouseUp", soundObj, 0.3f);
		soundMng.SelectOpen = Sound("SelectOpen", soundObj, 0.5f);
		soundMng.SubMenu = Sound("SubMenu", soundObj, 0.5f);
		soundMng.TreasureGet = Sound("TreasureGet", soundObj, 1f);
		var sound = new[] { soundMng.MouseDown, soundMng.MouseUp };

		var background = Pic("Background", null, 0, 0, 10);
		var canvas = Obj("Canvas", null);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasScaler>();

		// The loading cover (LoadMng) covers the screen at start and fades into the start screen.
		var loadObj = Pic("LoadScreen", null, 0, 0, -9);
		var loadMng = loadObj.AddComponent<LoadMng>();
		loadMng.soundMng = soundMng;
		loadMng.Loading = Pic("Loading", loadObj, 0, 0, -9.5f);
		loadMng.Background = background;

		// Stone count at the top
		var top = Obj("TopUI", null, 0, 5, -1);
		var stoneDigs = new SpriteRenderer[5];
		for (int i = 0; i < 5; i++) stoneDigs[i] = Pic("StoneDig" + i, top, 2.8f - 0.25f * i, 5, -1).GetComponent<SpriteRenderer>();

		var startScene = Obj("StartScene", null, active: false);
		var gmScene = Obj("GameScene", null, active: false);
		loadMng.StartScene = startScene;
		loadMng.GmScene = gmScene;

		// CmnMng, then UiMng before CameraSetting before DataMng (their Awake needs).
		var cmnMngObj = Obj("CmnMng", null);
		var cmnMng = cmnMngObj.AddComponent<CmnMng>();
		cmnMng.StartScene = startScene;
		cmnMng.loadMng = loadMng;
		cmnMng.GoogleAnalyticsManager = ga.gameObject;
		cmnMng.ga = ga;
		cmnMng.adMobManager = adMob;
		cmnMng.SessionMObj = sessionM;

		var cmnObj = Obj("CmnObj", null);
		var uiMng = cmnObj.AddComponent<UiMng>();
		var camSet = cmnObj.AddComponent<CameraSetting>();
		var dataMng = cmnObj.AddComponent<DataMng>();
		camSet.camera = camera;
		camSet.uiMng = uiMng;
		dataMng.cmnMng = cmnMng;
		dataMng.uiMng = uiMng;
		dataMng.StoneDigs = stoneDigs;
		dataMng.Tracks = new AudioClip[DataMng.StageCnt];
		int[] bars = { GmStage0.Bar, GmStage1.Bar, GmStage2.Bar, GmStage3.Bar, GmStage4.Bar, GmStage5.Bar, GmStage6.Bar, GmStage7.Bar };
		for (int i = 0; i < bars.Length; i++)
			dataMng.Tracks[i] = new AudioClip("Track" + i, (bars[i] * 4 + 4) * 60f / DataMng.BPM[i]);	// Bar x 4 beats, plus one bar

		uiMng.cnvs = new[] { canvas.GetComponent<Canvas>() };
		uiMng.CmnNums = Sps("Num", 10);
		uiMng.TopObj = new[] { top };
		uiMng.Background = background;
		uiMng.Colors = new[] { C(255, 255, 255), C(40, 40, 40), C(230, 60, 60), C(240, 150, 40), C(250, 230, 60), C(120, 210, 80),
			C(60, 170, 90), C(80, 200, 230), C(60, 110, 220), C(150, 90, 210), C(240, 130, 190), C(150, 100, 60) };
		uiMng.BallColors = new[] { C(120, 120, 120), C(255, 255, 255) };
		uiMng.CharaBodySp = Sps("CharaBody", DataMng.BodyCnt);
		uiMng.CharaEyeSp = Sps("CharaEye", DataMng.EyeCnt);
		// Templates of a character's inner parts
		uiMng.CharaInternal = Obj("CharaInternal", null);
		Engine.MarkTemplate(uiMng.CharaInternal);
		uiMng.CharaEye = new GameObject[DataMng.BodyCnt];
		var parts = new GameObject[DataMng.BodyCnt][];
		for (int b = 0; b < DataMng.BodyCnt; b++)
		{
			uiMng.CharaEye[b] = Pic("Eye" + b, null, 0, 0, -0.1f);
			Engine.MarkTemplate(uiMng.CharaEye[b]);
			parts[b] = new GameObject[DataMng.PartsCnt];
			for (int p = 0; p < DataMng.PartsCnt; p++)
			{
				parts[b][p] = Pic("Parts" + b + "_" + p, null, 0, 0.2f, -0.2f);
				if (p % 4 == 3) Pic("PartsSub", parts[b][p], 0, 0.3f, -0.2f);
				Engine.MarkTemplate(parts[b][p]);
			}
		}
		uiMng.CharaParts0 = parts[0]; uiMng.CharaParts1 = parts[1]; uiMng.CharaParts2 = parts[2];
		uiMng.CharaParts3 = parts[3]; uiMng.CharaParts4 = parts[4]; uiMng.CharaParts5 = parts[5];

		// Music (before the game screen)
		var musicObj = Obj("MusicMng", null);
		musicObj.AddComponent<AudioSource>();
		musicObj.AddComponent<Music>().Sections = new[] { new Music.Section("Main", DataMng.BPM[0]) };

		// スタート画面 ---------------------------------------------------------------------------
		var startMng = startScene.AddComponent<StartMng>();
		var logo = Pic("TopLogo", startScene, 0, 4, 0);
		var mainMenu = Obj("MainMenu", startScene);
		var selectMenu = Obj("SelectMenu", startScene, active: false);
		startMng.MainMenu = mainMenu;
		startMng.SelectMenu = selectMenu;

		StartMenu Start(string name, GameObject parent, float x, float y, float z, int no = 0, float radius = 0, GameObject owner = null)
		{
			var g = Pic(name, parent, x, y, z, false);
			if (radius > 0) Circle(g, radius); else Box(g, 0.7f, 0.7f);
			var m = g.AddComponent<StartMenu>();
			m.no = no;
			m.ParentObj = owner ?? startScene;
			m.sound = sound;
			m.InstObj = new GameObject[0];
			return m;
		}

		Start("StartBtn", mainMenu, 0, 0, 0);
		uiMng.BtnCharaDef = Obj("BtnCharaDef", mainMenu, -2, -1, -0.5f);
		Start("CharaBtn", mainMenu, -2, -2, 0, 0);
		Start("ShopBtn", mainMenu, -1, -2, 0, 1);
		Start("HelpBtn", mainMenu, 0, -2, 0, 2);
		Start("SettingBtn", mainMenu, 1, -2, 0, 3);
		var freeStone = Start("FreeStoneBtn", mainMenu, 2.2f, -2, 0);
		freeStone.InstObj = new[] { Box(Pic("FreeStoneCover", mainMenu, 2.2f, -2, -0.5f), 0.8f, 0.8f) };
		startMng.FreeStoneCover = freeStone.InstObj[0];
		var bottom = Obj("MenuBottom", mainMenu);
		uiMng.BotObj = new[] { bottom };
		Start("TelleVioBtn", bottom, -2, 0, 0);
		Start("VideoBtn", bottom, -1, 0, 0);
		Start("RankBtn", bottom, 0, 0, 0);
		var rakuten = Start("RakutenBtn", bottom, 1, 0, 0).gameObject;
		rakuten.SetActive(false);
		cmnMng.RakutenBtn = rakuten;

		// Stage select
		var slctBtns = new GameObject[DataMng.StageCnt];
		for (int i = 0; i < slctBtns.Length; i++)
		{
			slctBtns[i] = Start("SlctBtn" + i, selectMenu, -2.25f + 1.5f * (i % 4), 3 - 1.2f * (i / 4), 0, i, 0.4f).gameObject;
			var r = slctBtns[i].GetComponent<SpriteRenderer>();
			r.enabled = true;
			r.material.color = new Color(1, 1, 1, 0);	// lit (alpha 1) when chosen
		}
		startMng.SelectNowBtn = slctBtns[0];
		startMng.TitleTxt = Txt("SelectTitle", selectMenu, 0, 1, 0);
		startMng.RecordTxt = Txt("SelectRecord", selectMenu, 0, 0, 0);
		startMng.ClearMarks = new SpriteRenderer[3];
		for (int i = 0; i < 3; i++) startMng.ClearMarks[i] = Pic("ClearMark" + i, selectMenu, -1 + i, -0.7f, 0, false).GetComponent<SpriteRenderer>();
		var play = Start("PlayBtn", selectMenu, 0, -1.8f, 0);
		play.InstObj = new[] { loadObj };
		startMng.PlayBtn = play.gameObject;
		// The lock: UnlockBtn in front of PlayBtn; its children, the cover shown while stones are short (in front of it) and the price mark.
		var unlock = Start("UnlockBtn", selectMenu, 0, -1.8f, -0.5f, 0, 0.45f);
		unlock.InstObj = new[] { cmnObj };
		unlock.gameObject.SetActive(false);
		var selectLock = Start("SlctLockBtn", selectMenu, 0, -1.8f, 0.5f, 0, 0.3f);
		selectLock.InstObj = new[] { unlock.gameObject, Box(Pic("UnlockShort", unlock.gameObject, 0, -1.8f, -1, true, false), 1, 1),
			Pic("UnlockPrice", unlock.gameObject, 0, -2.4f, -0.5f, true, false) };
		startMng.SelectLock = selectLock;
		Start("BackBtn", selectMenu, -2.5f, -3.5f, 0);

		// The start screen's character and the character modal's preview
		var charaStart = Pic("CharaStart", mainMenu, -2, -1, -0.5f);

		// Modals
		startMng.Modals = new GameObject[4];
		ModalMng Modal(int no, string name)
		{
			var g = Box(Obj(name, startScene, 0, 0, -2, false), 6.4f, 11.4f);
			var m = g.AddComponent<ModalMng>();
			m.CmnObj = cmnObj;
			startMng.Modals[no] = g;
			Start("CloseBtn", g, 2.5f, -4.6f, -3);
			return m;
		}

		ModalMenu Menu(string name, GameObject parent, GameObject owner, float x, float y, float z, bool circle = false)
		{
			var g = Pic(name, parent, x, y, z, false);
			if (circle) Circle(g, 0.4f); else Box(g, 0.7f, 0.6f);
			var m = g.AddComponent<ModalMenu>();
			m.ParentObj = owner;
			m.sound = sound;
			m.InstObj = new GameObject[0];
			return m;
		}

		// 0: character
		var chara = Modal(0, "CharaModal");
		uiMng.ModalOb = chara.gameObject;
		var charaModal = Pic("CharaModalPreview", chara.gameObject, 0, 3.5f, -3);
		chara.SlctBtns = new GameObject[3];
		chara.SlctObjs = new GameObject[3];
		string[] kinds = { "Body", "Eye", "Parts" };
		int[] counts = { DataMng.BodyCnt, DataMng.EyeCnt, DataMng.PartsCnt };
		var lists = new GameObject[3][];
		for (int k = 0; k < 3; k++)
		{
			chara.SlctBtns[k] = Menu("SlctBtn" + k, chara.gameObject, chara.gameObject, -1.5f + 1.5f * k, 2.3f, -3).gameObject;
			chara.SlctObjs[k] = Obj(kinds[k] + "List", chara.gameObject, 0, 0, -3, false);
			lists[k] = new GameObject[counts[k]];
			for (int i = 0; i < counts[k]; i++)
			{
				float x = -1.8f + 0.9f * (i % 5), y = 1.4f - 0.8f * (i / 5);
				var m = Menu(kinds[k] + i, chara.SlctObjs[k], chara.gameObject, x, y, -3);
				m.GetComponent<SpriteRenderer>().enabled = true;
				var img = Pic(kinds[k] + "Image", m.gameObject, x, y, -3.1f);
				var lockMark = Pic("LockMark", m.gameObject, x, y, -3.2f, false);
				m.InstObj = k == 0 ? new[] { cmnObj, lockMark } : new[] { cmnObj, img, lockMark };
				lists[k][i] = m.gameObject;
			}
		}
		chara.Bodys = lists[0];
		chara.Eyes = lists[1];
		chara.Parts = lists[2];
		chara.Colors = new GameObject[uiMng.Colors.Length];
		for (int i = 0; i < chara.Colors.Length; i++)
		{
			var m = Menu("ColorBtn" + i, chara.gameObject, chara.gameObject, -2.5f + 0.85f * (i % 6), -2 - 0.8f * (i / 6), -3);
			m.InstObj = new[] { cmnObj };
			chara.Colors[i] = m.gameObject;
		}
		var colorUnlock = Menu("ColorUnlockBtn", chara.gameObject, chara.gameObject, -0.375f, -2.4f, -3.5f);
		colorUnlock.GetComponent<BoxCollider2D>().size = new Vector2(5.2f, 1.6f);
		colorUnlock.InstObj = new[] { Box(Pic("ColorUnlockCover", colorUnlock.gameObject, -0.375f, -2.4f, -4, true, false), 5.2f, 1.6f) };
		chara.UnlockBtn = colorUnlock.gameObject;
		chara.UnlockText = Rend(Obj("UnlockText", colorUnlock.gameObject, -0.375f, -2.4f, -3.6f));
		chara.UnlockTextSp = new[] { Sp("UnlockTextJp"), Sp("UnlockTextEn") };
		var treasureBtn = Menu("TreasureBtn", chara.gameObject, chara.gameObject, 2.4f, 3.5f, -3);
		chara.TreasureBtn = treasureBtn.gameObject;

		// The treasure modal template (TreasureMng on its root)
		var treasure = Box(Obj("TreasureModal", null, 0, 0, -5), 6.4f, 11.4f);
		var treasureMng = treasure.AddComponent<TreasureMng>();
		treasureMng.OpenBtns = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			var m = Menu("TreasureOpenBtn" + i, treasure, treasure, -1 + 2 * i, 0, -6);
			m.GetComponent<SpriteRenderer>().enabled = true;
			m.GetComponent<BoxCollider2D>().size = new Vector2(1, 0.8f);
			treasureMng.OpenBtns[i] = m.gameObject;
		}
		treasureMng.GetItems = new SpriteRenderer[DataMng.Price[1] / DataMng.Price[0]];
		for (int i = 0; i < treasureMng.GetItems.Length; i++)
			treasureMng.GetItems[i] = Pic("GetItem" + i, treasure, -2.5f + i, 2, -6, false).GetComponent<SpriteRenderer>();
		treasureMng.GetTxt = Txt("GetTxt", treasure, 0, 1, -6);
		Start("CloseBtn", treasure, 2.5f, -4.6f, -6, 0, 0, treasure);
		Engine.MarkTemplate(treasure);
		treasureBtn.InstObj = new[] { treasure, cmnObj };

		// 1: shop
		var shop = Modal(1, "ShopModal");
		string[] products = { "Stone0", "Stone1", "Stone2", "Stone3", "Stone4", "NoAds", "Comp" };
		shop.ShopBtns = new GameObject[products.Length];
		shop.ShopPriceJp = new GameObject[products.Length];
		shop.ShopPriceEn = new GameObject[products.Length];
		for (int i = 0; i < products.Length; i++)
		{
			float x = -1.8f + 1.2f * (i % 4), y = 2 - 1.5f * (i / 4);
			var m = Menu("Shop" + products[i], shop.gameObject, shop.gameObject, x, y, -3, true);
			m.GetComponent<SpriteRenderer>().enabled = true;
			m.InstObj = new[] { Pic("ShopLight", m.gameObject, x, y, -3.1f, false) };
			shop.ShopBtns[i] = m.gameObject;
			shop.ShopPriceJp[i] = Pic("PriceJp", m.gameObject, x, y - 0.5f, -3.1f);
			shop.ShopPriceEn[i] = Pic("PriceEn", m.gameObject, x, y - 0.5f, -3.1f);
		}
		shop.LoadingObj = Pic("ShopLoading", shop.gameObject, 0, -1, -4, true, false);

		// 2: help
		var help = Modal(2, "HelpModal");
		help.HelpTitle = Rend(Obj("HelpTitle", help.gameObject, 0, 4, -3));
		help.HelpTitleSp = new[] { Sp("HelpTitleJp"), Sp("HelpTitleEn") };
		help.HelpContents = new GameObject[3];
		help.HelpText = new SpriteRenderer[3];
		for (int i = 0; i < 3; i++)
		{
			help.HelpContents[i] = Pic("HelpPage" + i, help.gameObject, 0, 1, -3);
			help.HelpContents[i].GetComponent<SpriteRenderer>().material.color = new Color(1, 1, 1, i == 0 ? 1 : 0);
			help.HelpText[i] = Rend(Obj("HelpText" + i, help.HelpContents[i], 0, 0, -3.1f));
		}
		help.HelpText0Sp = new[] { Sp("HelpText0Jp"), Sp("HelpText0En") };
		help.HelpText1Sp = new[] { Sp("HelpText1Jp"), Sp("HelpText1En") };
		help.HelpText2Sp = new[] { Sp("HelpText2Jp"), Sp("HelpText2En") };
		help.HelpPageBtns = new[] { Menu("NextBtn", help.gameObject, help.gameObject, 1.5f, -3.5f, -3).gameObject,
			Menu("PrevBtn", help.gameObject, help.gameObject, -1.5f, -3.5f, -3).gameObject };

		// 3: settings
		var setting = Modal(3, "SettingModal");
		string[] settingNames = { "SettingBGM", "SettingSound", "SettingRec", "SettingFace", "SettingRestore",
			"SettingReview", "SettingLang", "SettingSupport", "Zenbetra" };
		var settingBtns = new GameObject[settingNames.Length];
		for (int i = 0; i < settingNames.Length; i++)
		{
			float x = i == 8 ? 0 : -1.2f + 2.4f * (i % 2), y = 2 - 1.2f * (i / 2);
			var m = Menu(settingNames[i], setting.gameObject, setting.gameObject, x, y, -3, true);
			m.GetComponent<SpriteRenderer>().enabled = true;
			m.InstObj = i < 4 ? new[] { Pic("SettingLight", m.gameObject, x, y, -3.1f, false), Pic("SettingOn", m.gameObject, x, y, -3.2f, false), soundObj }
				: new[] { Pic("SettingLight", m.gameObject, x, y, -3.1f, false) };
			settingBtns[i] = m.gameObject;
		}
		setting.SettingBtns = new[] { settingBtns[0], settingBtns[1], settingBtns[2], settingBtns[3], settingBtns[4] };
		cmnMng.FaceBtnCheck = settingBtns[3].GetComponent<ModalMenu>().InstObj[1].GetComponent<SpriteRenderer>();
		setting.Texts = new SpriteRenderer[settingNames.Length];
		setting.TextJp = new Sprite[settingNames.Length];
		setting.TextEn = new Sprite[settingNames.Length];
		for (int i = 0; i < settingNames.Length; i++)
		{
			setting.Texts[i] = Rend(Obj("SettingText", settingBtns[i], settingBtns[i].transform.position.x, settingBtns[i].transform.position.y - 0.5f, -3.1f));
			setting.TextJp[i] = Sp(settingNames[i] + "Jp");
			setting.TextEn[i] = Sp(settingNames[i] + "En");
		}
		setting.TopLogo = logo.GetComponent<SpriteRenderer>();
		setting.LogoSp = new[] { Sp("LogoJp"), Sp("LogoEn") };

		// ゲーム画面 -----------------------------------------------------------------------------
		var gmMng = gmScene.AddComponent<GmMng>();
		var gmStage = Obj("GmStage", null, 0, -2, 0);
		uiMng.GmStage = gmStage;
		gmMng.MusicObj = musicObj;
		gmMng.Background = background;

		// The stage template with its three paths
		var stage = Obj("Stage", null);
		Obj("Easy", stage); Obj("Normal", stage); Obj("Hard", stage);
		Engine.MarkTemplate(stage);
		gmMng.Stage = stage;

		// The step template (inactive): its collider is narrower than one column, at its top face.
		var step = Box(Obj("Step", null, active: false), 0.6f, 0.1f);
		var stepMng = step.AddComponent<GmStepMng>();
		stepMng.Childs = new[] { Rend(Obj("StepFace", step)), Rend(Obj("StepSide", step, 0, -0.3f)) };
		stepMng.Cover = Pic("StepCover", step, 0, 0, -0.01f);
		stepMng.Stone = Rend(Obj("Stone", step, 0, 0.3f, -0.02f), false);
		stepMng.Board = Pic("Board", step, 0.5f, 0.5f, -0.02f, true, false);
		stepMng.BoardText = Pic("BoardText", stepMng.Board, 0.5f, 0.5f, -0.03f);
		stepMng.BoardTextSp = new[] { Sp("BoardNormal"), Sp("BoardHard"), Sp("BoardHardEnd") };
		stepMng.CoverColor = new[] { C(255, 255, 255), C(220, 220, 220), C(200, 200, 200), C(220, 220, 220) };
		Engine.MarkTemplate(step);
		gmMng.Step = step;

		gmMng.TapObj = Pic("TapObj", null, 0, 0, -3);
		Engine.MarkTemplate(gmMng.TapObj);

		// The character stands where step 0 is, its collider at its feet.
		var charaGame = Box(Pic("Chara", gmScene, gmStage.transform.position.x, gmStage.transform.position.y, -0.5f), 0.2f, 0.1f);
		charaGame.AddComponent<CharaMng>();
		gmMng.Chara = charaGame;
		uiMng.Charas = new[] { charaStart, charaModal, charaGame };
		uiMng.CharaBody = new[] { charaStart.GetComponent<SpriteRenderer>(), charaModal.GetComponent<SpriteRenderer>(), charaGame.GetComponent<SpriteRenderer>() };
		uiMng.Internals = new GameObject[3];

		var tap = Box(Obj("TapPoint", gmScene, 0, -0.5f, -5), 6.4f, 9.5f);
		gmMng.TapPoint = tap.GetComponent<BoxCollider2D>();
		var tapMenu = tap.AddComponent<GmMenu>();
		tapMenu.ParentObj = gmScene;
		tapMenu.sound = sound;
		tapMenu.InstObj = new GameObject[0];
		gmMng.StartObj = Pic("TapToStart", gmScene, 0, 1, -1, true, false);
		gmMng.PerDigObj = Obj("PerDigObj", gmScene, 0.3f, 5, -1);
		gmMng.PerDigs = new SpriteRenderer[3];
		for (int i = 0; i < 3; i++) gmMng.PerDigs[i] = Rend(Obj("PerDig" + i, gmScene, 0.2f - 0.14f * i, 5, -1));
		gmMng.PerNums = Sps("PerNum", 10);
		gmMng.PerBar = Pic("PerBar", gmScene, -3, 0, -1);
		gmMng.CoverColors = new[] { C(90, 200, 230), C(250, 220, 80), C(240, 90, 90) };

		// Result screen
		var result = Obj("ResultScene", gmScene, 0, 0, -6, false);
		gmMng.ResultScene = result;
		gmMng.ResultBack = Rend(Obj("ResultBack", result, 0, 0, -6));
		gmMng.RelustBoard = Pic("ResultBoard", result, 0, 1, -6, true, false);
		gmMng.TitleTxt = Txt("TitleTxt", gmMng.RelustBoard, 0, 2.5f, -6.1f);
		gmMng.StateTxt = Txt("StateTxt", gmMng.RelustBoard, 0, 1.5f, -6.1f);
		gmMng.ResultBall = new GameObject[3];
		gmMng.ResultBallText = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			gmMng.ResultBall[i] = Pic("ResultBall" + i, gmMng.RelustBoard, -1 + i, 0.5f, -6.1f);
			gmMng.ResultBallText[i] = Pic("ResultBallText" + i, gmMng.ResultBall[i], -1 + i, 0.5f, -6.2f);
		}
		GmMenu Result(string name, float x, float y)
		{
			var g = Box(Pic(name, result, x, y, -7, false), 0.9f, 0.7f);
			var m = g.AddComponent<GmMenu>();
			m.ParentObj = gmScene;
			m.sound = sound;
			m.InstObj = new[] { loadObj, result };
			return m;
		}
		Result("RetryBtn", -1.5f, -3);
		Result("TopBtn", 0, -3);
		Result("ShareBtn", 1.5f, -3);
		gmMng.ResultReplayObj = Result("ReplayObj", 0, -1.5f).gameObject;
		gmMng.ResultReplayImage = Pic("ReplayImage", gmMng.ResultReplayObj, 0, -1.5f, -7.1f);
	}
}
