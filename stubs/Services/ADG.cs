// Stand-in for the ADG ad SDK (AdGen): banner, rectangle and interstitial; each call prints what it
// was asked, with the Android location ID (the build these scripts target).

// The banner and the rectangle: each closed type keeps its own settings.
public class ADGUnitySDK_View<T>
{
	public static string AndroidLocationID;
	public static string IOSLocationID;
	public static string AdType;
	public static float Scale;
	public static int Width;
	public static int Height;
	public static bool IsIOSEasyPosition;
	public static string Horizontal;
	public static string Vertical;

	static string Kind => typeof(T) == typeof(ADGUnitySDK_BN) ? "ADG banner: " : "ADG rectangle: ";

	// As in the SDK, init creates the view and shows it.
	public static void initADG()
	{
		UnityEngine.Debug.Log(Kind + "init " + AndroidLocationID + " (" + AdType + ", " + Horizontal + " " + Vertical + ")");
	}

	public static void showADG()
	{
		UnityEngine.Debug.Log(Kind + "show");
	}

	public static void hideADG()
	{
		UnityEngine.Debug.Log(Kind + "hide");
	}

	public static void finishADG()
	{
		UnityEngine.Debug.Log(Kind + "finish");
	}
}

public class ADGUnitySDK_BN : ADGUnitySDK_View<ADGUnitySDK_BN> { }

public class ADGUnitySDK_RC : ADGUnitySDK_View<ADGUnitySDK_RC> { }

public static class ADGUnitySDK_IS
{
	public static string AndroidInterLocationID;
	public static string IOSInterLocationID;
	public static int BackgroundType;
	public static int CloseButtonType;
	public static int Span;
	public static bool IsPercentage;
	public static bool IsPreventAccidentClick;

	public static void initInterADG()
	{
		UnityEngine.Debug.Log("ADG interstitial: init " + AndroidInterLocationID);
	}

	public static void loadInterADG()
	{
		UnityEngine.Debug.Log("ADG interstitial: load");
	}

	public static void showInterADG()
	{
		UnityEngine.Debug.Log("ADG interstitial: show");
	}

	public static void finishADG()
	{
		UnityEngine.Debug.Log("ADG interstitial: finish");
	}
}
