// Stand-in for the ADG ad SDK (AdGen): banner, rectangle and interstitial; each call prints what it
// was asked, with the Android location ID (the build these scripts target).

public static class ADGUnitySDK_BN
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

	// As in the SDK, init creates the banner and shows it.
	public static void initADG()
	{
		UnityEngine.Debug.Log("ADG banner: init " + AndroidLocationID + " (" + AdType + ", " + Horizontal + " " + Vertical + ")");
	}

	public static void showADG()
	{
		UnityEngine.Debug.Log("ADG banner: show");
	}

	public static void hideADG()
	{
		UnityEngine.Debug.Log("ADG banner: hide");
	}

	public static void finishADG()
	{
		UnityEngine.Debug.Log("ADG banner: finish");
	}
}

public static class ADGUnitySDK_RC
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

	// As in the SDK, init creates the rectangle and shows it.
	public static void initADG()
	{
		UnityEngine.Debug.Log("ADG rectangle: init " + AndroidLocationID + " (" + AdType + ", " + Horizontal + " " + Vertical + ")");
	}

	public static void showADG()
	{
		UnityEngine.Debug.Log("ADG rectangle: show");
	}

	public static void hideADG()
	{
		UnityEngine.Debug.Log("ADG rectangle: hide");
	}

	public static void finishADG()
	{
		UnityEngine.Debug.Log("ADG rectangle: finish");
	}
}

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
