/*
 * Drives sprite buttons through mouse events. A press lights the button and plays a sound, and a
 * release hit-tests the pointer so the action runs only when it ends on the same named object.
 * Actions are chosen by GameObject name: replay, top, retry, share and back. "TapPoint" skips
 * highlighting and forwards every press to GmMng.TapCtr. While CmnMng.processFlag is set, presses
 * and actions are ignored.
 */
using UnityEngine;

public class GmMenu : MonoBehaviour
{
	public GameObject ParentObj;
	public GameObject[] InstObj;
	public AudioSource[] sound;
	/// <summary>
	/// Set on press and cleared on release, so enter and exit only re-show or hide the highlight
	/// while a press that began on this button is held.
	/// </summary>
	private bool clickFlag;
	
	void OnMouseDown(){
		if(!clickFlag && !CmnMng.processFlag && name != "TapPoint"){
			clickFlag = true;
			
			// ボタンを押したことが直感的にわかる様にする処理
			gameObject.GetComponent<SpriteRenderer>().enabled = true;
			if(CmnMng.SoundFlag){
				sound[0].Play ();
			}
		}else if(name == "TapPoint"){
			// TapPoint forwards presses even while processFlag is set.
			ParentObj.GetComponent<GmMng>().TapCtr();
		}
	}
	
	void OnMouseExit(){
		if(clickFlag && !CmnMng.processFlag && name != "TapPoint"){
			gameObject.GetComponent<SpriteRenderer>().enabled = false;
		}
	}
	
	void OnMouseEnter()
	{
		if(clickFlag && !CmnMng.processFlag && name != "TapPoint"){
			// ボタンを押していた際の処理
			gameObject.GetComponent<SpriteRenderer>().enabled = true;
		}
	}
	
	void OnMouseUp(){
		CmnMng.tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// OverlapPoint returns the collider under the release point, so dragging off before
		// releasing cancels the action.
		CmnMng.collider2d = Physics2D.OverlapPoint(CmnMng.tapPoint);
		if(name != "TapPoint"){
			clickFlag = false;
			gameObject.GetComponent<SpriteRenderer>().enabled = false;
		}
		
		if(!CmnMng.processFlag && CmnMng.collider2d != null && CmnMng.collider2d.name == name){
			// Unity's null check lets a button run without a release sound.
			if(sound[1] && CmnMng.SoundFlag){
				sound[1].Play ();
			}
			
			if(name == "ReplayObj"){
                string TitleText;
                string tempTitle;
                string[] LevelText = new string[] {"Easy", "Normal", "Hard"};
                if(CmnMng.Lang == "Japanese"){
                    TitleText = "天國への階段";
                    // Strips the size markup from the song title; Japanese titles lose the line
                    // break, while English ones turn it into a space.
                    tempTitle = DataMng.TitleJp[GmMng.stgNo].Replace("\n<size=18>", string.Empty);
					tempTitle = tempTitle.Replace("</size>", string.Empty);
                }else{
                    TitleText = "Stairway to Heaven";
                    tempTitle = DataMng.TitleEn[GmMng.stgNo].Replace("\n<size=18>", " ");
					tempTitle = tempTitle.Replace("</size>", string.Empty);
                }
                
                Everyplay.SetMetadata("title", TitleText);
                // stgLv indexes the three level names, so it must be 0 to 2.
                Everyplay.SetMetadata("level", LevelText[GmMng.stgLv]);
                Everyplay.SetMetadata("song", tempTitle);
                Everyplay.SetMetadata("step", GmMng.stepCnt);
                Everyplay.SetMetadata("turn", GmMng.turnScr);
                // The float cast avoids integer division; 45 steps of 60 give 75.
                Everyplay.SetMetadata("rate", (int)((float)GmMng.stepCnt / GmMng.endCnt * 100));
				Everyplay.PlayLastRecording();
			}
			
			if(name == "TopBtn"){
				// InstObj[0] carries the LoadMng that switches scenes, and InstObj[1] is hidden
				// right after.
				InstObj[0].GetComponent<LoadMng>().toOtherScene(ParentObj, "setStartScene");
				InstObj[1].SetActive(false);
			}
			
			if(name == "RetryBtn"){
				InstObj[0].GetComponent<LoadMng>().toOtherScene(ParentObj, "setGameScene");
				InstObj[1].SetActive(false);
			}
			
			if(name == "ShareBtn"){
				ShareCtr();
			}
			
			if(name == "BackBtn"){
				ParentObj.GetComponent<StartMng>().MainMenuDisp(false);
			}
			
		}
	}
	
	void ShareCtr(){
		string filePath = string.Empty;
		string[] LevelText = new string[] {"Easy", "Normal", "Hard"};
		// The screenshot path stays empty on platforms other than Android and iOS.
		if(Application.platform == RuntimePlatform.Android){
			filePath = Application.persistentDataPath + "/screenshotR.png";
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			filePath = Application.temporaryCachePath + "/screenshotR.png";
		}
		
		string message = string.Empty;
		if(CmnMng.Lang == "Japanese"){
			string tempTitle = DataMng.TitleJp[GmMng.stgNo].Replace("\n<size=18>", string.Empty);
			tempTitle = tempTitle.Replace("</size>", string.Empty);
			message = "【天國への階段】｢" + tempTitle + "｣ " + LevelText[GmMng.stgLv] + "をプレイ！";
		}else{
			string tempTitle = DataMng.TitleEn[GmMng.stgNo].Replace("\n<size=18>", " ");
			tempTitle = tempTitle.Replace("</size>", string.Empty);
			message = "Played \"" + tempTitle + "\" " + LevelText[GmMng.stgLv] + " Level! ";
		}
		
		// The share text uses stepScr for Step but stepCnt for the rate.
		message += "Step:" + GmMng.stepScr
					+ " Turn:" + GmMng.turnScr
					+ " Rate:" + (int)((float)GmMng.stepCnt / GmMng.endCnt * 100) + "% #StairwayApp"
					+ "\nhttp://stairway.example/";
		SWorker.SocialWorker.CreateChooser( 
			message,
			filePath,
			null
		);
	}
}
