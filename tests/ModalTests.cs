/*
 * Seeds prefs.txt with the unlocked items, palette and stones, drives the character, chest, help
 * and settings screens by tapping, and checks the show lines and the prefs left in the data
 * folder. Seed writes lines in the key=type:value form as they are, and Prefs drops the
 * two-character type prefix, so the checks compare bare values. Edit swaps one key between two
 * runs in the same folder, so the second launch finds the first run's saved data with only that
 * key replaced.
 */
using System.IO;
using Xunit;

// The character editor, the treasure chests, help and settings.
public class ModalTests
{
	[Fact]
	public void CharacterChoicesAreSavedAndTheCharacterRedrawnWhileLockedOnesStayOff()
	{
		// Only the true entries are unlocked: entries 0 and 1 of the body list, 0 and 2 of the
		// eyes and 0 and 3 of the parts. That makes Body2 and Eye4 locked, while Body1, Eye2 and
		// Parts3 can be chosen.
		var g = new Game().Seed("setCharaBodyOpen=s:true,true,false,false,false,false",
			"setCharaEyeOpen=s:true,false,true,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false",
			"setCharaPartsOpen=s:true,false,false,true,false,false,false,false,false,false,false,false,false,false,false,false",
			"setColorPalleteOpen=s:True");
		g.Run("wait 5", "tap CharaBtn", "show Body2", "tap Body1", "tap SlctBtn1", "show BodyList", "show Eye4",
			"tap Eye2", "tap SlctBtn2", "tap Parts3", "tap ColorBtn4", "show CharaStart", "show CharaModalPreview", "show Eye1(Clone)",
			"show Parts1_3(Clone)", "tap CloseBtn", "show CharaModal");
		Assert.Contains("renderer=off", g.Show("Body2"));
		Assert.Contains("collider=off", g.Show("Body2"));
		Assert.Contains("active=False", g.Show("BodyList"));
		Assert.Contains("collider=off", g.Show("Eye4"));
		Assert.Contains("sprite=CharaBody1", g.Show("CharaStart"));
		Assert.Contains("sprite=CharaBody1", g.Show("CharaModalPreview"));
		Assert.Contains("sprite=CharaEye2", g.Show("Eye1(Clone)"));
		Assert.Contains("color=FAE63C", g.Show("Parts1_3(Clone)"));
		Assert.Contains("active=False", g.Show("CharaModal"));
		// The ColorBtn choice made after a Parts tap is saved as setColorParts here, while the
		// palette test saves its ColorBtn5 tap as setColorBody.
		var p = g.Prefs;
		Assert.Equal("1", p["setCharaBody"]);
		Assert.Equal("2", p["setCharaEye"]);
		Assert.Equal("3", p["setCharaParts"]);
		Assert.Equal("4", p["setColorParts"]);
	}

	[Fact]
	public void ThePaletteUnlockTakesItsPriceAndIsCoveredWhileStonesAreShort()
	{
		// 150 stones are short of the unlock price. The second run starts from 250 and ends with
		// 50, so the price is 200, and here the tap leaves both the stones and the lock as they
		// were.
		var g = new Game().Seed("recStoneCnt=i:150");
		g.Run("wait 5", "tap CharaBtn", "show ColorUnlockCover", "tap ColorUnlockBtn", "show ColorUnlockBtn");
		Assert.Contains("active=True", g.Show("ColorUnlockCover"));
		Assert.Contains("active=True", g.Show("ColorUnlockBtn"));
		Assert.Equal("150", g.Prefs["recStoneCnt"]);
		Assert.Equal("False", g.Prefs["setColorPalleteOpen"]);
		// The first run saved setColorPalleteOpen as False, and Edit keeps that key while raising
		// the stones for the second launch.
		g.Edit("recStoneCnt", "i:250");
		g.Run("wait 5", "tap CharaBtn", "show ColorUnlockCover", "tap ColorUnlockBtn", "show ColorUnlockBtn", "tap ColorBtn5");
		Assert.Contains("active=False", g.Show("ColorUnlockCover"));
		Assert.Contains("active=False", g.Show("ColorUnlockBtn"));
		Assert.Equal("50", g.Prefs["recStoneCnt"]);
		Assert.Equal("True", g.Prefs["setColorPalleteOpen"]);
		Assert.Equal("5", g.Prefs["setColorBody"]);
	}

