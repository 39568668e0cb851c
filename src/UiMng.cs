/*
 * Lays out the UI for the device screen and builds the player's character previews. Init derives
 * the visible extents from the screen size. UiCtr then pins the top and bottom UI to those edges
 * and records the positions of the character button, background and stage. CharaEdit rebuilds
 * every preview from the saved body, eye, part and colour indices, then scales and places the
 * first preview relative to the character button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiMng : MonoBehaviour {
	public static float scrnWidth;
	public static float scrnHeight;
	public Canvas[] cnvs;
	public Sprite[] CmnNums;
	public static Sprite[] cmnNums;

	public GameObject[] TopObj;
	public GameObject[] BotObj;

	public GameObject Background;
	public static Vector3 BackgroundPosi;
	public GameObject GmStage;
	public static Vector3 GmStagePosi;

	public GameObject[] TopInnerObj;
	public GameObject ModalOb;
	public GameObject CharaInternal;
	public GameObject[] Charas;
	public SpriteRenderer[] CharaBody;
	public Sprite[] CharaBodySp;
	public GameObject[] CharaEye;
	public Sprite[] CharaEyeSp;
	public GameObject[] CharaParts0;
	public GameObject[] CharaParts1;
	public GameObject[] CharaParts2;
	public GameObject[] CharaParts3;
	public GameObject[] CharaParts4;
	public GameObject[] CharaParts5;
	public GameObject[] CharaPartsX;
	List<GameObject[]> CharaParts;
	List<GameObject[]> CharaPartsSub;

	public GameObject BtnCharaDef;
	Vector3 BtnCharaPosi;
	public GameObject[] Internals;

	public Color32[] Colors;
	public static Color32[] colors;
	public Color32[] BallColors;
	public static Color32[] ballColors;

	void Awake() {
		cmnNums = CmnNums;
		// The index in this list is the body number, so CharaEdit takes a part prefab with
		// CharaParts[body][parts] and body must be 0 to 5.
		CharaParts = new List<GameObject[]> { CharaParts0, CharaParts1, CharaParts2, CharaParts3, CharaParts4, CharaParts5 };
		colors = Colors;
		ballColors = BallColors;
	}

	public void Init() {
		// Scales by the shorter screen side; dividing by pixelsToUnits turns pixels into world
		// units, so the results are half-extents in world units.
		float fixedScale = Mathf.Min(Screen.width, Screen.height) / (CameraSetting.targetWidth / 2.0f);
		// Whichever screen side is shorter comes out as exactly targetWidth / 2 / pixelsToUnits.
		// On a portrait screen that is scrnWidth, and scrnHeight grows with the aspect ratio.
		scrnWidth = Screen.width / fixedScale / CameraSetting.pixelsToUnits;
		scrnHeight = Screen.height / fixedScale / CameraSetting.pixelsToUnits;
		UiCtr();
	}

	void UiCtr() {
		for (int i = 0; i < cnvs.Length; i++) {
			cnvs[i].GetComponent<CanvasScaler>().referenceResolution = new Vector2(CameraSetting.targetWidth, 960f);
		}
		// 上部UI
		float plus = 1.1f;
		if (PlayerPrefs.GetInt("setNoAdsFlag") == 1) {
			plus = 0.1f;
		}
		for (int i = 0; i < TopObj.Length; i++) {
			Vector3 UiPos = TopObj[i].transform.position;
			TopObj[i].transform.position = new Vector3(UiPos.x, scrnHeight, UiPos.z);
		}
		// レベルタグ調整
		if (SystemInfo.deviceModel.Contains("iPad")) {
			Vector3 temp = TopInnerObj[0].transform.position;
			temp.x -= 0.64f;
			TopInnerObj[0].transform.position = temp;
			temp = TopInnerObj[1].transform.position;
			temp.x += 0.64f;
			TopInnerObj[1].transform.position = temp;
			temp = TopInnerObj[2].transform.position;
			temp.x += 0.64f;
			TopInnerObj[2].transform.position = temp;
		}
		// 下部UI
		for (int i = 0; i < BotObj.Length; i++) {
			Vector3 UiPos = BotObj[i].transform.position;
			BotObj[i].transform.position = new Vector3(UiPos.x, -scrnHeight + plus, UiPos.z);
		}
		// CharaEdit places the first preview relative to BtnCharaPosi, which is zero until this
		// runs. LoadMng.setStartScene restores the background to BackgroundPosi.
		BtnCharaPosi = BtnCharaDef.transform.position;
		BackgroundPosi = Background.transform.position;
		GmStagePosi = GmStage.transform.position;
	}

	// キャラ作成
	public void CharaEdit() {
		int body = PlayerPrefs.GetInt("setCharaBody");
		int eye = PlayerPrefs.GetInt("setCharaEye");
		int parts = PlayerPrefs.GetInt("setCharaParts");
		// Each slot gets a new internal object: the previous one is destroyed and a new one is
		// made from CharaInternal, so repeated calls do not stack copies.
		for (int i = 0; i < Charas.Length; i++) {
			// 体変更
			CharaBody[i].sprite = CharaBodySp[body];
			CharaBody[i].color = Colors[PlayerPrefs.GetInt("setColorBody")];
			// 内側を削除して作成
			Destroy(Internals[i]);
			GameObject CharaInt = Instantiate(CharaInternal);
			Internals[i] = CharaInt;
			// 目を表示
			GameObject Eyes = Instantiate(CharaEye[body]);
			Eyes.transform.parent = CharaInt.transform;
			Eyes.GetComponent<SpriteRenderer>().sprite = CharaEyeSp[eye];
			Eyes.GetComponent<SpriteRenderer>().color = Colors[PlayerPrefs.GetInt("setColorEye")];
			// パーツを表示
			GameObject Parts = Instantiate(CharaParts[body][parts]);
			Parts.transform.parent = CharaInt.transform;
			Parts.GetComponent<SpriteRenderer>().color = Colors[PlayerPrefs.GetInt("setColorParts")];
			// 子要素があれば子の色も変えておく
			if (Parts.transform.childCount > 0) {
				Parts.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = Colors[PlayerPrefs.GetInt("setColorParts")];
			}
			
			CharaInt.transform.position = Charas[i].transform.position;
			// Slot 1 takes ModalOb's scale instead of its own.
			if (i == 1) {
				CharaInt.transform.localScale = ModalOb.transform.localScale;
			} else {
				CharaInt.transform.localScale = Charas[i].transform.localScale;
			}
			CharaInt.transform.parent = Charas[i].transform;
		}
		Charas[0].transform.localScale = new Vector3(0.75f, 0.75f, 1);
		Vector3 CharaPosi = Charas[0].transform.position;

		// The first matching test sets the scale. For example, body 5 with parts 5 gives 0.6, body
		// 0 with parts 7 gives 0.65, and body 0 with parts 1 gives 0.75.
		if (body == 5) {
			if (parts == 2 || parts == 5 || parts == 8 || parts == 13 || parts == 15) {
				Charas[0].transform.localScale = new Vector3(0.6f, 0.6f, 1);
			} else if (parts == 2 || parts == 5 || parts == 6 || parts == 7 || parts == 9 || parts == 10 || parts == 11 || parts == 12) {
				Charas[0].transform.localScale = new Vector3(0.65f, 0.65f, 1);
			} else {
				Charas[0].transform.localScale = new Vector3(0.7f, 0.7f, 1);
			}
		} else {
			if (parts == 5 || parts == 7 || parts == 8 || parts == 13 || parts == 15) {
				Charas[0].transform.localScale = new Vector3(0.65f, 0.65f, 1);
			} else if (parts == 2 || parts == 3 || parts == 4 || parts == 6 || parts == 10 || parts == 11 || parts == 12 || parts == 14) {
				Charas[0].transform.localScale = new Vector3(0.7f, 0.7f, 1);
			} else {
				Charas[0].transform.localScale = new Vector3(0.75f, 0.75f, 1);
			}
			// Bodies 1 to 3 move the preview up from the button, and body 1 also moves it 0.02
			// right. Bodies 0 and 4 sit at the button position. Body 5 keeps the slot's current
			// position.
			if (body == 1) {
				CharaPosi.x = BtnCharaPosi.x + 0.02f;
				CharaPosi.y = BtnCharaPosi.y + 0.02f;
			} else if (body == 2) {
				CharaPosi.x = BtnCharaPosi.x;
				CharaPosi.y = BtnCharaPosi.y + 0.02f;
			} else if (body == 3) {
				CharaPosi.x = BtnCharaPosi.x;
				CharaPosi.y = BtnCharaPosi.y + 0.04f;
			} else {
				CharaPosi = BtnCharaPosi;
			}
		}
		Charas[0].transform.position = CharaPosi;
	}
}
