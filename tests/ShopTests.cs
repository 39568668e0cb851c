/*
 * Two tests drive the shop. The first runs the player in a separate process: every product tap
 * reaches the store, each fails with a dialog, and no prefs change. The second runs Program.Run
 * inside the test process with StoreStandIn.AnswerPaid set, so purchases succeed. It then checks
 * the granted items and that ads are absent from the following game. AnswerPaid and Console.Out
 * are shared by the whole process, so the finally block must restore both.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

// The shop. The store answers unpaid; only this test's own call makes it pay.
[Collection("GmStageData")]	// the shop test runs the game in this process, which sets GmStageData
public class ShopTests
{
	[Fact]
	public void EveryProductGoesToTheStoreWhichDeclinesAndNothingIsGranted()
	{
		var g = new Game();
		g.Run("wait 5", "tap ShopBtn", "tap ShopStone0", "tap ShopStone1", "tap ShopStone2", "tap ShopStone3", "tap ShopStone4", "show ShopLoading",
			"tap ShopNoAds", "show ShopLoading", "wait 6", "show ShopLoading", "tap ShopComp", "wait 6", "show ShopLoading");
		// Five stone taps plus the NoAds and Comp taps give seven failures.
		Assert.Equal(5 + 2, g.Output.Split("OnPurchaseFailed").Length - 1);
		Assert.Equal(7, g.Output.Split("Dialog: 決済に失敗しました").Length - 1);
		Assert.Equal(2, g.Output.Split("OnTransactionsRestored: True").Length - 1);
		// Index 1 is the show taken right after tapping ShopNoAds, while the restore is still
		// running.
		Assert.All(g.Shows("ShopLoading").Where((s, i) => i != 1), s => Assert.Contains("active=False", s));
		Assert.Contains("active=True", g.Shows("ShopLoading")[1]);	// while the restore runs
		var p = g.Prefs;
		Assert.Equal("0", p["recStoneCnt"]);
		Assert.Equal("False", p["setNoAdsFlag"]);
		Assert.Equal("False", p["setCompFlag"]);
	}

	[Fact]
	public void APaidAnswerGrantsStonesNoAdsWithoutAdsAndComp()
	{
		var g = new Game();
		// Game.Run is not used here, so the in-process player needs this variable to load and save
		// prefs in g.Dir, which g.Prefs reads later.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", g.Dir);	// the player runs in this process
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		StoreStandIn.AnswerPaid = true;
		try
		{
			Program.Run(new StringReader(string.Join("\n", "wait 5", "tap ShopBtn", "tap ShopStone1", "show StoneDig2",
				"tap ShopNoAds", "wait 6", "tap ShopComp", "show ShopStone0", "show ShopComp", "show StoneDig4",
				"tap CloseBtn", "tap StartBtn", "tap PlayBtn", "wait 5", "tap TapPoint", "wait 10", "show StateTxt")));
		}
		finally
		{
			StoreStandIn.AnswerPaid = false;
			Console.SetOut(console);
		}
		g.Output = output.ToString();
		Assert.Contains("sprite=Num3", g.Show("StoneDig2"));	// 300 stones
		Assert.Contains("ADG banner: hide", g.Output);
		Assert.Contains("collider=off", g.Show("ShopStone0"));
		Assert.Contains("collider=off", g.Show("ShopComp"));
		Assert.Contains("sprite=Num9", g.Show("StoneDig4"));
		// After NoAds no banner, interstitial or rectangle comes with the game and its result.
		string game = g.Output.Substring(g.Output.IndexOf("> tap CloseBtn"));
		Assert.Contains("Step：00009", g.Show("StateTxt"));
		Assert.DoesNotContain("banner: init", game);
		Assert.DoesNotContain("interstitial: show", game);
		Assert.DoesNotContain("rectangle: init", game);
		Assert.DoesNotContain("Chartboost: show", game);
		var p = g.Prefs;
		Assert.Equal("99999", p["recStoneCnt"]);
		Assert.Equal("true", p["setNoAdsFlag"]);
		Assert.Equal("true", p["setCompFlag"]);
	}
}
