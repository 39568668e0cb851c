/*
 * Drives one step of a beat-synced path: it fades in when enabled, then tints its cover to the
 * current beat while the music plays. It reveals the steps that follow once the player's step
 * count gets close enough, and fades itself out and deactivates once passed or when the stage is
 * cleared. It also records stone pickups. It reads shared static state from GmMng and Music every
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 足場管理クラス
/// </summary>
public class GmStepMng : MonoBehaviour
{
	public int		No;
	public int		Lv;

	public List<GameObject> NextSteps	= new List<GameObject>();
	public SpriteRenderer[]	Childs;
	public GameObject		Cover;
	public SpriteRenderer	Stone;
	public GameObject		Board;
	public GameObject		BoardText;
	public Sprite[]			BoardTextSp;

	public Color32[]		CoverColor;

	public bool		dispFlag	= false;
	public bool		stoneFlag	= false;
	public bool		treadFlag	= false;
	public bool		changeFlag	= false;

	private float	elapsedTime	= 0f;

	// アクティブになったとき
	private void OnEnable()
	{
		dispFlag	= true;
		iTween.ColorTo( gameObject, iTween.Hash( "a", 1, "time", Music.MusicTimeUnit * 16, "easeType", "linear" ) );
	}

	// Update is called once per frame
	private void Update()
	{
		// 音楽再生中
		if( GmMng.isPlaying == true )
		{
			// カバーの色
			if( dispFlag == true )
			{
				// CoverColor is indexed by the current beat, so it needs an entry for every beat
				// value Music.Just.Beat can return.
				Cover.GetComponent<SpriteRenderer>().color = CoverColor[ Music.Just.Beat ];
			}

			// 次の足場表示
			if( NextSteps.Count != 0 && NextSteps[0].GetComponent<GmStepMng>().dispFlag == false )
			{
				// Reveals the following steps 23 steps ahead, checking only the first entry: with
				// stepCnt 10, a first next step with No 33 activates all of them. Their own
				// OnEnable sets dispFlag, which stops this from repeating.
				if( NextSteps[0].GetComponent<GmStepMng>().No == GmMng.stepCnt + 23 )
				{
					for( int i = 0; i < NextSteps.Count; i ++ )
					{
						NextSteps[i].SetActive( true );
					}
				}
			}

			// 足場を踏んだ
			if( treadFlag == false && GmMng.stepCnt > No + 2 )
			{
				// With No 5, this fires once stepCnt reaches 8. treadFlag keeps the fade-out from
				// starting again on later frames.
				treadFlag = true;
				iTween.ColorTo( gameObject, iTween.Hash( "a", 0, "time", Music.MusicTimeUnit * 8, "oncompletetarget", gameObject, "oncomplete", "DisableEnd", "easeType", "linear" ) );
			}
		}

		// クリアしたとき
		if( GmMng.cleared == true && gameObject.GetComponent<iTween>() == null )
		{
			// iTween adds a component while a tween runs, so the null check stops a new fade from
			// being queued every frame after clearing.
			iTween.ColorTo( gameObject, iTween.Hash( "a", 0, "delay", Music.MusicTimeUnit * 4,  "time", Music.MusicTimeUnit * 8, "oncompletetarget", gameObject, "oncomplete", "DisableEnd", "easeType", "linear" ) );
		}
	}

	/// <summary>
	/// 石を取得したとき
	/// </summary>
	public void StoneGetCtr()
	{
		Stone.enabled = false;

		if( CmnMng.SoundFlag == true )
		{
			SoundMng.gameStone.Play();
		}

		// Adds one to the saved stone total, then redraws it as a 5-digit number.
		int		stoneCnt	= PlayerPrefs.GetInt( "recStoneCnt" );
		stoneCnt ++;
		PlayerPrefs.SetInt( "recStoneCnt", stoneCnt );

		Functions.DispNumber( PlayerPrefs.GetInt( "recStoneCnt" ), 5, DataMng.stoneDigs, null, UiMng.cmnNums );
	}

	// 無効化が終わったとき
	private void DisableEnd()
	{
		gameObject.SetActive( false );
	}

	// DispRendererすべて
	public void DispRenderer()
	{
		for( int i = 0; i < Childs.Length; i ++ )
		{
			Childs[i].material.color	= Color.white;
		}
	}
}
