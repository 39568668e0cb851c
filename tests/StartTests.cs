/*
 * Runs the game from an empty save and then again after editing saved values, checking the startup
 * log, the start screen and what is read back. The first run has to write its defaults before Edit
 * changes them, so the second run sees both generated and edited entries.
 */
using Xunit;

// The first launch and a launch with saved data.
public class StartTests
{
	[Fact]
	public void FirstLaunchWritesDefaultsSetsUpAndFadesIntoTheStartScreen()
	{
		var g = new Game();
		g.Run("wait 5", "show StartScene", "show StartBtn", "show MainBgm", "show LoadScreen");
		Assert.Contains("Analytics: appview 天國への階段_And_1.0.1 | StartUp", g.Output);
		Assert.Contains("login: True", g.Output);
		Assert.Contains("imobileSdkAdsSpotDidReady", g.Output);
		Assert.Contains("SmaAdVideoReady: True", g.Output);
		// The failed ad check is part of the expected log, not a failure of the test.
		Assert.Contains("AdChecker Failed", g.Output);
		Assert.Contains("ADG banner: init", g.Output);
		Assert.Contains("active=True", g.Show("StartScene"));
		Assert.Contains("collider=on", g.Show("StartBtn"));
		Assert.Contains("sound=playing clip=MainBgm volume=1.00", g.Show("MainBgm"));
		Assert.Contains("active=False", g.Show("LoadScreen"));
		var p = g.Prefs;
		// The generated id is five lowercase letters followed by eight digits.
		Assert.Matches("^[a-z]{5}[0-9]{8}$", p["setUUIDmock"]);
		Assert.Equal("True", p["setMusicFlag"]);
		Assert.Equal("False", p["setRecFlag"]);
		Assert.Equal("English", p["setLanguage"]);
		Assert.Equal("0", p["recStoneCnt"]);
		// The open flags start with the first two entries set, and recStageLv7 shows a stage's
		// three clear marks all starting as not.
		Assert.Equal("true,true,false,false,false,false,false,false", p["setStageOpen"]);
		Assert.Equal("not,not,not", p["recStageLv7"]);
		Assert.DoesNotContain("Exception", g.Output);
	}

	[Fact]
	public void ASecondLaunchReadsTheSavedSettingsStonesUnlocksAndCharacterBack()
	{
		var g = new Game();
		g.Run("wait 3");
		string id = g.Prefs["setUUIDmock"];
		g.Edit("recStoneCnt", "i:250");
		g.Edit("setCharaBodyOpen", "s:True,False,True,False,False,False");
		g.Edit("setCharaBody", "i:2");
		g.Edit("setLanguage", "s:Japanese");
		g.Edit("setStageOpen", "s:True,True,True,False,False,False,False,False");
		g.Run("wait 5", "show StoneDig0", "show StoneDig1", "show StoneDig2", "show CharaStart",
			"tap StartBtn", "tap SlctBtn2", "show SelectTitle", "show UnlockBtn", "show PlayBtn");
		// The id from the first run survives the second, so the later launch reuses the saved id
		// instead of making a new one.
		Assert.Equal(id, g.Prefs["setUUIDmock"]);
		// Digit 0 is the ones place: 250 shows 0, 5 and 2 from StoneDig0 to StoneDig2.
		Assert.Contains("sprite=Num0", g.Show("StoneDig0"));
		Assert.Contains("sprite=Num5", g.Show("StoneDig1"));
		Assert.Contains("sprite=Num2", g.Show("StoneDig2"));
		Assert.Contains("sprite=CharaBody2", g.Show("CharaStart"));
		// The Japanese language setting changes the stage 2 title text.
		Assert.Contains("前奏曲", g.Show("SelectTitle"));
		// Stage 2 is open in the edited flags, so its unlock button is hidden and Play stays
		// usable.
		Assert.Contains("active=False", g.Show("UnlockBtn"));
		Assert.Contains("collider=on", g.Show("PlayBtn"));
	}
}
