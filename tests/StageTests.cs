/*
 * Drives the game through scripted taps and waits from seeded saved values, then checks captured
 * snapshots of the stage select: titles, the stage 1 records and clear marks, the unlock button
 * and its shortage notice, and the stones spent on an unlock. Seed values carry a type prefix, i:
 * for integers and s: for strings, and are in place before the run starts.
 */
using Xunit;

// The stage select and unlocking a stage.
public class StageTests
{
	[Fact]
	public void StageSelectShowsTitleRecordsClearMarksAndLockThenGoesBack()
	{
		// Records are seeded for stage 1 only, and its three clear flags read clear, not, clear,
		// so only the middle mark should be hidden.
		var g = new Game().Seed("recStageStep1=i:120", "recStageTurn1=i:30", "recStagePlay1=i:2", "recStageLv1=s:clear,not,clear");
		g.Run("wait 5", "tap StartBtn", "show MainMenu", "show SelectTitle",
			"tap SlctBtn1", "show SelectTitle", "show SelectRecord", "show ClearMark0", "show ClearMark1", "show ClearMark2", "show UnlockBtn",
			"tap SlctBtn2", "show UnlockBtn", "show UnlockShort", "show PlayBtn",
			"tap BackBtn", "show MainMenu", "show SelectMenu");
		// Shows gives each snapshot of a name in the order its show steps ran, while Show gives
		// the latest, so this first MainMenu snapshot is taken under the select screen and the one
		// checked later comes after BackBtn.
		Assert.Contains("active=False", g.Shows("MainMenu")[0]);
		Assert.Contains("Symphony No.40", g.Shows("SelectTitle")[0]);
		Assert.Contains("Pomp and Circumstance", g.Shows("SelectTitle")[1]);
		// Each record is padded to five digits, so 120 steps appear as 00120, and the backslash-n
		// pairs are matched literally in the captured text.
		Assert.Contains("Step：00120\\nTurn：00030\\nPlay：00002", g.Show("SelectRecord"));
		Assert.Contains("renderer=on", g.Show("ClearMark0"));
		Assert.Contains("renderer=off", g.Show("ClearMark1"));
		Assert.Contains("renderer=on", g.Show("ClearMark2"));
		Assert.Contains("active=False", g.Shows("UnlockBtn")[0]);
		// Stage 2 is locked and no stones are saved: the unlock shows, covered, and Play is off.
		Assert.Contains("active=True", g.Shows("UnlockBtn")[1]);
		Assert.Contains("collider=off", g.Shows("UnlockBtn")[1]);
		Assert.Contains("active=True", g.Show("UnlockShort"));
		Assert.Contains("collider=off", g.Show("PlayBtn"));
		Assert.Contains("active=True", g.Show("MainMenu"));
		Assert.Contains("active=False", g.Show("SelectMenu"));
	}

	[Fact]
	public void UnlockingAStageTakesItsPriceAndIsBlockedWhileStonesAreShort()
	{
		// With 150 stones, stage 2 can be bought and stage 3 then cannot.
		var g = new Game().Seed("recStoneCnt=i:150");
		g.Run("wait 5", "tap StartBtn", "tap SlctBtn2", "show UnlockShort", "tap UnlockBtn", "show UnlockBtn", "show PlayBtn",
			"tap SlctBtn3", "show UnlockBtn", "show UnlockShort", "tap UnlockBtn", "tap UnlockShort",
			"tap SlctBtn1", "tap PlayBtn", "wait 5", "show GameScene");
		Assert.Contains("active=False", g.Shows("UnlockShort")[0]);
		Assert.Contains("active=False", g.Shows("UnlockBtn")[0]);
		Assert.Contains("collider=on", g.Show("PlayBtn"));
		Assert.Contains("collider=off", g.Shows("UnlockBtn")[1]);
		Assert.Contains("active=True", g.Shows("UnlockShort")[1]);
		// One unlock took 150 down to 50, so stage 2 cost 100, and the stage 3 tap, made while
		// that button's collider was off, spent nothing.
		Assert.Equal("50", g.Prefs["recStoneCnt"]);
		// The flags are written back capitalised, unlike the lowercase defaults, and only the
		// third entry differs from the default true,true,false start.
		Assert.Equal("True,True,True,False,False,False,False,False", g.Prefs["setStageOpen"]);
		// Choosing an open stage after that lifts the lock's cover off Play.
		Assert.Contains("active=True", g.Show("GameScene"));
	}
}
