/*
 * Spends stones to unlock locked character items at random. OpenCtr reads the price tier from the
 * tapped button's name and opens Price[n] / Price[0] items. If Price were {100, 500}, the tiers
 * would unlock 1 and 5 items. LockList collects every locked (kind, index) pair, and each draw
 * removes its pair, so one opening never repeats an item. OpenBtnSet greys and disables the tiers
 * that can't be paid or filled. CloseCtr refreshes the character buttons, shows OriginBtn again
 * and destroys this copy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The treasure-chest modal, a copy of a template made by ModalMenu's TreasureBtn, which sets
/// modalMng, dataMng and uiMng after the copy is made; so the setup runs in Start.
/// </summary>
public class TreasureMng : MonoBehaviour {

	public static GameObject OriginBtn;		// 宝箱モーダルを開いたボタン

	public ModalMng modalMng;
	public DataMng dataMng;
	public UiMng uiMng;

	[Header("OpenBtns")]
	public GameObject[] OpenBtns;			// TreasureOpenBtn0, TreasureOpenBtn1
	[Header("GetItems")]
	public SpriteRenderer[] GetItems;		// 出てきたアイテムの表示
	[Header("GetTxt")]
	public Text GetTxt;						// 出てきたアイテム名

	/// <summary>
	/// Indexed by the kind number of a lock pair, giving names such as "Eye2" in GetTxt.
	/// </summary>
	private string[] kindName = { "Body", "Eye", "Parts" };

	void Start () {
		// 取得表示を初期化
		for (int i = 0; i < GetItems.Length; i++) {
			GetItems[i].enabled = false;
		}
		GetTxt.text = string.Empty;

		OpenBtnSet();

		if (CmnMng.SoundFlag) {
			SoundMng.modalOpen.Play();
		}
		// TreasureBtn で立てたフラグを戻す
		CmnMng.processFlag = false;
	}

	//--------- 宝箱を開ける
	public void OpenCtr (GameObject btn) {
		// The name must be "TreasureOpenBtn" followed by an integer, or int.Parse throws.
		int n = int.Parse(btn.name.Replace("TreasureOpenBtn", ""));
		int openCnt = DataMng.Price[n] / DataMng.Price[0];
		int stoneCnt = PlayerPrefs.GetInt("recStoneCnt");
		List<int[]> lockList = LockList();

		// 石か未開放アイテムが足りない
		if (stoneCnt < DataMng.Price[n] || lockList.Count < openCnt) {
			CmnMng.processFlag = false;
			return;
		}

		// 石を消費
		stoneCnt -= DataMng.Price[n];
		PlayerPrefs.SetInt("recStoneCnt", stoneCnt);
		Functions.DispNumber(PlayerPrefs.GetInt("recStoneCnt"), 5, DataMng.stoneDigs, null, UiMng.cmnNums);

		for (int i = 0; i < GetItems.Length; i++) {
			GetItems[i].enabled = false;
		}

		// 未開放の中からランダムに開放
		string getStr = string.Empty;
		for (int i = 0; i < openCnt; i++) {
			// Random.Range with ints excludes the upper bound, so r is always a valid index.
			int r = Random.Range(0, lockList.Count);
			int kind = lockList[r][0];
			int no = lockList[r][1];
			lockList.RemoveAt(r);

			// Every unlock is made in memory first, and one DataSave call after the loop stores
			// them all.
			DataMng.charaOpenList[kind][no] = true;
			ItemDisp(i, kind, no);

			// Names are separated by spaces, for example "Body3 Parts7".
			if (i > 0) {
				getStr += " ";
			}
			getStr += kindName[kind] + no;
		}
		GetTxt.text = getStr;
		dataMng.DataSave();

		if (CmnMng.SoundFlag) {
			SoundMng.treasureGet.Play();
		}

		OpenBtnSet();
		CmnMng.processFlag = false;
	}

	//--------- 出てきたアイテムを表示
	void ItemDisp (int slot, int kind, int no) {
		// Draws past the last GetItems slot are still unlocked and named but not pictured.
		if (slot >= GetItems.Length) {
			return;
		}

		if (kind == 0) {
			GetItems[slot].sprite = uiMng.CharaBodySp[no];
		} else if (kind == 1) {
			GetItems[slot].sprite = uiMng.CharaEyeSp[no];
		} else {
			// Part images are taken from the CharaParts0 set.
			GetItems[slot].sprite = uiMng.CharaParts0[no].GetComponent<SpriteRenderer>().sprite;
		}
		GetItems[slot].enabled = true;
	}

	//--------- 未開放アイテムの一覧 {種類(0:体 1:目 2:付属), 番号}
	List<int[]> LockList () {
		List<int[]> lockList = new List<int[]>();
		for (int k = 0; k < DataMng.charaOpenList.Count; k++) {
			for (int j = 0; j < DataMng.charaOpenList[k].Length; j++) {
				if (!DataMng.charaOpenList[k][j]) {
					lockList.Add(new int[] { k, j });
				}
			}
		}
		return lockList;
	}

	//--------- 開けるボタンの有効／無効
	void OpenBtnSet () {
		int lockCnt = LockList().Count;
		int stoneCnt = PlayerPrefs.GetInt("recStoneCnt");

		for (int i = 0; i < OpenBtns.Length; i++) {
			int n = int.Parse(OpenBtns[i].name.Replace("TreasureOpenBtn", ""));
			// Uses the same test as OpenCtr's refusal, so an enabled button always passes it.
			bool canOpen = stoneCnt >= DataMng.Price[n] && lockCnt >= DataMng.Price[n] / DataMng.Price[0];

			OpenBtns[i].GetComponent<BoxCollider2D>().enabled = canOpen;
			if (canOpen) {
				// A time of 0 applies the colour at once: white when the tier can be opened, 40%
				// grey when it can't.
				iTween.ColorTo(OpenBtns[i], iTween.Hash("r", 1, "g", 1, "b", 1, "time", 0));
			} else {
				iTween.ColorTo(OpenBtns[i], iTween.Hash("r", 0.4f, "g", 0.4f, "b", 0.4f, "time", 0));
			}
		}
	}

	//--------- 閉じる
	public void CloseCtr () {
		// キャラ選択ボタンを再設定
		for (int i = 0; i < modalMng.CharaBtns.Count; i++) {
			for (int j = 0; j < modalMng.CharaBtns[i].Length; j++) {
				modalMng.CharaBtns[i][j].GetComponent<ModalMenu>().CharaBtnSet();
			}
		}

		// OriginBtn is static and must be set before CloseCtr, or this line throws.
		OriginBtn.SetActive(true);
		Destroy(gameObject);
		CmnMng.processFlag = false;
	}
}