	[Fact]
	public void ATreasureChestUnlocksALockedItemThatBecomesSelectable()
	{
		// Twenty true entries. 16 * 5 - 1 = 79 characters keeps the first sixteen without the
		// trailing comma, so with the seeded body list the only locked item is body 4.
		string allOpen = "true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true";
		var g = new Game().Seed("recStoneCnt=i:100", "setCharaBodyOpen=s:true,true,true,true,false,true",
			"setCharaEyeOpen=s:" + allOpen, "setCharaPartsOpen=s:" + allOpen.Substring(0, 16 * 5 - 1));
		g.Run("wait 5", "tap CharaBtn", "tap TreasureBtn", "show TreasureOpenBtn1", "tap TreasureOpenBtn0",
			"show GetTxt", "show GetItem0", "show TreasureOpenBtn0", "tap CloseBtn", "show TreasureBtn", "tap Body4", "show CharaStart");
		// Six chests need six locked items and 300 stones.
		Assert.Contains("collider=off", g.Show("TreasureOpenBtn1"));
		Assert.Contains("text=\"Body4\"", g.Show("GetTxt"));
		Assert.Contains("sprite=CharaBody4", g.Show("GetItem0"));
		Assert.Contains("collider=off", g.Show("TreasureOpenBtn0"));
		Assert.Contains("active=True", g.Show("TreasureBtn"));
		Assert.Contains("sprite=CharaBody4", g.Show("CharaStart"));
		// 100 stones less one chest leaves 50. The chest opened body 4, which is then saved as
		// True and chosen by the tap on Body4.
		Assert.Equal("50", g.Prefs["recStoneCnt"]);
		Assert.Equal("True,True,True,True,True,True", g.Prefs["setCharaBodyOpen"]);
		Assert.Equal("4", g.Prefs["setCharaBody"]);
		// Short of stones, the one-chest button is off too.
		g.Edit("recStoneCnt", "i:30");
		// Relocking body 4 gives a chest an item to unlock again, so only the 30 stones, under the
		// 50 a chest costs, can turn the button off.
		g.Edit("setCharaBodyOpen", "s:True,True,True,True,False,True");
		g.Run("wait 5", "tap CharaBtn", "tap TreasureBtn", "show TreasureOpenBtn0");
		Assert.Contains("collider=off", g.Show("TreasureOpenBtn0"));
	}

	[Fact]
	public void HelpPagesMoveForwardAndBack()
	{
		var g = new Game();
		g.Run("wait 5", "tap HelpBtn", "show NextBtn", "show PrevBtn", "tap NextBtn", "wait 1", "show HelpPage0", "show HelpPage1",
			"show PrevBtn", "tap NextBtn", "wait 1", "show NextBtn", "show HelpPage2", "tap PrevBtn", "wait 1", "show HelpPage1", "show NextBtn");
		// Shows keeps every line in order. NextBtn's three lines are from page 0, from page 2
		// where it is off, and from back on page 1. The one-second waits let the page fades reach
		// alpha 0 or 1.
		Assert.Contains("active=True", g.Shows("NextBtn")[0]);
		Assert.Contains("active=False", g.Shows("PrevBtn")[0]);
		Assert.Contains("alpha=0.00", g.Show("HelpPage0"));
		Assert.Contains("alpha=1.00", g.Shows("HelpPage1")[0]);
		Assert.Contains("active=True", g.Shows("PrevBtn")[1]);
		Assert.Contains("active=False", g.Shows("NextBtn")[1]);
		Assert.Contains("alpha=1.00", g.Show("HelpPage2"));
		Assert.Contains("alpha=1.00", g.Shows("HelpPage1")[1]);
		Assert.Contains("active=True", g.Shows("NextBtn")[2]);
	}

	[Fact]
	public void SettingsSwitchMusicSoundRecordingAndLanguageAndOpenTheirLinks()
	{
		var g = new Game();
		// SettingBGM, SettingSound and SettingRec each flip their saved flag once, to False, False
		// and True. One SettingLang tap switches the setting sprite, the logo and the song title
		// on the stage list to Japanese.
		g.Run("wait 5", "tap SettingBtn", "show SettingFace", "show SettingRestore", "show SettingRec",
			"tap SettingBGM", "wait 2", "show MainBgm", "tap SettingSound", "wait 1", "tap SettingRec", "show MouseDown",
			"tap SettingLang", "show SettingText", "show TopLogo", "tap SettingReview", "tap SettingSupport", "tap Zenbetra",
			"tap CloseBtn", "tap StartBtn", "show SelectTitle");
		Assert.Contains("active=False", g.Show("SettingFace"));
		Assert.Contains("active=False", g.Show("SettingRestore"));
		Assert.Contains("collider=on", g.Show("SettingRec"));
		Assert.Contains("sound=stopped", g.Show("MainBgm"));
		Assert.Contains("sound=stopped", g.Show("MouseDown"));
		Assert.Contains("sprite=SettingBGMJp", g.Show("SettingText"));
		Assert.Contains("sprite=LogoJp", g.Show("TopLogo"));
		Assert.Contains("交響曲第40番", g.Show("SelectTitle"));
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.game", g.Output);
		Assert.Contains("OpenURL: mailto:support@studio.example?subject=%E5%A4%A9", g.Output);
		Assert.Contains("OpenURL: http://www.music-publisher.example/jigoku/", g.Output);
		var p = g.Prefs;
		Assert.Equal("False", p["setMusicFlag"]);
		Assert.Equal("False", p["setSoundFlag"]);
		Assert.Equal("True", p["setRecFlag"]);
		Assert.Equal("Japanese", p["setLanguage"]);
	}
}
