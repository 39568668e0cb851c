/*
 * Handles taps on the start-scene buttons, using the GameObject name to pick the behavior and the
 * no field as a modal or stage number. Pressing, dragging off and dragging back on toggles a
 * highlight sprite, or fades alpha on stage select buttons. On release, Physics2D.OverlapPoint
 * checks that the pointer is still over a collider with this object's name before anything
 * happens. Every action is skipped while CmnMng.processFlag is set, and the modal and start
 * actions set that flag themselves. Most actions call StartMng on ParentObj.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour {

	/// <summary>
	/// Serves as the modal number for menu buttons, and as the stage number for stage select
	/// buttons and in SelectBtnCtr.
	/// </summary>
	public int no;

	public GameObject ParentObj;
	public GameObject[] InstObj;
	public AudioSource[] sound;

	/// <summary>
	/// Set when a press begins on this button and cleared on release. Enter and exit effects apply
	/// only while it is set, so hovering without pressing does nothing.
	/// </summary>
	private bool clickFlag;

	// Use this for initialization
	void Awake () {
        // The stage button that matches the current selection starts fully opaque and untappable.
        if ( name.IndexOf("SlctBtn") != -1 && StartMng.SelectNo == no ){
			iTween.ColorTo(gameObject, iTween.Hash("a",1, "time",0));
			GetComponent<CircleCollider2D>().enabled = false;
		}
	}

	void OnEnable () {
		// On enable, the cover InstObj[0] is shown when the complete pack is owned, and hidden
		// when any reward video source is ready. If neither holds, it keeps its previous state.
		if(name == "FreeStoneBtn") {
			if(DataMng.CompFlag){
				InstObj[0].SetActive(true);
			}else if(CmnMng.SmaAdCanPlay || ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.locationFromName("RewardVideo")) || UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideoZone")){
				InstObj[0].SetActive(false);
			}
		}
	}

	void OnMouseDown () {
		if( !clickFlag && !CmnMng.processFlag ) {
            // Stage buttons fade in instead of showing a sprite, and lock buttons only record the
            // press. The three excluded names never set clickFlag, so they get no highlight,
            // though the press sound still plays.
            if(name.IndexOf("SlctBtn") != -1) {
                clickFlag = true;
                iTween.ColorTo(gameObject, iTween.Hash("a",1, "time",0.5, "includechildren",false , "easeType","linear"));
            }else if(name.IndexOf("SlctLockBtn") != -1) {
                clickFlag = true;
			}else if(name != "RakutenBtn" && name != "BackBtn" && name != "DebugBtn"){
				clickFlag = true;
				GetComponent<SpriteRenderer>().enabled = true;
			}

			// SE再生
			if(CmnMng.SoundFlag){
				sound[0].Play();
			}
		}
	}

	void OnMouseExit () {
		if( clickFlag && !CmnMng.processFlag ) {
            if ( name.IndexOf("SlctBtn") != -1 ){
				if(gameObject.GetComponent<iTween>()){
					Destroy( gameObject.GetComponent<iTween>() );
				}
				iTween.ColorTo(gameObject, iTween.Hash("a",0, "time",0.5, "includechildren",false , "easeType","linear"));
            }else if ( name.IndexOf("SlctLockBtn") != -1 ){

            }else if(name != "RakutenBtn" && name != "BackBtn" && name != "DebugBtn"){
				GetComponent<SpriteRenderer>().enabled = false;
			}
		}
	}

	void OnMouseEnter () {
		if( clickFlag && !CmnMng.processFlag ) {
			if ( name.IndexOf("SlctBtn") != -1 ){
				if(gameObject.GetComponent<iTween>()){
					Destroy( gameObject.GetComponent<iTween>() );
				}
				iTween.ColorTo(gameObject, iTween.Hash("a",1, "time",0.5, "includechildren",false , "easeType","linear"));
			}else if ( name.IndexOf("SlctLockBtn") != -1 ){
				
			}else if(name != "RakutenBtn" && name != "BackBtn" && name != "DebugBtn"){
				GetComponent<SpriteRenderer>().enabled = true;
			}
		}
	}

	void OnMouseUp () {
		// The hit test uses the release position, so a release dragged onto another collider does
		// nothing. The result is stored in shared CmnMng fields.
		CmnMng.tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		CmnMng.collider2d = Physics2D.OverlapPoint(CmnMng.tapPoint);

        // Press state and highlight are reset on every release, even when processFlag blocks the
        // action.
        if(name.IndexOf("SlctBtn") != -1) {
            clickFlag = false;
        }else if(name.IndexOf("SlctLockBtn") != -1) {
            clickFlag = false;
		}else if(name != "RakutenBtn" && name != "BackBtn" && name != "DebugBtn"){
			clickFlag = false;
			GetComponent<SpriteRenderer>().enabled = false;
		}

		if( !CmnMng.processFlag && CmnMng.collider2d != null && CmnMng.collider2d.name == name ) {
			if(sound[1] && CmnMng.SoundFlag){
				sound[1].Play();
			}

			// ModalNo is set before StartMng opens the modal; ModalMng reads it in Awake, OnEnable
			// and ModalInit.
			if(name == "CharaBtn" || name == "ShopBtn" || name == "HelpBtn" || name == "SettingBtn") {
                CmnMng.processFlag = true;
                StartMng.ModalNo = no;
                ParentObj.GetComponent<StartMng>().ModalOpenCtr();
            }

			if(name == "StartBtn") {
                CmnMng.processFlag = true;
                ParentObj.GetComponent<StartMng>().SelectMenuDisp();
			}

			// Shows the cover and resets StartMng's video counter to 0 before requesting free
			// stones.
			if(name == "FreeStoneBtn") {
				InstObj[0].SetActive(true);
				ParentObj.GetComponent<StartMng>().videoCnt = 0;
				ParentObj.GetComponent<StartMng>().FreeStoneCtr();
			}

			if(name == "TelleVioBtn") {
				if( Application.platform == RuntimePlatform.IPhonePlayer ){
					storeManager.showStoreWithProduct("YOUR_APP_STORE_ID");
				}else if(Application.platform == RuntimePlatform.Android){
					Application.OpenURL("http://ad.gamestudio.example/applist/all.php?Name=StairwayHeaven");
				}else {
					Application.OpenURL("http://ad.gamestudio.example/applist/all.php?Name=StairwayHeaven");
				}
			}

			if(name == "VideoBtn"){
				Everyplay.Show();
			}

			if(name == "RankBtn"){
				RankingMng.ShowLeaderboardUI();
			}

			if(name == "RakutenBtn"){
				SessionM.SetServiceRegion(ServiceRegion.Domestic);
				SessionM.GetInstance().ShowPortal();
			}

			if(name == "DebugBtn") {
				DataMng.CompFlag = !DataMng.CompFlag;

				// Toggles the complete-pack flag in memory only and shows its state through alpha:
				// 128 when on, 255 when off.
				Color32 tmpColor = (Color32)gameObject.GetComponent<SpriteRenderer>().color;

				if(DataMng.CompFlag){
					tmpColor.a = 128;
				} else{
					tmpColor.a = 255;
				}

				gameObject.GetComponent<SpriteRenderer>().color = tmpColor;
			}

			// The stage number is handed to GmMng, and the button is deactivated so it cannot be
			// pressed again during loading.
			if(name == "PlayBtn") {
				InstObj[0].GetComponent<LoadMng>().toOtherScene(ParentObj , "setGameScene");
				GmMng.stgNo = StartMng.SelectNo;
				gameObject.SetActive(false);
			}

			// Swaps the selection: the previous button fades out and becomes tappable again, and
			// this one becomes untappable. It is then recorded as SelectNowBtn and SelectNo before
			// StartMng redraws.
			if(name.IndexOf("SlctBtn") != -1) {
				GameObject nowBtn = ParentObj.GetComponent<StartMng>().SelectNowBtn;
				iTween.ColorTo(nowBtn, iTween.Hash("a",0, "time",0.5, "includechildren",false , "easeType","linear"));
				nowBtn.GetComponent<CircleCollider2D>().enabled = true;
				GetComponent<CircleCollider2D>().enabled = false;

				ParentObj.GetComponent<StartMng>().SelectNowBtn = gameObject;
				StartMng.SelectNo = no;
				ParentObj.GetComponent<StartMng>().SelectDisp();
			}

			// Spends DataMng.Price[2] stones to open the selected stage, then saves and redraws.
			// With 500 stones and a price of 300, 200 remain.
			if(name == "UnlockBtn") {
				int recStoneCnt = PlayerPrefs.GetInt("recStoneCnt");
				recStoneCnt = recStoneCnt - DataMng.Price[2];
				PlayerPrefs.SetInt("recStoneCnt" , recStoneCnt);
				Functions.DispNumber(PlayerPrefs.GetInt("recStoneCnt") , 5 , DataMng.stoneDigs , null , UiMng.cmnNums) ;

				DataMng.stageOpen[StartMng.SelectNo] = true;

				InstObj[0].GetComponent<DataMng>().DataSave();
				ParentObj.GetComponent<StartMng>().SelectDisp();
			}

			if(name == "BackBtn") {
				ParentObj.GetComponent<StartMng>().MainMenuDisp(true);
			}

			// Closes through whichever manager owns ParentObj: StartMng for the start scene, or
			// TreasureMng for any object whose name contains TreasureModal.
			if(name == "CloseBtn"){
                if(ParentObj.name == "StartScene") {
                    ParentObj.GetComponent<StartMng>().ModalCloseCtr();
                }

				if(ParentObj.name.IndexOf("TreasureModal") != -1){
					ParentObj.GetComponent<TreasureMng>().CloseCtr();
				}
			}
		}
	}

	/// <summary>
	/// An open stage is tappable and hides InstObj[0]. A locked stage is untappable and shows
	/// InstObj[0], whose collider is enabled only when recStoneCnt reaches DataMng.Price[2].
	/// InstObj[2] shows when the player can afford it and InstObj[1] when not; for example, 250
	/// stones against a price of 300 disables it and shows InstObj[1].
	/// </summary>
	public void SelectBtnCtr () {
		if(DataMng.stageOpen[no]) {
			GetComponent<CircleCollider2D>().enabled = true;
			InstObj[0].SetActive(false);
		} else {
			GetComponent<CircleCollider2D>().enabled = false;

			if(PlayerPrefs.GetInt("recStoneCnt") < DataMng.Price[2]){
				InstObj[0].GetComponent<CircleCollider2D>().enabled = false;
				InstObj[1].SetActive(true);
				InstObj[2].SetActive(false);
			}else{
				InstObj[0].GetComponent<CircleCollider2D>().enabled = true;
				InstObj[1].SetActive(false);
				InstObj[2].SetActive(true);
			}

			InstObj[0].SetActive(true);
		}
	}
}
