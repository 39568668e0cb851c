/*
 * Prepares the game on start-up. On first launch, Awake writes default settings to PlayerPrefs and
 * creates a random identifier, then sends a start-up view to analytics. DataSetUp then copies the
 * stored settings into static fields and starts the ad and recording SDKs. Other scenes can read
 * these statics, and reach the AdMob manager, without a reference to this component. ShowAds
 * requests interstitials, may start the reward activity, and two seconds later activates
 * StartScene and switches to it. SDK callbacks return to this object and pass reward results to
 * StartMng on StartScene. OnApplicationQuit removes the ad-video handlers and the temporary
 * screenshots.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;
using System.IO;
using ChartboostSDK;

/// <summary>
/// Settings and ad state live in static fields, so they outlive this component and any code can
/// read them without holding a reference to it.
/// </summary>
public class CmnMng : MonoBehaviour
{
    public static Vector3 tapPoint;
    public static Collider2D collider2d;
    public static bool processFlag;

    public GameObject StartScene;
    public LoadMng loadMng;
    //設定値
    public static bool MusicFlag;
    public static bool SoundFlag;
    public static bool RecFlag;
    public static bool FaceFlag;
    /// <summary>
    /// Both are reset to false in EveryplayInit. RecSupportedFlag becomes true only when the
    /// ReadyForRecording callback reports it.
    /// </summary>
    public static bool RecSupportedFlag;
    public static bool FaceSupportedFlag;
    public static string Lang;
    //Google Analytics のオブジェクト名を変更しない場合。
    public GameObject GoogleAnalyticsManager;
    public CGoogleAnalytics ga;
    //顏認証オプションチェック
    public SpriteRenderer FaceBtnCheck;

    public static int InstCnt;
    public static int InstWaitCnt;
    public static bool BannarShowFlag;
    public static string[] VideoAdRatio;
    public static int RewardStone;
    public static string[] InstAdRatio;

    // AdMob
    public static bool AdMob;
    public AdMobManager adMobManager;
    /// <summary>
    /// Static copy of adMobManager, set in InitAds, so that the static AdMobShow and AdMobHide can
    /// reach the instance.
    /// </summary>
    public static AdMobManager adMobMng;

    public static bool BanaShow;
    public static bool RectShow;
    public static bool RectShowC;
    public static bool InstShow;

    //ImobileのID用
    public static bool FullScreenReady;
    public static string imobileFullScreen;
    public GameObject SessionMObj;
    public GameObject RakutenBtn;
    public static bool RakutenFlag;

    //Smartadvideo
    public static string SmaAdZoneId;
    public static string SmaAdUserId;
    public static bool SmaAdSkipFlag;
    public static bool SmaAdCanPlay;
    /// <summary>
    /// Counts initialization retries after failures. It is reset only when SmaAdVideoInit starts.
    /// </summary>
    private int SmaAdInitCnt;

    void Awake()
    {
        //UUID
        if (!PlayerPrefs.HasKey("setUUIDmock"))
        {
            makeUUIDmock();
        }
        else
        {
            Analytics();
        }

        //音楽
        if (!PlayerPrefs.HasKey("setMusicFlag"))
        {
            // Defaults are stored as the strings "True" and "False" because DataSetUp reads them
            // back with bool.Parse. A missing key makes GetString return an empty string, and
            // bool.Parse rejects that, so these defaults must exist before DataSetUp runs.
            PlayerPrefs.SetString("setMusicFlag", "True");
        }

        //効果音
        if (!PlayerPrefs.HasKey("setSoundFlag"))
        {
            PlayerPrefs.SetString("setSoundFlag", "True");
        }

        //ビデオキャプチャ機能オプション
        if (!PlayerPrefs.HasKey("setRecFlag"))
        {
            PlayerPrefs.SetString("setRecFlag", "False");
        }

        //顏認証機能オプション
        if (!PlayerPrefs.HasKey("setFaceFlag"))
        {
            PlayerPrefs.SetString("setFaceFlag", "False");
        }

        //端末の言語
        if (!PlayerPrefs.HasKey("setLanguage"))
        {
            string lang = string.Empty;
            if(Application.systemLanguage == SystemLanguage.Japanese)
            {
                lang = "Japanese";
            }
            else
            {
                lang = "English";
            }         
            PlayerPrefs.SetString("setLanguage", lang);
        }

        // Runs after all defaults are written, so every key it parses exists.
        DataSetUp();

        //Gamecenterログイン
        RankingMng.Auth();
    }

    /// <summary>
    /// Builds five random lowercase letters followed by an eight-digit number, for example "qwert"
    /// plus 12345678 gives "qwert12345678". The result is always 13 characters.
    /// </summary>
    private void makeUUIDmock()
    {
        string UUIDmock;
        string [] str = new string[] {"q","w","e","r","t","y","u",
            "i","o","p","a","s","d",
            "f","g","h","j","k","l",
            "z","x","c","v","b","n","m"};

        // The integer overload of Random.Range excludes the upper bound, so this covers every
        // entry of str.
        string s0 = str[UnityEngine.Random.Range(0, str.Length)];
        string s1 = str[UnityEngine.Random.Range(0, str.Length)];
        string s2 = str[UnityEngine.Random.Range(0, str.Length)];
        string s3 = str[UnityEngine.Random.Range(0, str.Length)];
        string s4 = str[UnityEngine.Random.Range(0, str.Length)];

        // The upper bound is excluded, so num ranges from 10000000 to 99999999 and always has
        // exactly eight digits.
        int num = UnityEngine.Random.Range(10000000, 100000000);

        UUIDmock = s0 + s1 + s2 + s3 + s4 + num;

        //Save
        PlayerPrefs.SetString("setUUIDmock", UUIDmock);
        // Saved immediately so the identifier survives a crash before the next automatic save, and
        // the next launch takes the else branch in Awake.
        PlayerPrefs.Save();

        //Analytics
        Analytics();
    }

    private void Analytics()
    {
        //アプリ名とバージョンのパラメーターをセットする
        GoogleAnalyticsManager.GetComponent<CGoogleAnalytics>().appversion = DataMng.AppVer;

        //機器名とバージョンを指定する。
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GoogleAnalyticsManager.GetComponent<CGoogleAnalytics>().appname = "天國への階段_iOS_" + DataMng.AppVer;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            GoogleAnalyticsManager.GetComponent<CGoogleAnalytics>().appname = "天國への階段_And_" + DataMng.AppVer;
        }
        else
        {
            GoogleAnalyticsManager.GetComponent<CGoogleAnalytics>().appname = "天國への階段_PC_" + DataMng.AppVer;
        }

        //セッション開始トラッキング
        ga.analytics.TrackSession(true);

        //アプリが起動した。
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ga.analytics.TrackAppview("天國への階段_iOS_" + DataMng.AppVer + " | StartUp");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            ga.analytics.TrackAppview("天國への階段_And_" + DataMng.AppVer + " | StartUp");
        }
        else
        {
            ga.analytics.TrackAppview("天國への階段_PC_" + DataMng.AppVer + " | StartUp");
        }

        //セッション終了トラッキング
        ga.analytics.TrackSession(false);

    }

    /// <summary>
    /// Loads the stored settings into the static fields, then starts the ad SDKs and the recording
    /// hooks. It must come after Awake has written the defaults.
    /// </summary>
    public void DataSetUp()
    {
        MusicFlag = bool.Parse(PlayerPrefs.GetString("setMusicFlag"));
        SoundFlag = bool.Parse(PlayerPrefs.GetString("setSoundFlag"));
        RecFlag = bool.Parse(PlayerPrefs.GetString("setRecFlag"));
        FaceFlag = bool.Parse(PlayerPrefs.GetString("setFaceFlag"));
        Lang = PlayerPrefs.GetString("setLanguage");

        InitAds();

        //Everyplay
        EveryplayInit();
    }

    //Everyplay
    public void EveryplayInit()
    {
        // Each call adds the two handlers again and resets both supported flags, which then stay
        // false until the SDK calls back.
        Debug.Log("EveryplayInit");
        RecSupportedFlag = false;
        FaceSupportedFlag = false;
        Everyplay.ReadyForRecording += OnReadyForRecording;
        Everyplay.FaceCamRecordingPermission += CheckForRecordingPermission;
    }

    public void OnReadyForRecording(bool enabled)
    {
        Debug.Log("ReadyForRecording: " + enabled);
        RecSupportedFlag = enabled;
    }

    /// <summary>
    /// Acts only on a refusal. It stores "False" (the string form of granted), clears FaceFlag and
    /// hides the checkmark. A grant leaves the user's stored choice unchanged.
    /// </summary>
    void CheckForRecordingPermission(bool granted)
    {
        Debug.Log("CheckForgraRecordingPermission: " + granted);

        //認証に拒否された場合、自動的に顔認証を中止する。
        if (granted == false)
        {
            PlayerPrefs.SetString("setFaceFlag", granted.ToString());
            FaceFlag = granted;
            FaceBtnCheck.enabled = granted;
        }
    }

    /// <summary>
    /// The AdMob reference is copied first so the static helpers work. The video SDK starts as a
    /// coroutine by name because it waits one frame before initializing.
    /// </summary>
    private void InitAds()
    {
        //AdMob
        adMobMng = adMobManager;

        //AdG
        AdgenInit();
        //Imobile
        imobileInit();
        //SmartAdVideo
        StartCoroutine("SmaAdVideoInit");

        //RewardVideo
        UnityAdsInit();
        ChartBoostInit();
    }

    /// <summary>
    /// With ads enabled, this resets the interstitial counter and requests interstitials from AdMob
    /// (only when the static AdMob flag is set) and from the ADG SDK. The reward activity starts
    /// only when RakutenFlag is set and the area is "JP". FinishInit runs in every case.
    /// </summary>
    public void ShowAds()
    {
        //Adの起動割合を設定
        if (DataMng.NoAdsFlag == false)
        {
            InstCnt = 0;
            if (AdMob == true)
            {
                adMobManager.RequestInterstitial();
            }

            ADGUnitySDK_IS.initInterADG();
            ADGUnitySDK_IS.loadInterADG();
        }

        if(RakutenFlag == true && DataMng.Area == "JP")
        {
            StartCoroutine("RakutenCtr");
        }

        StartCoroutine("FinishInit");
    }

    private IEnumerator FinishInit()
    {
        // The fixed two-second wait happens before StartScene is activated and the scene changes.
        yield return new WaitForSeconds(2f);
        StartScene.SetActive(true);
        loadMng.ChangeScene("StartScene");
    }

    /// <summary>
    /// Type codes are "BN" for banner, "RC" for rectangle and "IS" for interstitial; any other
    /// string does nothing. Before the banner or rectangle is initialized, a call sends a request
    /// instead of showing the ad, so an early first call may not display anything.
    /// </summary>
    public static void AdMobShow(string type)
    {
        if(type == "BN")
        {
            if(AdMobManager.BannerInit == true)
            {
                adMobMng.ShowBannar();
            }
            else
            {
                adMobMng.RequestBanner();
            }
        }
        else if(type == "RC")
        {
            if(AdMobManager.RectInit == true)
            {
                adMobMng.ShowRect();
            }
            else
            {
                adMobMng.RequestRect();
            }
        }
        else if(type == "IS")
        {
            AdMobManager.interstitial.Show();
        }
    }

    /// <summary>
    /// Hides only a banner or rectangle that is already initialized. The "IS" code and unknown
    /// codes are ignored.
    /// </summary>
    public static void AdMobHide(string type)
    {
        if (type == "BN")
        {
            if (AdMobManager.BannerInit == true)
            {
                adMobMng.HideBannar();
            }
        }
        else if (type == "RC")
        {
            if (AdMobManager.RectInit == true)
            {
                adMobMng.HideRect();
            }
        }
    }

    /// <summary>
    /// Banner width on an iPad is half the screen. On other devices it is fixed at 414 for widths
    /// of 1080 or more, half the screen above 320, and 0 otherwise. For example, a 750-wide screen
    /// gives 375 (integer division), so the scale is 375/320 = 1.171875 and the iOS banner height
    /// is (int)(50 * 1.171875) = 58.
    /// </summary>
    private void AdgenInit()
    {
        float BanaWidth = 0;
        float BanaHeight = 0;
        if(SystemInfo.deviceModel.Contains("iPad") == true)
        {
            BanaWidth = Screen.width / 2;
            BanaHeight = Screen.height / 2;
        }
        else
        {
            if(Screen.width >= 1080)
            {
                BanaWidth = 414;
                BanaHeight = 736;
            }
            else if(Screen.width > 320)
            {
                BanaWidth = Screen.width / 2;
                BanaHeight = Screen.height / 2;
            }
        }

        float scale;
        if (SystemInfo.deviceModel.Contains("iPad") == true)
        {
            // iPads use a fixed scale of 2 instead of deriving it from the half-screen width.
            scale = 2;
        }
        else
        {
            scale = BanaWidth / 320f;
        }

        // Resets the shared display flags and the interstitial counter, so a new initialization
        // starts with nothing marked as shown.
        BanaShow = false;
        RectShow = false;
        RectShowC = false;
        InstShow = false;
        InstCnt = 0;

        //バナー広告
        ADGUnitySDK_BN.AndroidLocationID = "YOUR_ADG_BANNER_ANDROID_ID";
        ADGUnitySDK_BN.IOSLocationID = "YOUR_ADG_BANNER_IOS_ID";
        // Android uses the fixed "SP" type at scale 1. iOS uses "FREE" with explicit pixel sizes
        // from the scale. Other platforms set only the IDs and the position.
        if (Application.platform == RuntimePlatform.Android)
        {
            ADGUnitySDK_BN.AdType = "SP";
            ADGUnitySDK_BN.Scale = 1;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ADGUnitySDK_BN.AdType = "FREE";
            ADGUnitySDK_BN.Scale = scale;
            ADGUnitySDK_BN.Width = (int)BanaWidth;
            ADGUnitySDK_BN.Height = (int)(50 * scale);
        }

        ADGUnitySDK_BN.IsIOSEasyPosition = true;
        ADGUnitySDK_BN.Horizontal = "CENTER";
        ADGUnitySDK_BN.Vertical = "BOTTOM";

        //レクタングル広告
        ADGUnitySDK_RC.AndroidLocationID = "YOUR_ADG_RECT_ANDROID_ID";
        ADGUnitySDK_RC.IOSLocationID = "YOUR_ADG_RECT_IOS_ID";
        if (Application.platform == RuntimePlatform.Android)
        {
            ADGUnitySDK_RC.AdType = "RECT";
            ADGUnitySDK_RC.Scale = 1;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ADGUnitySDK_RC.AdType = "FREE";
            ADGUnitySDK_RC.Scale = scale;
            // The 300 by 250 base size is multiplied by the same scale. At 1080 or wider, scale is
            // 414/320 = 1.29375, giving 388 by 323.
            ADGUnitySDK_RC.Width = (int)(300 * scale);
            ADGUnitySDK_RC.Height = (int)(250 * scale);
        }

        ADGUnitySDK_RC.IsIOSEasyPosition = true;
        ADGUnitySDK_RC.Horizontal = "CENTER";
        ADGUnitySDK_RC.Vertical = "BOTTOM";

        //インステップ広告
        ADGUnitySDK_IS.AndroidInterLocationID = "YOUR_ADG_INTERSTITIAL_ANDROID_ID";
        ADGUnitySDK_IS.IOSInterLocationID = "YOUR_ADG_INTERSTITIAL_IOS_ID";
        ADGUnitySDK_IS.BackgroundType = 0;
        ADGUnitySDK_IS.CloseButtonType = 1;
        ADGUnitySDK_IS.Span = 100;
        ADGUnitySDK_IS.IsPercentage = true;
        ADGUnitySDK_IS.IsPreventAccidentClick = false;
        
    }

    private void imobileInit()
    {
        FullScreenReady = false;
        string imobileMediaId = string.Empty;
        // The observer is registered by this GameObject's name, so the registration depends on
        // that name.
        IMobileSdkAdsUnityPlugin.addObserver(gameObject.name);
        // On platforms other than Android and iOS, the media ID stays empty and imobileFullScreen
        // keeps its earlier value, which is null on the first run.
        if (Application.platform == RuntimePlatform.Android)
        {
            imobileMediaId = "YOUR_IMOBILE_ANDROID_MEDIA_ID";
            imobileFullScreen = "YOUR_IMOBILE_ANDROID_SPOT_ID";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            imobileMediaId = "YOUR_IMOBILE_IOS_MEDIA_ID";
            imobileFullScreen = "YOUR_IMOBILE_IOS_SPOT_ID";
        }
        IMobileSdkAdsUnityPlugin.registerFullScreen("YOUR_IMOBILE_PUBLISHER_ID", imobileMediaId, imobileFullScreen);
        IMobileSdkAdsUnityPlugin.start(imobileFullScreen);
        
    }

    void imobileSdkAdsSpotDidReady(string spotId)
    {
        Debug.Log("imobileSdkAdsSpotDidReady spotId: " + spotId);

        // Ready events for other spots are only logged.
        if (spotId == imobileFullScreen)
        {
            FullScreenReady = true;
        }
    }

    void imobileSdkAdsSpotDidClose(string spotId)
    {
        Debug.Log("imobileSdkAdsSpotDidClose spotId: " + spotId);
        Debug.Log("imobileSdkAdsSpotDidClose StartScene: " + StartScene);
    }

    void imobileSdkAdsSpotDidFail(string spotIdAndFailReason)
    {
        Debug.Log("imobileSdkAdsSpotDidFail FailReason: " + spotIdAndFailReason);
    }

    private IEnumerator RakutenCtr()
    {
        //楽天Ad 初期化
        SessionM.SetServiceRegion(ServiceRegion.Japan);
        SessionMObj.SetActive(true);
        yield return new WaitForSeconds(2f);
        RakutenBtn.SetActive(true);

        //アプリ起動時に、フルスクリーン表示を試行。
        SessionM.GetInstance().PresentActivity(ActivityType.OnActive);
    }

    private IEnumerator SmaAdVideoInit()
    {
        SmaAdCanPlay = false;
        SmaAdInitCnt = 0;

        //スマアドコールバック
        SmaADVideoPlugin.OnInitialize += SmaAdVideoInitSuccess;
        SmaADVideoPlugin.OnFailedInitialize += SmaAdVideoInitFail;
        SmaADVideoPlugin.OnCloseEndCard += SmaAdVideoCloseEndCard;
        SmaADVideoPlugin.OnCompltePlayVideo += SmaAdVideoPlayComplete;
        SmaADVideoPlugin.OnReadyVideo += SmaAdVideoReady;
        SmaADVideoPlugin.OnSmaADVideoError += SmaAdVideoPlayError;
        SmaADVideoPlugin.OnStartPlayVideo += SmaAdVideoStart;
        SmaADVideoPlugin.OnStopPlayVideo += SmaAdVideoStop;

        //App
        SmaAdZoneId = string.Empty;
        SmaAdUserId = string.Empty;
        SmaAdSkipFlag = true;

        // On platforms other than Android and iOS, the zone and user IDs stay empty strings.
        if (Application.platform == RuntimePlatform.Android)
        {
            SmaAdZoneId = "YOUR_SMAAD_ANDROID_ZONE_ID";
            SmaAdUserId = "YOUR_SMAAD_USER_ID";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SmaAdZoneId = "YOUR_SMAAD_IOS_ZONE_ID";
            SmaAdUserId = "YOUR_SMAAD_USER_ID";
        }

        //testmode
        SmaADVideoPlugin.Instance.SetDebug(true);

        // Initialize is delayed to the end of the current frame, after the debug flag and the
        // handlers are in place.
        yield return new WaitForEndOfFrame();
        SmaADVideoPlugin.Instance.Initialize(SmaAdZoneId, SmaAdUserId, SmaAdSkipFlag);
    }

    void SmaAdVideoInitSuccess()
    {
        Debug.Log("SmaAdVideo onSmaAdVideoInitSuccess SmaAdInitCnt: " + SmaAdInitCnt);
    }

    void SmaAdVideoInitFail()
    {
        Debug.Log("SmaAdVideo onSmaAdVideoInitFail SmaAdInitCnt: " + SmaAdInitCnt);
        
        // Retries while the counter is below 10. The counter goes from 0 to 10, so there are at
        // most ten retries after the first attempt, eleven calls in total.
        if(SmaAdInitCnt < 10)
        {
            SmaAdInitCnt++;
            SmaADVideoPlugin.Instance.Initialize(SmaAdZoneId, SmaAdUserId, SmaAdSkipFlag);
        }
        
    }

    void SmaAdVideoReady()
    {
        // SmaAdCanPlay is refreshed from the SDK for the stored zone each time a video reports
        // ready.
        SmaAdCanPlay = SmaADVideoPlugin.Instance.CanPlayVideo(SmaAdZoneId);
        Debug.Log("SmaAdVideoReady: " + SmaAdCanPlay);
    }

    void SmaAdVideoPlayComplete(string pay)
    {
        Debug.Log("SmaAdVideoPlayComplete pay: " + pay);
        // After each completed play, Initialize runs again with the same stored zone, user and
        // skip values.
        SmaADVideoPlugin.Instance.Initialize(SmaAdZoneId, SmaAdUserId, SmaAdSkipFlag);
    }

    void SmaAdVideoStart()
    {
        Debug.Log("SmaAdVideoStart");
    }

    void SmaAdVideoStop()
    {
        Debug.Log("SmaAdVideoStop");
        // Stopping playback counts as no reward. Closing the end card, handled below, grants it.
        StartScene.GetComponent<StartMng>().RewardCtr(false);
    }

    void SmaAdVideoPlayError(int errorCode)
    {
        // The error code is used directly as an index, so only codes 0 to 7 have names; for
        // example, 2 logs ERROR_NO_NETWORK_CONNECTION.
        string[] errorCodeStr = { "ERROR_UNKNOWN", 
            "ERROR_INVALID_INIT_PARAM", 
            "ERROR_NO_NETWORK_CONNECTION", 
            "ERROR_FAILED_TO_START", 
            "ERROR_FAILED_TO_PLAY", 
            "ERROR_NO_VIDEO_FILE", 
            "ERROR_INVALID_API_PARAM",
            "ERROR_NOT_FOUND_AD"};

        Debug.Log("SmaAdVideo SmaAdVideoPlayError(" + errorCode + "): " + errorCodeStr[errorCode]);
        // Every error, whatever its code, passes control to FreeStoneCtr on StartMng.
        StartScene.GetComponent<StartMng>().FreeStoneCtr();
    }

    void SmaAdVideoCloseEndCard()
    {
        StartScene.GetComponent<StartMng>().RewardCtr(true);
    }

    private void UnityAdsInit()
    {
        // Precaching is enabled before Initialize. Supported platforms other than Android and iOS
        // use the iOS game ID.
        if (Advertisement.isSupported)
        {
            // Advertisement.isSupported checks if the current platform is supported; currently, Android, iOS, Windows Phone 8.1 and Windows 10.
            Advertisement.allowPrecache = true;
            if (Application.platform == RuntimePlatform.Android)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_ANDROID_GAME_ID");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_IOS_GAME_ID");
            }
            else
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_IOS_GAME_ID");
            }
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }


    private void ChartBoostInit()
    {
        // cache Rewarded Video before User clicks Rewarded Video button
        Chartboost.cacheRewardedVideo(CBLocation.locationFromName("RewardVideo"));

        // cache Interstitial before calling [ShowAds]
        Chartboost.cacheInterstitial(CBLocation.locationFromName("Image"));

        Chartboost.cacheInterstitial(CBLocation.locationFromName("Video"));

        //// Begin event registration ////
        // Begin listening for Rewarded Video click events.
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;

        // Begin listening for Interstitial click events.
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
    }

    private void didCacheRewardedVideo(CBLocation location)
    {
        Debug.Log("CB didCacheRewardedVideo. location: " + location);
    }
    private void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        Debug.Log("CB didFailToLoadRewardedVideo. location: " + location + "  error" + error);
    }

    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        Debug.Log("CB didCompleteRewardedVideo. location: " + location + "  reward: " + reward);
        // A completed rewarded video grants the reward, and a dismissed one reports false. Closing
        // is subscribed but does nothing.
        StartScene.GetComponent<StartMng>().RewardCtr(true);
    }
    private void didDismissRewardedVideo(CBLocation location)
    {
        StartScene.GetComponent<StartMng>().RewardCtr(false);
    }
    private void didCloseRewardedVideo(CBLocation location)
    {
    }

    private void didCacheInterstitial(CBLocation location)
    {
        Debug.Log("CB didCacheInterstitial. location: " + location);
    }
    private void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        Debug.Log("CB didFailToLoadInterstitial. location: " + location + "  error" + error);
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, the Escape key code receives the back button, so pressing back anywhere
            // quits the app.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }

    void OnApplicationQuit()
    {
        //テンポラリに保存したスクショを削除
        string imagePath = (Application.temporaryCachePath + "/screenshotP.png");
        // Both temporary screenshots are deleted. File.Delete does not throw when a file is
        // already missing.
        File.Delete(imagePath);

        string imagePath2 = (Application.temporaryCachePath + "/screenshotR.png");
        File.Delete(imagePath2);

        // The three ADG units are finished first. Then every handler added in SmaAdVideoInit and
        // ChartBoostInit is removed, matching those subscriptions one for one.
        ADGUnitySDK_BN.finishADG();
        ADGUnitySDK_RC.finishADG();
        ADGUnitySDK_IS.finishADG();

        //SmartADVideo
        SmaADVideoPlugin.OnInitialize -= SmaAdVideoInitSuccess;
        SmaADVideoPlugin.OnFailedInitialize -= SmaAdVideoInitFail;
        SmaADVideoPlugin.OnCloseEndCard -= SmaAdVideoCloseEndCard;
        SmaADVideoPlugin.OnCompltePlayVideo -= SmaAdVideoPlayComplete;
        SmaADVideoPlugin.OnReadyVideo -= SmaAdVideoReady;
        SmaADVideoPlugin.OnSmaADVideoError -= SmaAdVideoPlayError;
        SmaADVideoPlugin.OnStartPlayVideo -= SmaAdVideoStart;
        SmaADVideoPlugin.OnStopPlayVideo -= SmaAdVideoStop;

        //ChartBoost-RewardedVideo
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;

        //ChartBoost-Interstitial
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
    }

    void OnApplicationPause(bool isPaused)
    {
        // Forwards the pause state so the video SDK pauses while the app is in the background and
        // resumes on return.
        if (isPaused)
        {
            SmaADVideoPlugin.Instance.OnPause();
        }
        else
        {
            SmaADVideoPlugin.Instance.OnResume();
        }
    }
}
