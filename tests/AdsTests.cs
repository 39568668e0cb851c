using System.IO;
using System.Linq;
using Xunit;

// The ads with and without the studio server (none after NoAds: ShopTests), and
// quitting with the back key.
public class AdsTests
{
	static int Count(string text, string part) => text.Split(part).Length - 1;

	static string[] Plays(int n)
	{
		var cmds = Climb.Start(0);
		for (int i = 0; i < n; i++) cmds.AddRange(i == 0 ? new[] { "wait 10" } : new[] { "tap RetryBtn", "wait 5", "tap TapPoint", "wait 10" });
		return cmds.ToArray();
	}

	[Fact]
	public void TheServerAnswersSetTheAreaAdsAndRatesAndInterstitialsComeEveryInstWaitCntResults()
	{
		var g = new Game().WithServer("JP", t => t.Replace("\"StoneRate0\": \"20\"", "\"StoneRate0\": \"1\""));
		g.Run(Plays(4));
		Assert.Contains("country_code: JP", g.Output);
		Assert.Contains("AdMob banner: load", g.Output);
		Assert.DoesNotContain("ADG banner: init", g.Output);
		// InstWaitCnt 2: shown at the first result, then counted past for three.
		Assert.Equal(2, Count(g.Output, "AdMob interstitial: show"));
		Assert.Equal(1, Count(g.Output, "AdMob banner: load YOUR_ADMOB_ANDROID_RECT_ID"));
		Assert.Equal(3, Count(g.Output, "AdMob banner: show YOUR_ADMOB_ANDROID_RECT_ID"));
		Assert.Equal(4, Count(g.Output, "SessionM: log action 1Day1Play"));
		// StoneRate0 1: a stone on every Easy step but the first, eight a run before the miss.
		Assert.Equal("32", g.Prefs["recStoneCnt"]);
		// Without AdMob, the Japanese ratio table picks the interstitial network, and ADG shows the rest.
		var adg = new Game().WithServer("JP", t => t.Replace("\"AndAdMobFlag\": \"True\"", "\"AndAdMobFlag\": \"False\"").Replace("\"AdGen\"", "\"imobile\""));
		adg.Run(Plays(1));
		Assert.Contains("ADG banner: init", adg.Output);
		Assert.Contains("i-mobile: show", adg.Output);
		Assert.Contains("ADG rectangle: init", adg.Output);
		// A country reply without the code, or settings without one key, still open the start screen.
		var noCode = new Game().WithServer("");
		noCode.Run("wait 5", "show StartBtn");
		Assert.Contains("AdMob banner: load", noCode.Output);
		Assert.Contains("StartBtn: active=True", noCode.Output);
		var noKey = new Game().WithServer("JP", t => t.Replace("\"AndVideoJp3\": \"SmaAd\",", ""));
		noKey.Run("wait 5", "tap FreeStoneBtn", "wait 3", "show StartBtn");
		Assert.Contains("StartBtn: active=True", noKey.Output);
		Assert.Equal("3", noKey.Prefs["recStoneCnt"]);
	}

	[Fact]
	public void OfflineTheDefaultsShowADGAndChartboost()
	{
		var g = new Game();
		g.Run(Plays(1));
		Assert.Contains("ADG banner: init", g.Output);
		Assert.Contains("Chartboost: show interstitial Image", g.Output);
		Assert.Contains("ADG rectangle: init", g.Output);
	}

	[Fact]
	public void TheBackKeyQuitsAfterCleaningUpAndPauseReachesTheVideoPlugin()
	{
		var g = new Game();
		Directory.CreateDirectory(Path.Combine(g.Dir, "cache"));
		File.WriteAllText(Path.Combine(g.Dir, "cache", "screenshotP.png"), "");
		File.WriteAllText(Path.Combine(g.Dir, "cache", "screenshotR.png"), "");
		g.Run("wait 5", "pause", "resume", "tap FreeStoneBtn", "key escape", "show StartBtn");
		Assert.Contains("SmaAD video: pause", g.Output);
		Assert.Contains("SmaAD video: resume", g.Output);
		Assert.False(File.Exists(Path.Combine(g.Dir, "cache", "screenshotP.png")));
		Assert.False(File.Exists(Path.Combine(g.Dir, "cache", "screenshotR.png")));
		Assert.Contains("ADG banner: finish", g.Output);
		Assert.Contains("ADG rectangle: finish", g.Output);
		Assert.Contains("ADG interstitial: finish", g.Output);
		Assert.DoesNotContain("> show StartBtn", g.Output);	// the player ended with the key
		Assert.Equal("3", g.Prefs["recStoneCnt"]);			// saved on quitting
	}
}
