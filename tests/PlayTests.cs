/*
 * Builds tap schedules in-process from GmStageData's tables and DataMng's tempos, runs the player
 * with them, and checks the state text, the character's position and the per-stage prefs.
 * GmStageData.Init must run before the Easy, Normal or Hard tables are read. Climb taps only where
 * the path changes direction. A run with no taps after the start shows the miss, and paths onto
 * Normal or Hard check the level name shown.
 */
using System.Linq;
using Xunit;

// The climb, its clear and miss, and the Normal and Hard branches.
[Collection("GmStageData")]	// reads GmStageData, which the in-process shop test's game also sets
public class PlayTests
{
	/// <summary>
	/// Eight open entries, one for each stage the theory starts.
	/// </summary>
	const string AllOpen = "setStageOpen=s:true,true,true,true,true,true,true,true";

	[Theory]
	[InlineData(0)] [InlineData(1)] [InlineData(2)] [InlineData(3)]
	[InlineData(4)] [InlineData(5)] [InlineData(6)] [InlineData(7)]
	public void EveryStageBuildsAndIsClearedByTappingBeforeEachTurnOfItsEasyTable(int stage)
	{
		GmStageData.Init(stage);
		var easy = Climb.Column(GmStageData.Easy);
		int bpm = DataMng.BPM[stage];
		var taps = Climb.Taps(easy, bpm);
		var g = new Game().Seed(AllOpen);
		var cmds = Climb.Start(stage);
		cmds.AddRange(taps);
		// Waits for the climb's length plus six seconds: rows times 60 / bpm. For example, 32 rows
		// at 120 bpm give 16 s, so the wait is 22 s.
		cmds.AddRange(new[] { Game.Wait(easy.Count * 60.0 / bpm + 6), "show StateTxt", "show PerDig2", "show Chara" });
		g.Run(cmds);
		// Taps returns a wait and a tap for each turn, so half its count is the number of turns.
		int turns = taps.Count / 2;
		Assert.Equal(GmStageData.Bar * 4, easy.Count);
		Assert.Contains($"EASY</color>\\nStep：{easy.Count:D5}\\nTurn：{turns:D5}", g.Show("StateTxt"));
		Assert.Contains("sprite=PerNum1", g.Show("PerDig2"));	// 100%
		Assert.Contains("position=(0.00, 5.69", g.Show("Chara"));	// risen to the top
		var p = g.Prefs;
		Assert.Equal("clear,not,not", p["recStageLv" + stage]);
		Assert.Equal(easy.Count.ToString(), p["recStageStep" + stage]);
		Assert.Equal(turns.ToString(), p["recStageTurn" + stage]);
		Assert.Equal("1", p["recStagePlay" + stage]);
		Assert.Equal(easy.Count.ToString(), p["recTotalStep"]);
		Assert.Contains($"Social: report {easy.Count} to YOUR_STEP_LEADERBOARD_ID", g.Output);
		Assert.DoesNotContain("Exception", g.Output);
	}

	[Fact]
	public void LeavingOutANeededTapDropsTheCharacterAndStillCountsThePlay()
	{
		var g = new Game();
		var cmds = Climb.Start(0);
		cmds.AddRange(new[] { "wait 10", "show StateTxt", "show Chara", "show ResultBoard" });
		g.Run(cmds);
		// Stage 0 runs right for eight rows, then turns: without a tap the ninth step is missed.
		Assert.Contains("EASY</color>\\nStep：00009\\nTurn：00000", g.Show("StateTxt"));
		Assert.Contains("active=True", g.Show("ResultBoard"));
		// The position text reads (x, y, z). Splitting at '(' and then at ',' gives y, and a value
		// below -5 means the character fell.
		Assert.True(float.Parse(g.Show("Chara").Split('(')[1].Split(',')[1]) < -5);
		Assert.Equal("not,not,not", g.Prefs["recStageLv0"]);
		Assert.Equal("1", g.Prefs["recStagePlay0"]);
		Assert.Equal("9", g.Prefs["recTotalStep"]);
	}

	[Theory]
	[InlineData(1, "NORMAL")]
	[InlineData(2, "HARD")]
	public void SteppingOntoTheNormalOrHardPathRaisesTheLevel(int level, string shown)
	{
		GmStageData.Init(0);
		int[,] easy = GmStageData.Easy, normal = GmStageData.Normal, hard = GmStageData.Hard;
		int nRow = normal[0, 1], hRow = hard[0, 1];
		// Easy up to the row before Normal starts, then the other way onto Normal's first step.
		var path = Climb.Column(easy).Take(nRow / 2).ToList();
		if (level == 1)
			path.AddRange(Climb.Path(normal, normal[0, 0], nRow, nRow + 12, x => true));
		else
		{
			// For Hard, the Normal part stops at hRow - 2 on a column next to Hard's first step,
			// so the next step can move onto it. Each +12 asks for six more rows.
			path.AddRange(Climb.Path(normal, normal[0, 0], nRow, hRow - 2, x => System.Math.Abs(x - hard[0, 0]) == 1));
			path.AddRange(Climb.Path(hard, hard[0, 0], hRow, hRow + 12, x => true));
		}
		var g = new Game();
		var cmds = Climb.Start(0);
		cmds.AddRange(Climb.Taps(path, DataMng.BPM[0]));
		cmds.AddRange(new[] { "wait 20", "show StateTxt" });
		g.Run(cmds);
		Assert.Contains(shown + "</color>", g.Show("StateTxt"));
		// Reaching Normal or Hard without a clear still saves no level for the stage.
		Assert.Equal("not,not,not", g.Prefs["recStageLv0"]);
	}
}
