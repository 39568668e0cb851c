using UnityEngine;

using GoogleMobileAds.Api;

public class AdMobManager : MonoBehaviour
{
	public string Android_Banner;
	public string Android_Rectangle;
	public string Android_Interstitial;
	public string Android_VideoReward;
	public string ios_Banner;
	public string ios_Rectangle;
	public string ios_Interstitial;
	public string ios_VideoReward;
	
	private BannerView bannerView;
	private BannerView rectView;
	private AdRequest request;
	
	/// <summary>
	/// This is static and replaced on every request, so other classes always reach the most
	/// recently loaded interstitial.
	/// </summary>
	public static InterstitialAd interstitial;
	private bool is_close_interstitial = false;
	
	public static bool BannerInit;
	public static bool RectInit;
	/// <summary>
	/// Banner and rectangle share this one flag, so it holds whichever Show or Hide call ran last.
	/// </summary>
	private bool hideFlag;
	
	private void Awake ()
	{
		BannerInit = false;
		RectInit = false;
		hideFlag = false;
	}
	
	/// <summary>
	/// バナー広告初期化
	/// </summary>
	public void RequestBanner()
	{
		//iOSの場合はiOSのID、それ以外はAndroidのID
		string AdId = Application.platform == RuntimePlatform.IPhonePlayer ? ios_Banner : Android_Banner;
		
		// Create a 320x50 banner at the bottom of the screen.
		bannerView = new BannerView(AdId, AdSize.Banner, AdPosition.Bottom);
		
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		
		// Load the banner with the request.
		bannerView.LoadAd(request);
		
		// Called when an ad request failed to load.
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		// This is set as soon as loading starts, not on success. HandleAdFailedToLoad sets it back
		// to false, so true means "requested and no failure reported yet".
		BannerInit = true;
	}
	
	/// <summary>
	/// 矩形広告初期化
	/// </summary>
	public void RequestRect()
	{
		//iOSの場合はiOSのID、それ以外はAndroidのID
		string AdId = Application.platform == RuntimePlatform.IPhonePlayer ? ios_Rectangle : Android_Rectangle;
		
		// Create a medium rectangle at the bottom of the screen.
		rectView = new BannerView(AdId, AdSize.MediumRectangle, AdPosition.Bottom);
		
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		
		// Load the banner with the request.
		rectView.LoadAd(request);
		
		// Called when an ad request failed to load.
		rectView.OnAdFailedToLoad += HandleRectAdFailedToLoad;
		RectInit = true;
	}
	
	// バナー広告の読み込み完了時に通知を受けるようにするメソッド
	public void HandleBannerAdLoaded(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleBannerAdLoaded: " + args.Message);
	}
	
	// 矩形広告の読み込み完了時に通知を受けるようにするメソッド
	public void HandleRectAdLoaded(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleRectAdLoaded: " + args.Message);
	}
	
	// バナー広告の読み込み失敗時に通知を受けるようにするメソッド
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("Ad Failed to load: " + args.Message);
		BannerInit = false;
	}
	
	// 矩形広告の読み込み失敗時に通知を受けるようにするメソッド
	public void HandleRectAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("Ad Failed to load: " + args.Message);
		RectInit = false;
	}
	
	/// <summary>
	/// AdMobバナー表示処理
	/// </summary>
	public void ShowBannar()
	{ 
		// bannerView is only assigned in RequestBanner, so Show, Hide and Destroy need that call
		// first.
		bannerView.Show();
		hideFlag = false;
	}
	
	/// <summary>
	/// AdMob矩形表示処理
	/// </summary>
	public void ShowRect()
	{ 
		// rectView is only assigned in RequestRect, so the rectangle methods need that call first.
		rectView.Show();
		hideFlag = false;
	}
	
	/// <summary>
	/// AdMobバナー非表示処理
	/// </summary>
	public void HideBannar()
	{ 
		bannerView.Hide();
		hideFlag = true;
	}
	
	/// <summary>
	/// AdMob矩形非表示処理
	/// </summary>
	public void HideRect()
	{ 
		rectView.Hide();
		hideFlag = true;
	}
	
	/// <summary>
	/// AdMobバナー破棄
	/// </summary>
	public void DestroyBannar()
	{ 
		bannerView.Destroy();
	}
	
	/// <summary>
	/// AdMob矩形破棄
	/// </summary>
	public void DestroyRect()
	{ 
		rectView.Destroy();
	}
	
	/// <summary>
	/// AdMobインタースティシャル初期化
	/// </summary>
	public void RequestInterstitial()
	{
		//iOSの場合はiOSのID、それ以外はAndroidのID
		string AdId = Application.platform == RuntimePlatform.IPhonePlayer ? ios_Interstitial : Android_Interstitial;
		
		// On the first call there is nothing to destroy. After a close, the shown ad is destroyed
		// before a new one replaces the reference.
		if(is_close_interstitial){
			interstitial.Destroy();
		}
		
		interstitial = new InterstitialAd(AdId);
		// Create an empty ad request.
		request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
		// Called when the interstitial closes.
		interstitial.OnAdClosed += HandleAdClosed;
		
		is_close_interstitial = false;
	}
	
	private void HandleAdClosed(object sender, System.EventArgs e)
	{
		// The flag must be set before re-requesting so the closed ad is destroyed. Each close
		// loads a fresh interstitial at once.
		is_close_interstitial = true;
		RequestInterstitial();
	}
}
