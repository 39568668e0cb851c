/*
 * Plays stage 0 with no taps, so the character misses at step 9, then uses the result buttons and
 * returns to the top. The seeded setRecFlag gives a recording to replay, and Retry makes a second
 * play, so the stage's play count reaches 2.
 */
using System.IO;
using Xunit;

// The result screen's Replay, Share, Retry and Top.
public class ResultTests
{
	[Fact]
	public void ReplayShareRetryAndTopFromTheResult()
	{
		var g = new Game().Seed("setRecFlag=s:True");
		var cmds = Climb.Start(0);
		cmds.AddRange(new[] { "wait 10", "show ReplayObj", "tap ReplayObj", "tap ShareBtn",
			"tap RetryBtn", "wait 5", "show ResultScene", "show TapToStart", "tap TapPoint", "wait 10", "show StateTxt",
			"tap TopBtn", "wait 3", "show StartScene", "show GameScene", "show SelectRecord" });
		g.Run(cmds);
		Assert.Contains("Everyplay: start recording", g.Output);
		Assert.Contains("active=True", g.Show("ReplayObj"));
		Assert.Contains("song=Symphony No.40", g.Output);
		Assert.Contains("Played \"Symphony No.40\" Easy Level! Step:9 Turn:0 Rate:", g.Output);
		// Share writes its screenshot at the root of the data folder.
		Assert.True(File.Exists(Path.Combine(g.Dir, "screenshotR.png")));
		Assert.Contains("active=False", g.Show("ResultScene"));
		Assert.Contains("active=True", g.Show("TapToStart"));
		Assert.Contains("Step：00009", g.Show("StateTxt"));
		Assert.Contains("active=True", g.Show("StartScene"));
		Assert.Contains("active=False", g.Show("GameScene"));
		Assert.Contains("Play：00002", g.Show("SelectRecord"));
		Assert.Equal("2", g.Prefs["recStagePlay0"]);
	}
}
