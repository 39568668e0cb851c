/*
 * Drives the contents of the start-screen modal chosen by StartMng.ModalNo: 0 is the character
 * colors, 1 the shop, 2 help and 3 settings. Awake and OnEnable prepare per-modal state, and
 * ModalInit calls the matching setup method. Shop and restore taps go through IapCtr, which points
 * PurchaseMng.modalMng at this instance and starts a pulsing loader. PurchaseEnd applies the
 * reward to PlayerPrefs and DataMng, redraws the open shop or settings modal and hides the loader.
 * Localized sprites compare CmnMng.Lang with "Japanese", and any other value takes the second
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class ModalMng : MonoBehaviour {
    [Header("CmnObj")]
    public GameObject CmnObj;
    [Header("TreasureBtn")]
    public GameObject TreasureBtn;
    [Header("SlctBtns")]
    public GameObject[] SlctBtns;
    [Header("SlctObjs")]
    public GameObject[] SlctObjs;
    [Header("Bodys")]
    public GameObject[] Bodys;
    [Header("Eyes")]
    public GameObject[] Eyes;
    [Header("Parts")]
    public GameObject[] Parts;
    [Header("Colors")]
    public GameObject[] Colors;
    [Header("CharaBtns")]
    public List<GameObject[]> CharaBtns = null;
    [Header("UnlockBtn")]
    public GameObject UnlockBtn;
    [Header("UnlockText")]
    public SpriteRenderer UnlockText;
    [Header("UnlockTextSp")]
    public Sprite[] UnlockTextSp;
    /// <summary>
    /// Static, so every instance sees the same value. Holds the tab last chosen by CharaModalSet: 0
    /// for body, 1 for eye and 2 for parts, matching the three PlayerPrefs color keys it checks.
    /// </summary>
    public static int slctNo;

    public static GameObject bodyBtn;
    public static GameObject eyeBtn;
    public static GameObject partsBtn;

    [Header("ShopBtns")]
    public GameObject[] ShopBtns;
    [Header("ShopPriceJp")]
    public GameObject[] ShopPriceJp;
    [Header("ShopPriceEn")]
    public GameObject[] ShopPriceEn;
    [Header("LoadingObj")]
    public GameObject LoadingObj;

    [Header("SettingBtns")]
    public GameObject[] SettingBtns;
    [Header("Texts")]
    public SpriteRenderer[] Texts;
    [Header("TextJp")]
    public Sprite[] TextJp;
    [Header("TextEn")]
    public Sprite[] TextEn;
    [Header("TopLogo")]
    public SpriteRenderer TopLogo;
    [Header("LogoSp")]
    public Sprite[] LogoSp;

    [Header("HelpPageNo")]
    public int HelpPageNo;
    [Header("HelpTitle")]
    public SpriteRenderer HelpTitle;
    [Header("HelpTitleSp")]
    public Sprite[] HelpTitleSp;
    [Header("HelpContents")]
    public GameObject[] HelpContents;
    [Header("HelpPageBtns")]
    public GameObject[] HelpPageBtns;
    [Header("HelpText")]
    public SpriteRenderer[] HelpText;
    [Header("HelpText0Sp")]
    public Sprite[] HelpText0Sp;
    [Header("HelpText1Sp")]
    public Sprite[] HelpText1Sp;
    [Header("HelpText2Sp")]
    public Sprite[] HelpText2Sp;

    /// <summary>
    /// The help page currently shown. A paging call fades this page out, so a call with first set
    /// to true must assign it before any page turn.
    /// </summary>
    private GameObject HelpNowPage;

    // Use this for initialization
    void Awake () {
        // Awake runs once per object, so ModalNo must already be set when this object first
        // becomes active; only the character modal needs its tab list.
        switch(StartMng.ModalNo) {
            case 0:
                CharaBtns = new List<GameObject[]> { Bodys , Eyes , Parts };
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }

        // Help starts on page 0 when the component is created; later enables do not reset it.
        HelpPageNo = 0;
    }

    void OnEnable () {
        // OnEnable runs on every activation, so the shop's price labels follow the current
        // language each time the shop opens.
        switch(StartMng.ModalNo) {
            case 0:
                break;
            case 1:
                if(CmnMng.Lang == "Japanese") {
                    // ShopPriceJp and ShopPriceEn are parallel, with index i of each belonging to
                    // the same product; exactly one label of each pair ends up visible.
                    for(int i = 0 ; i < ShopPriceJp.Length ; i++){
                        ShopPriceEn[i].SetActive(false);
                        ShopPriceJp[i].SetActive(true);
                    }
                }else{
                    for(int i = 0 ; i < ShopPriceEn.Length ; i++){
                        ShopPriceEn[i].SetActive(true);
                        ShopPriceJp[i].SetActive(false);
                    }
                }
                break;
            case 2:
                break;
            case 3:
                break;
        }
    }

    /// <summary>
    /// Entry point for filling in an opened modal. The character modal always opens on tab 0, and
    /// help and settings run their full setup by passing true.
    /// </summary>
    public void ModalInit () {
        switch(StartMng.ModalNo) {
            case 0:
                CharaModalSet(0);
                break;
            case 1:
                ShopModalSet();
                break;
            case 2:
                HelpModalSet(true);
                break;
            case 3:
                SettingModalSet(true);
                break;
        }
    }

    /// <summary>
    /// The chosen tab's button loses its collider and shows its highlight sprite, so it cannot be
    /// tapped again while active, and only the matching SlctObjs panel is visible; every other tab
    /// stays tappable and hidden. Example: slct 1 leaves only SlctBtns[1] and SlctObjs[1]
    /// highlighted and active.
    /// </summary>
    public void CharaModalSet (int slct) {
        slctNo = slct;

        for(int i = 0 ; i < SlctBtns.Length ; i++) {
            if(i == slct) {
                SlctBtns[i].GetComponent<BoxCollider2D>().enabled = false;
                SlctBtns[i].GetComponent<SpriteRenderer>().enabled = true;
                SlctObjs[i].SetActive(true);
            }else{
                SlctBtns[i].GetComponent<BoxCollider2D>().enabled = true;
                SlctBtns[i].GetComponent<SpriteRenderer>().enabled = false;
                SlctObjs[i].SetActive(false);
            }
        }

        // Colors is one shared palette for all three tabs. The swatch whose index equals the saved
        // color for the active tab is highlighted and locked, and the rest stay tappable.
        // PlayerPrefs.GetInt returns 0 for a missing key, so swatch 0 is highlighted until a color
        // is saved.
        for(int i = 0 ; i < Colors.Length ; i++) {
            if(slctNo == 0) {
                if(PlayerPrefs.GetInt("setColorBody") == i) {
                    Colors[i].GetComponent<BoxCollider2D>().enabled = false;
                    Colors[i].GetComponent<SpriteRenderer>().enabled = true;
                }else {
                    Colors[i].GetComponent<BoxCollider2D>().enabled = true;
                    Colors[i].GetComponent<SpriteRenderer>().enabled = false;
                }
            }else if(slctNo == 1) {
                if(PlayerPrefs.GetInt("setColorEye") == i) {
                    Colors[i].GetComponent<BoxCollider2D>().enabled = false;
                    Colors[i].GetComponent<SpriteRenderer>().enabled = true;
                }else {
                    Colors[i].GetComponent<BoxCollider2D>().enabled = true;
                    Colors[i].GetComponent<SpriteRenderer>().enabled = false;
                }
            }else if(slctNo == 2) {
                if(PlayerPrefs.GetInt("setColorParts") == i) {
                    Colors[i].GetComponent<BoxCollider2D>().enabled = false;
                    Colors[i].GetComponent<SpriteRenderer>().enabled = true;
                }else {
                    Colors[i].GetComponent<BoxCollider2D>().enabled = true;
                    Colors[i].GetComponent<SpriteRenderer>().enabled = false;
                }
            }
        }

        // Index 0 of UnlockTextSp is the Japanese sprite, and 1 serves every other language.
        if(CmnMng.Lang == "Japanese"){
            UnlockText.sprite = UnlockTextSp[0];
        }else{
            UnlockText.sprite = UnlockTextSp[1];
        }
        // With CompFlag set, both the unlock and treasure buttons are hidden. Otherwise the
        // treasure button shows, and the unlock button appears only while DataMng.palleteOpen is
        // false.
        if(DataMng.CompFlag) {
            UnlockBtn.SetActive(false);
            TreasureBtn.SetActive(false);
        } else {
            UnlockBtn.SetActive(!DataMng.palleteOpen);
            TreasureBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Greys out owned products by tinting them to 0.4 instantly (time 0) and disabling their
    /// collider. CompFlag disables every shop button; otherwise NoAdsFlag disables only
    /// ShopBtns[5], the slot tied to that flag. This method never turns a button back on.
    /// </summary>
    void ShopModalSet () {
        if(DataMng.CompFlag) {
            for(int i = 0 ; i < ShopBtns.Length ; i++){
                iTween.ColorTo(ShopBtns[i], iTween.Hash(
                    "r", 0.4f,
                    "g", 0.4f,
                    "b", 0.4f,
                    "time",0
                    ))
                ;

                ShopBtns[i].GetComponent<CircleCollider2D>().enabled = false;
            }
        }else if(DataMng.NoAdsFlag) {
            iTween.ColorTo(ShopBtns[5], iTween.Hash(
                "r", 0.4f,
                "g", 0.4f,
                "b", 0.4f,
                "time",0
                ))
            ;

            ShopBtns[5].GetComponent<CircleCollider2D>().enabled = false;
        }
    }

    /// <summary>
    /// The button name decides the request: "SettingRestore" starts a restore, and any other name
    /// has "Shop" removed, so "ShopStone2" requests "Stone2". PurchaseMng.modalMng is set and the
    /// loader shown before either call starts; the loader stays up until PurchaseEnd hides it.
    /// </summary>
    public void IapCtr(string name){

        PurchaseMng.modalMng = this;
        LoadingObjCtr(true);

        if(name == "SettingRestore") {
            PurchaseMng.Restore();
        }else{
            name = name.Replace("Shop" , string.Empty);
            PurchaseMng.Purchase(name);
        }
    }

    /// <summary>
    /// Applies a finished purchase by product name. For a name containing "Stone", that text is
    /// removed and the rest is parsed as an index into plusValues, so "Stone2" adds 500 to
    /// recStoneCnt. The count is then read back and redrawn as 5 digits.
    /// </summary>
    public void PurchaseEnd(string name){

        if(name.IndexOf("Stone") != -1){
            // Indexes 0 to 4 give 100, 300, 500, 700 and 1000 stones.
            int[] plusValues = new int[]{100 , 300 , 500 , 700 , 1000};
            int idx = int.Parse(name.Replace("Stone" , string.Empty));
            int stoneCnt = PlayerPrefs.GetInt("recStoneCnt");

            stoneCnt = stoneCnt + plusValues[idx];

            PlayerPrefs.SetInt("recStoneCnt" , stoneCnt);
            Functions.DispNumber(PlayerPrefs.GetInt("recStoneCnt") , 5 , DataMng.stoneDigs , null , UiMng.cmnNums) ;
        }else if(name == "NoAds"){
            // Flags are stored as the string "true" and parsed back, so the flag in memory matches
            // what was written.
            PlayerPrefs.SetString("setNoAdsFlag" , "true");
            DataMng.NoAdsFlag = bool.Parse(PlayerPrefs.GetString("setNoAdsFlag"));
        }else if(name == "Comp"){
            // The complete pack also sets the no-ads flag and fixes the stone count at 99999, the
            // largest value 5 display digits can show.
            PlayerPrefs.SetString("setCompFlag" , "true");
            DataMng.CompFlag = bool.Parse(PlayerPrefs.GetString("setCompFlag"));

            PlayerPrefs.SetString("setNoAdsFlag" , "true");
            DataMng.NoAdsFlag = bool.Parse(PlayerPrefs.GetString("setNoAdsFlag"));

            PlayerPrefs.SetInt("recStoneCnt" , 99999);
            Functions.DispNumber(PlayerPrefs.GetInt("recStoneCnt") , 5 , DataMng.stoneDigs , null , UiMng.cmnNums) ;
        }

        // Both no-ads and the complete pack hide the banner ad from each banner source at once.
        if(name == "NoAds" || name == "Comp"){
            CmnMng.AdMobHide("BN");
            ADGUnitySDK_BN.hideADG();
        }

        // Redraws the shop or settings modal, whichever is open, so greyed buttons reflect the new
        // flags; other modals are not redrawn.
        if(StartMng.ModalNo == 1){
            ShopModalSet();
        }else if(StartMng.ModalNo == 3){
            SettingModalSet(true);
        }

        LoadingObjCtr(false);
    }

    /// <summary>
    /// Showing starts an endless ping-pong fade of the loader's alpha toward 0 over 2 seconds,
    /// after a 0.3 second delay. Hiding destroys that iTween component before deactivating, so each
    /// later show starts a fresh tween.
    /// </summary>
    void LoadingObjCtr(bool disp){
        if(disp){
            LoadingObj.SetActive(true);
            iTween.ColorTo(LoadingObj, iTween.Hash("a",0, "time",2, "delay",0.3f, "loopType",iTween.LoopType.pingPong, "includechildren",false , "easeType","easeInQuad"));
        }else{
            Destroy(LoadingObj.GetComponent<iTween>());
            LoadingObj.SetActive(false);
        }
    }

    /// <summary>
    /// With init true, it hides SettingBtns 3 and 4 and moves button 2 to x = 0.
    /// CmnMng.RecSupportedFlag then decides whether button 2 is full color and tappable, or tinted
    /// 0.4 and untappable. The texts and logo are localized on every call.
    /// </summary>
    public void SettingModalSet(bool init){

        if(init){
            SettingBtns[3].SetActive(false);
            SettingBtns[4].SetActive(false);

            Vector3 moveXpos = SettingBtns[2].transform.position;
            moveXpos.x = 0;

            SettingBtns[2].transform.position = moveXpos;

            if(CmnMng.RecSupportedFlag){
                iTween.ColorTo(SettingBtns[2], iTween.Hash(
                    "r", 1,
                    "g", 1,
                    "b", 1,
                    "time",0
                    ))
                ;
                SettingBtns[2].GetComponent<CircleCollider2D>().enabled = true;
            }else{
                iTween.ColorTo(SettingBtns[2], iTween.Hash(
                    "r", 0.4f,
                    "g", 0.4f,
                    "b", 0.4f,
                    "time",0
                    ))
                ;
                SettingBtns[2].GetComponent<CircleCollider2D>().enabled = false;
            }
        }

        // TextJp and TextEn are indexed in parallel with Texts, so each needs at least
        // Texts.Length entries.
        for(int i = 0 ; i < Texts.Length ; i++){
            if(CmnMng.Lang == "Japanese"){
                Texts[i].sprite = TextJp[i];
            }else{
                Texts[i].sprite = TextEn[i];
            }
        }

        if(CmnMng.Lang == "Japanese") {
            TopLogo.sprite = LogoSp[0];
        } else {
            TopLogo.sprite = LogoSp[1];
        }
    }

    /// <summary>
    /// With first true, it localizes the title and three text blocks and records the current page
    /// without animation. With first false, it is a page turn: HelpPageNo must already hold the new
    /// page. The old page fades out and the new one fades in over 0.5 seconds, and when the fade-in
    /// ends OnComplete clears CmnMng.processFlag.
    /// </summary>
    public void HelpModalSet (bool first){

        if(first) {
            if(CmnMng.Lang == "Japanese"){
                HelpTitle.sprite = HelpTitleSp[0];
                HelpText[0].sprite = HelpText0Sp[0];
                HelpText[1].sprite = HelpText1Sp[0];
                HelpText[2].sprite = HelpText2Sp[0];
            }else{
                HelpTitle.sprite = HelpTitleSp[1];
                HelpText[0].sprite = HelpText0Sp[1];
                HelpText[1].sprite = HelpText1Sp[1];
                HelpText[2].sprite = HelpText2Sp[1];
            }

            HelpNowPage = HelpContents[HelpPageNo];
        }else{
            iTween.ColorTo(HelpNowPage, iTween.Hash(
                "a", 0,
                "time", 0.5f,
                "easeType", "linear"
                ));

            iTween.ColorTo(HelpContents[HelpPageNo], iTween.Hash(
                "a", 1,
                "time",0.5f ,
                "oncompletetarget" , gameObject,
                "oncomplete","OnComplete",
                "easeType", "linear"
                ));
            HelpNowPage = HelpContents[HelpPageNo];
        }

        // Page 0 shows only HelpPageBtns[0], page 1 shows both buttons and page 2 shows only
        // HelpPageBtns[1]; any other page number leaves them unchanged.
        if(HelpPageNo == 0){
            HelpPageBtns[0].SetActive(true);
            HelpPageBtns[1].SetActive(false);
        }else if(HelpPageNo == 1){
            HelpPageBtns[0].SetActive(true);
            HelpPageBtns[1].SetActive(true);
        }else if(HelpPageNo == 2){
            HelpPageBtns[0].SetActive(false);
            HelpPageBtns[1].SetActive(true);
        }
    }

    /// <summary>
    /// Called by the help fade-in when it completes; clearing processFlag lets StartMenu buttons
    /// respond again.
    /// </summary>
    void OnComplete () {
        CmnMng.processFlag = false;
    }
}
