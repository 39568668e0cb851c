/*
 * Holds the game's audio sources. Awake copies each inspector field into a static of the same name
 * in lower camel case, so other code can play effects without a SoundMng reference. The main BGM
 * is faded in and out with iTween.
 */
using UnityEngine;

public class SoundMng : MonoBehaviour {
	public GameObject MainBgm;
	public AudioSource GameClear;
	public AudioSource GameOver;
	public AudioSource GameStone;
	public AudioSource GameTap;
	public AudioSource ModalClose;
	public AudioSource ModalLock;
	public AudioSource ModalOpen;
	public AudioSource MouseDown;
	public AudioSource MouseUp;
	public AudioSource SelectOpen;
	public AudioSource SubMenu;
	public AudioSource TreasureGet;

	public static AudioSource gameClear;
	public static AudioSource gameOver;
	public static AudioSource gameStone;
	public static AudioSource gameTap;
	public static AudioSource modalClose;
	public static AudioSource modalLock;
	public static AudioSource modalOpen;
	public static AudioSource mouseDown;
	public static AudioSource mouseUp;
	public static AudioSource selectOpen;
	public static AudioSource subMenu;
	public static AudioSource treasureGet;

	void Awake () {
		gameClear = GameClear;
		gameOver = GameOver;
		gameStone = GameStone;
		gameTap = GameTap;
		modalClose = ModalClose;
		modalLock = ModalLock;
		modalOpen = ModalOpen;
		mouseDown = MouseDown;
		mouseUp = MouseUp;
		selectOpen = SelectOpen;
		subMenu = SubMenu;
		treasureGet = TreasureGet;
	}

	public void MainBgmPlay() {
		// Play starts at the source's current volume, which is 0 after MainBgmStop. The tween
		// therefore gives a two-second fade-in to 1.
		MainBgm.GetComponent<AudioSource>().Play();
		iTween.AudioTo(MainBgm, iTween.Hash("volume", 1.0, "time", 2.0, "easeType", "linear"));
	}

	public void MainBgmStop() {
		// Fades to 0 over one second, then SoundStop receives MainBgm and stops its source.
		iTween.AudioTo(MainBgm, iTween.Hash("volume", 0, "time", 1.0,
			"oncompletetarget", gameObject, "oncomplete", "SoundStop", "oncompleteparams", MainBgm, "easeType", "linear"));
	}
	
	void SoundStop(GameObject go) {
		go.GetComponent<AudioSource>().Stop();
	}
}
