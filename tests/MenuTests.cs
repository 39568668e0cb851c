using Xunit;

// Free stones from a reward video, and the main menu's links.
public class MenuTests
{
	[Fact]
	public void AFreeStoneVideoAddsTheRewardAndGivesUpAfterTenTriesWithoutVideos()
	{
		var g = new Game();
		g.Run("wait 5", "tap FreeStoneBtn", "show FreeStoneCover", "show StoneDig0");
		// Show gives the last line printed for a name, which here is the one shown after the tap.
		Assert.Contains("active=False", g.Show("FreeStoneCover"));
		Assert.Contains("sprite=Num3", g.Show("StoneDig0"));
		Assert.Equal("3", g.Prefs["recStoneCnt"]);
		// A ratio table naming a network with no video: ten more tries, then nothing is granted.
		var none = new Game().WithServer("US", t => t.Replace("\"Chartboost\"", "\"None\"").Replace("\"UnityAd\"", "\"None\""));
		none.Run("wait 5", "tap FreeStoneBtn", "show FreeStoneCover");
		Assert.Contains("FreeStoneCtr: no reward video after 10 tries", none.Output);
		Assert.Contains("active=False", none.Show("FreeStoneCover"));
		Assert.Equal("0", none.Prefs["recStoneCnt"]);
	}

	[Fact]
	public void MainMenuLinksOpenTheLeaderboardVideosOtherAppsAndRakutenInJapan()
	{
		var g = new Game();
		g.Run("wait 5", "tap RankBtn", "tap VideoBtn", "tap TelleVioBtn", "show RakutenBtn");
		Assert.Contains("Social: leaderboard", g.Output);
		Assert.Contains("Everyplay: show", g.Output);
		Assert.Contains("OpenURL: http://ad.gamestudio.example/applist/all.php?Name=StairwayHeaven", g.Output);
		Assert.Contains("active=False", g.Show("RakutenBtn"));
		var jp = new Game().WithServer("JP");
		// RakutenBtn is shown before it is tapped, so this line reflects the state the JP server
		// set, not the result of the tap.
		jp.Run("wait 5", "show RakutenBtn", "tap RakutenBtn");
		Assert.Contains("active=True", jp.Show("RakutenBtn"));
		Assert.Contains("SessionM: show portal", jp.Output);
	}
}
