/*
 * Drives one menu button whose behaviour is picked from its GameObject name, by substring or exact
 * match, so one script serves part pickers, color buttons, shop, settings, treasure and help-page
 * buttons. OnEnable sets the starting look from PlayerPrefs and the shared CmnMng flags.
 * OnMouseDown, OnMouseEnter and OnMouseExit give press feedback while clickFlag is set. OnMouseUp
 * acts only if the collider found at the release point has this object's name. The shared
 * CmnMng.processFlag blocks input while another operation runs, and several actions raise it
 * themselves; the chosen part buttons are tracked in ModalMng's static fields.
 */
using UnityEngine;

public class ModalMenu : MonoBehaviour {

	//変数
	public int				no;
	public GameObject		ParentObj;
	/// <summary>
	/// Helper objects whose role depends on the button kind: for shop and setting buttons index 0
	/// is the press highlight, for toggle settings index 1 is the on-mark, and for the treasure
	/// button index 0 is the prefab cloned and index 1 holds DataMng and UiMng.
	/// </summary>
	public GameObject[]		InstObj;
	/// <summary>
	/// Index 0 plays on press and index 1 on a confirmed release; index 1 is tested through Unity's
	/// object-to-bool check before playing.
	/// </summary>
	public AudioSource[]	sound;
	/// <summary>
	/// Slot number parsed from the name by CharaBtnSet, e.g. "Body3" gives 3; OnMouseUp saves it as
	/// the chosen part, so CharaBtnSet must have run through OnEnable first.
	/// </summary>
	private int				No;
	/// <summary>
	/// True from a press on this button until the next release, so Enter and Exit can redo or undo
	/// the highlight while the pointer is dragged on and off.
	/// </summary>
	private bool			clickFlag;
	
	/// <summary>
	/// Runs each time the button is shown, so its look follows the saved state rather than what it
	/// showed before it was hidden.
	/// </summary>
	void OnEnable () {
		//--------- チャー選択ボタン
		if (name.IndexOf ("Body") != -1 || name.IndexOf ("Eye") != -1 || name.IndexOf ("Parts") != -1) {
			CharaBtnSet ();
		}
		//--------- カラーランプ解禁ボタン
		if (name == "ColorUnlockBtn") {
			ColorBtnSet ();
		}
		// 設定ON　BGM
		if (name == "SettingBGM" && CmnMng.MusicFlag == true) {
			// OnEnable only ever turns an on-mark on when the saved flag is true; it never hides
			// one.
			InstObj[1].GetComponent <SpriteRenderer> ().enabled = true;
		}
		// 設定ON　効果音
		if (name == "SettingSound" && CmnMng.SoundFlag == true) {
			InstObj[1].GetComponent <SpriteRenderer> ().enabled = true;
		}
		// 設定ON　録画
		if (name == "SettingRec" && CmnMng.RecFlag == true) {
			InstObj[1].GetComponent <SpriteRenderer> ().enabled = true;
		}
		// 設定ON　フェイスカム
		if (name == "SettingFace" && CmnMng.FaceFlag == true) {
			InstObj[1].GetComponent <SpriteRenderer> ().enabled = true;
		}
	}
	
	//OnMouseDown
	void OnMouseDown () {
		// A press counts only when no other operation holds CmnMng.processFlag and this button is
		// not already pressed.
		if (clickFlag == false && CmnMng.processFlag == false) {
			clickFlag = true;
			//--------- チャー選択ボタン
			if (name.IndexOf ("Body") != -1 || name.IndexOf ("Eye") != -1 || name.IndexOf ("Parts") != -1) {
				// Unselected part buttons rest at 0.6 grey, so tinting to full white with zero
				// duration shows the press at once.
				iTween.ColorTo (gameObject, iTween.Hash ("r", 1.0, "g", 1.0, "b", 1.0, "time", 0));
				
			//--------- チャー選択各モーダルを開くボタン
			} else if (name.IndexOf ("SlctBtn") != -1 || name.IndexOf ("Color") != -1) {
				// These are else-if branches, so a Body, Eye or Parts name never reaches them;
				// names holding Color, such as ColorUnlockBtn and the ColorBtn buttons, light
				// their own sprite.
				gameObject.GetComponent <SpriteRenderer>().enabled = true;
				
			//--------- ショップ＆設定ボタン
			} else if (name.IndexOf ("Shop") != -1 || name.IndexOf ("Setting") != -1) {
				InstObj[0].GetComponent <SpriteRenderer>().enabled = true;
			}
			// 効果音再生
			if (CmnMng.SoundFlag == true) {
				sound[0].Play();
			}
		}
	}
	
	//OnMouseExit
	void OnMouseExit () {
		// Dragging off a pressed button undoes its highlight, so the press looks cancelled if it
		// is released elsewhere.
		if (clickFlag == true && CmnMng.processFlag == false) {
			//--------- チャー選択ボタン
			if (name.IndexOf ("Body") != -1 || name.IndexOf ("Eye") != -1 || name.IndexOf ("Parts") != -1) {
				iTween.ColorTo (gameObject, iTween.Hash ("r", 0.6, "g", 0.6, "b", 0.6, "time", 0));
				
			//--------- チャー選択各モーダルを開くボタン
			} else if (name.IndexOf ("SlctBtn") != -1 || name.IndexOf ("Color") != -1) {
				gameObject.GetComponent <SpriteRenderer>().enabled = false;
				
			//--------- ショップ＆設定ボタン
			} else if (name.IndexOf ("Shop") != -1 || name.IndexOf ("Setting") != -1) {
				InstObj[0].GetComponent <SpriteRenderer>().enabled = false;
			}
		}
	}
	
	//OnMouseEnter
	void OnMouseEnter () {
		// Mirrors OnMouseDown when the pointer comes back while still pressed, without the sound.
		if (clickFlag == true && CmnMng.processFlag == false) {
			//--------- チャー選択ボタン
			if (name.IndexOf ("Body") != -1 || name.IndexOf ("Eye") != -1 || name.IndexOf ("Parts") != -1) {
				iTween.ColorTo (gameObject, iTween.Hash ("r", 1.0, "g", 1.0, "b", 1.0, "time", 0));
				
			//--------- チャー選択各モーダルを開くボタン
			} else if (name.IndexOf ("SlctBtn") != -1 || name.IndexOf ("Color") != -1) {
				gameObject.GetComponent <SpriteRenderer>().enabled = true;
				
			//--------- ショップ＆設定ボタン
			} else if (name.IndexOf ("Shop") != -1 || name.IndexOf ("Setting") != -1) {
				InstObj[0].GetComponent <SpriteRenderer>().enabled = true;
			}
		}
	}
	
	
    //OnMouseUp
    void OnMouseUp() {
		// The release point is checked again and stored in CmnMng, because the action should fire
		// only when the collider found under the pointer carries this object's name.
		CmnMng.tapPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
        CmnMng.collider2d = Physics2D.OverlapPoint (CmnMng.tapPoint);
		
		// Cleared on every release, even when no action follows, so the next press is accepted.
		clickFlag = false;
        if (CmnMng.processFlag == false && CmnMng.collider2d != null && CmnMng.collider2d.name == name) {
			// 効果音再生
			if (sound[1] && CmnMng.SoundFlag == true) {
				sound[1].Play();
			}
			//--------- チャー選択ボタン
			if (name.IndexOf ("SlctBtn") != -1) {
				// The number after SlctBtn is the slot handed to the modal, e.g. SlctBtn2 passes
				// 2.
				ParentObj.GetComponent <ModalMng>().CharaModalSet (int.Parse(name.Replace ("SlctBtn", "")));
			}
			//--------- かーらダ_体
			if (name.IndexOf ("Body") != -1) {
				// The old selection in ModalMng.bodyBtn is dimmed and made clickable again, while
				// this button keeps the white tint from the press, loses its collider so it can't
				// be picked twice, and becomes the stored selection.
				PlayerPrefs.SetInt("setCharaBody", No);
				iTween.ColorTo (ModalMng.bodyBtn, iTween.Hash ("r", 0.6, "g", 0.6, "b", 0.6, "time", 0));
				gameObject.GetComponent <BoxCollider2D>().enabled = false;
				ModalMng.bodyBtn.GetComponent <BoxCollider2D>().enabled = true;
				ModalMng.bodyBtn = gameObject;
			}
			//--------- かーらダ_目
			if (name.IndexOf ("Eye") != -1) {
				// Same swap as for Body, using the eye key and ModalMng.eyeBtn.
				PlayerPrefs.SetInt("setCharaEye", No);
				iTween.ColorTo (ModalMng.eyeBtn, iTween.Hash ("r", 0.6, "g", 0.6, "b", 0.6, "time", 0));
				gameObject.GetComponent <BoxCollider2D>().enabled = false;
				ModalMng.eyeBtn.GetComponent <BoxCollider2D>().enabled = true;
				ModalMng.eyeBtn = gameObject;
			}
			//--------- かーらダ_体_パーツ
			if (name.IndexOf ("Parts") != -1) {
				// Same swap again for the parts key and ModalMng.partsBtn.
				PlayerPrefs.SetInt("setCharaParts", No);
				iTween.ColorTo (ModalMng.partsBtn, iTween.Hash ("r", 0.6, "g", 0.6, "b", 0.6, "time", 0));
				gameObject.GetComponent <BoxCollider2D>().enabled = false;
				ModalMng.partsBtn.GetComponent <BoxCollider2D>().enabled = true;
				ModalMng.partsBtn = gameObject;
			}
			//--------- カラーパレッット選択ボタン
			if (name.IndexOf ("ColorBtn") != -1) {
				// ModalMng.slctNo chooses the slot the color goes to: 0 body, 1 eye, 2 parts; e.g.
				// ColorBtn4 with slctNo 1 saves 4 as the eye color. Any other value saves nothing
				// but still redraws.
				if (ModalMng.slctNo == 0) {
					PlayerPrefs.SetInt("setColorBody", int.Parse(name.Replace ("ColorBtn", "")));
				} else if (ModalMng.slctNo == 1) {
					PlayerPrefs.SetInt("setColorEye", int.Parse(name.Replace ("ColorBtn", "")));
				} else if (ModalMng.slctNo == 2) {
					PlayerPrefs.SetInt("setColorParts", int.Parse(name.Replace ("ColorBtn", "")));
				}
				// The picker modal is set up again for the same slot after the save.
				ParentObj.GetComponent <ModalMng>().CharaModalSet (ModalMng.slctNo);
			}
			//--------- 再描画
			if (name.IndexOf ("Body") != -1 || name.IndexOf ("Eye") != -1 || name.IndexOf ("Parts") != -1 || name.IndexOf ("ColorBtn") != -1) {
				// Every part or color change asks the UiMng on InstObj[0] to redraw the character,
				// after the PlayerPrefs writes above.
				InstObj[0].GetComponent <UiMng>().CharaEdit ();
			}
			//--------- カラーパレット開放ボタン
			if (name == "ColorUnlockBtn") {
				// The saved stone count drops by DataMng.Price[3], the five-digit display is
				// refreshed from the newly saved count, the unlock is saved as a bool string, and
				// the button hides itself.
				int	stoneCnt = PlayerPrefs.GetInt("recStoneCnt");
				stoneCnt -= DataMng.Price [3];
				PlayerPrefs.SetInt("recStoneCnt", stoneCnt);
				Functions.DispNumber (PlayerPrefs.GetInt("recStoneCnt"), 5, DataMng.stoneDigs, null, UiMng.cmnNums);
				DataMng.palleteOpen = true;
				PlayerPrefs.SetString("setColorPalleteOpen", DataMng.palleteOpen.ToString ());
				gameObject.SetActive (false);
			}
			
			//--------- 宝箱ボタン
			if (name == "TreasureBtn") {
				// The lock is raised before the treasure prefab is cloned, so other buttons ignore
				// input meanwhile; the clone is parented under ParentObj and given its managers,
				// and TreasureMng.OriginBtn keeps this button, which then hides itself.
				CmnMng.processFlag = true;
				GameObject treasureObj = Instantiate (InstObj[0]);
				treasureObj.transform.parent = ParentObj.transform;
				TreasureMng.OriginBtn = gameObject;
				treasureObj.GetComponent <TreasureMng>().modalMng = ParentObj.GetComponent <ModalMng>();
				treasureObj.GetComponent <TreasureMng>().dataMng = InstObj[1].GetComponent <DataMng>();
				treasureObj.GetComponent <TreasureMng>().uiMng = InstObj[1].GetComponent <UiMng>();
				gameObject.SetActive (false);
			}
			//--------- 課金ショップボタン
			if (name.IndexOf ("Shop") != -1) {
				InstObj[0].GetComponent <SpriteRenderer>().enabled = false;
				// The button's own name is passed to IapCtr to pick the purchase.
				ParentObj.GetComponent <ModalMng>().IapCtr (name);
			}
			//--------- 宝箱開錠数ボタン
			if (name.IndexOf ("TreasureOpenBtn") != -1) {
				CmnMng.processFlag = true;
				// The lock is raised before OpenCtr receives this button.
				ParentObj.GetComponent <TreasureMng>().OpenCtr (gameObject);
			}
			//--------- 遊び方次へボタン
			if (name == "NextBtn") {
				CmnMng.processFlag = true;
				// The lock is raised and the page number changed before HelpModalSet draws the
				// page.
				ParentObj.GetComponent <ModalMng>().HelpPageNo ++;
				ParentObj.GetComponent <ModalMng>().HelpModalSet (false);
			}
			//--------- 遊び方戻りボタン
			if (name == "PrevBtn") {
				CmnMng.processFlag = true;
				ParentObj.GetComponent <ModalMng>().HelpPageNo --;
				ParentObj.GetComponent <ModalMng>().HelpModalSet (false);
			}
			//--------- 設定ボタン
			if (name.IndexOf ("Setting") != -1) {
				// Matches every Setting name, so all settings buttons drop their press highlight
				// before their own case below.
				InstObj[0].GetComponent <SpriteRenderer>().enabled = false;
			}
			//--------- 設定BGMボタン
			if (name == "SettingBGM") {
				// The inverted flag is saved as "True" or "False" and parsed back, so
				// CmnMng.MusicFlag matches the stored value; e.g. true saves "False", hides the
				// mark and stops the main music.
				PlayerPrefs.SetString("setMusicFlag", (CmnMng.MusicFlag == false).ToString ());
				CmnMng.MusicFlag = bool.Parse(PlayerPrefs.GetString("setMusicFlag"));
				if (CmnMng.MusicFlag == true) {
					InstObj[1].GetComponent <SpriteRenderer> ().enabled = true;
					InstObj[2].GetComponent <SoundMng>().MainBgmPlay ();
				} else {
					InstObj[1].GetComponent <SpriteRenderer> ().enabled = false;
					InstObj[2].GetComponent <SoundMng>().MainBgmStop ();
				}
			}
			//--------- 設定Soundボタン
			if (name == "SettingSound") {
				PlayerPrefs.SetString("setSoundFlag", (CmnMng.SoundFlag == false).ToString ());
				CmnMng.SoundFlag = bool.Parse(PlayerPrefs.GetString("setSoundFlag"));
				if (CmnMng.SoundFlag == true) {
					InstObj[1].GetComponent <SpriteRenderer> ().enabled = true;
				} else {
					InstObj[1].GetComponent <SpriteRenderer> ().enabled = false;
				}
			}
			//--------- 設定録画ボタン
			if (name == "SettingRec") {
				PlayerPrefs.SetString("setRecFlag", (CmnMng.RecFlag == false).ToString ());
				CmnMng.RecFlag = bool.Parse(PlayerPrefs.GetString("setRecFlag"));
				if (CmnMng.RecFlag == true) {
					InstObj[1].GetComponent <SpriteRenderer> ().enabled = true;
				} else {
					InstObj[1].GetComponent <SpriteRenderer> ().enabled = false;
				}
			}
			//--------- 設定フェイスカムボタン
			if (name == "SettingFace") {
				// Without face-camera permission the tap only requests it; the flag toggles on a
				// later tap once permission is granted.
				if (!Everyplay.FaceCamIsRecordingPermissionGranted()) {
					Everyplay.FaceCamRequestRecordingPermission ();
				} else {
					PlayerPrefs.SetString("setFaceFlag", (CmnMng.FaceFlag == false).ToString ());
					CmnMng.FaceFlag = bool.Parse(PlayerPrefs.GetString("setFaceFlag"));
					if (CmnMng.FaceFlag == true) {
						InstObj[1].GetComponent <SpriteRenderer> ().enabled = true;
					} else {
						InstObj[1].GetComponent <SpriteRenderer> ().enabled = false;
					}
				}
			}
			//--------- 設定リストアボタン
			if (name == "SettingRestore") {
				InstObj[0].GetComponent <SpriteRenderer>().enabled = false;
				// Restore uses the same IapCtr path as the shop buttons, keyed by its name.
				ParentObj.GetComponent <ModalMng>().IapCtr (name);
			}
			//--------- 設定応援ボタン
			if (name == "SettingReview") {
				// iPhone builds open the store sheet for the product; every other platform opens a
				// store page in the browser.
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					storeManager.showStoreWithProduct ("APP_STORE_ID");
				} else if (Application.platform == RuntimePlatform.Android) {
					Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.game");
				} else {
					Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.game");
				}
			}
			//--------- 設定言語ボタン
			if (name == "SettingLang") {
				// Any value other than Japanese switches to Japanese; the choice is saved and the
				// settings modal is set up again.
				if (CmnMng.Lang == "Japanese") {
					CmnMng.Lang = "English";
				} else {
					CmnMng.Lang = "Japanese";
				}
				PlayerPrefs.SetString("setLanguage", CmnMng.Lang);
				ParentObj.GetComponent <ModalMng>().SettingModalSet (false);
			}
			//--------- 設定ユーザサポートボタン
			if (name == "SettingSupport") {
				string	str = string.Empty;
				// The platform label is fixed whatever platform runs, and the subject joins title,
				// label and app version.
				string	platformStr = "Android";
				if (CmnMng.Lang == "Japanese") {
					// The Japanese subject is URL-escaped, because it contains non-ASCII text; the
					// English one has its spaces escaped.
					str = WWW.EscapeURL("天国への階段_" + platformStr + "_" + DataMng.AppVer);
				} else {
					str = ("Stairway to Heaven_" + platformStr + "_" + DataMng.AppVer).Replace(" ", "%20");
				}
				Application.OpenURL("mailto:support@studio.example?subject="+ str);
			}
			//--------- 外部リンクボタン
			if (name == "Zenbetra") {
				// Opens an external page in the browser.
				Application.OpenURL("http://www.music-publisher.example/jigoku/");
			}
		}
    }
	
	//--------- チャー選択ボタン
	public void CharaBtnSet () {
		//--------- かーらダ_体 ---------//
		if (name.IndexOf ("Body") != -1) {
			// The slot number comes from the name, e.g. Body2 gives 2, and indexes
			// DataMng.bodyOpen, so it must lie inside that array. A slot is available when
			// unlocked or when DataMng.CompFlag is set.
			No = int.Parse(name.Replace ("Body", ""));
			//--------- 開放中か完了後
			if (DataMng.bodyOpen [No] || DataMng.CompFlag == true) {
				//--------- 現在選択しているチャー
				if (PlayerPrefs.GetInt("setCharaBody") == No) {
					// The saved choice is bright, has no collider and becomes ModalMng.bodyBtn, so
					// OnMouseUp can dim it later; other available slots stay grey and clickable.
					iTween.ColorTo (gameObject, iTween.Hash ("r", 1.0, "g", 1.0, "b", 1.0, "time", 0));
					gameObject.GetComponent <BoxCollider2D>().enabled = false;
					ModalMng.bodyBtn = gameObject;
				//--------- 現在選択していないチャー
				} else {
					iTween.ColorTo (gameObject, iTween.Hash ("r", 0.6, "g", 0.6, "b", 0.6, "time", 0));
					gameObject.GetComponent <BoxCollider2D>().enabled = true;
				}
				gameObject.GetComponent <SpriteRenderer> ().enabled = true;
				InstObj [1].GetComponent <SpriteRenderer> ().enabled = false;
			} else {
				// A locked slot is grey, unclickable and hidden, and InstObj[1] is shown instead.
				iTween.ColorTo (gameObject, iTween.Hash ("r", 0.6, "g", 0.6, "b", 0.6, "time", 0));
				gameObject.GetComponent <BoxCollider2D>().enabled = false;
				gameObject.GetComponent <SpriteRenderer> ().enabled = false;
				InstObj [1].GetComponent <SpriteRenderer> ().enabled = true;
			}
		}
		//--------- かーらダ_目 ---------//
		if (name.IndexOf ("Eye") != -1) {
			// Same rules as Body, but availability switches the sprites of InstObj[1] and
			// InstObj[2] instead of this button's own.
			No = int.Parse(name.Replace ("Eye", ""));
			//--------- 開放中か完了後
			if (DataMng.eyeOpen [No] || DataMng.CompFlag == true) {
				//--------- 現在選択しているチャー
				if (PlayerPrefs.GetInt("setCharaEye") == No) {
					iTween.ColorTo (gameObject, iTween.Hash ("r", 1.0, "g", 1.0, "b", 1.0, "time", 0));
					ModalMng.eyeBtn = gameObject;
					gameObject.GetComponent <BoxCollider2D>().enabled = false;
				//--------- 現在選択していないチャー
				} else {
					iTween.ColorTo (gameObject, iTween.Hash ("r", 0.6, "g", 0.6, "b", 0.6, "time", 0));
					gameObject.GetComponent <BoxCollider2D>().enabled = true;
				}
				InstObj [1].GetComponent <SpriteRenderer> ().enabled = true;
				InstObj [2].GetComponent <SpriteRenderer> ().enabled = false;
			} else {
				iTween.ColorTo (gameObject, iTween.Hash ("r", 0.6, "g", 0.6, "b", 0.6, "time", 0));
				gameObject.GetComponent <BoxCollider2D>().enabled = false;
				InstObj [1].GetComponent <SpriteRenderer> ().enabled = false;
				InstObj [2].GetComponent <SpriteRenderer> ().enabled = true;
			}
		}
		//--------- かーらダ_体_パーツ ---------//
		if (name.IndexOf ("Parts") != -1) {
			// Same rules again, but InstObj[1] is activated or deactivated as a whole object.
			No = int.Parse(name.Replace ("Parts", ""));
			//--------- 開放中か完了後
			if (DataMng.partsOpen [No] || DataMng.CompFlag == true) {
				//--------- 現在選択しているチャー
				if (PlayerPrefs.GetInt("setCharaParts") == No) {
					iTween.ColorTo (gameObject, iTween.Hash ("r", 1.0, "g", 1.0, "b", 1.0, "time", 0));
					ModalMng.partsBtn = gameObject;
					gameObject.GetComponent <BoxCollider2D>().enabled = false;
				//--------- 現在選択していないチャー
				} else {
					iTween.ColorTo (gameObject, iTween.Hash ("r", 0.6, "g", 0.6, "b", 0.6, "time", 0));
					gameObject.GetComponent <BoxCollider2D>().enabled = true;
				}
				InstObj [1].SetActive (true);
				InstObj [2].GetComponent <SpriteRenderer> ().enabled = false;
			} else {
				iTween.ColorTo (gameObject, iTween.Hash ("r", 0.6, "g", 0.6, "b", 0.6, "time", 0));
				gameObject.GetComponent <BoxCollider2D>().enabled = false;
				InstObj [1].SetActive (false);
				InstObj [2].GetComponent <SpriteRenderer> ().enabled = true;
			}
		}
	}
	
	//--------- カラーパレット開放ボタン
	public void ColorBtnSet () {
		// InstObj[0] is active only while the saved stone count is below the price, e.g. 30 stones
		// against a price of 50 shows it.
		if (PlayerPrefs.GetInt("recStoneCnt") < DataMng.Price [3]) {
			InstObj[0].SetActive (true);
		} else {
			InstObj[0].SetActive (false);
		}
	}
}
