/*
 * Drives the front end through scripted taps and scene loads: splash, main menu, loadout, skin
 * shop and gold offer. Each test then reads back labels, PlayerPrefs and statics, and the money,
 * level, skin and text rules beneath them are also checked directly. Fresh begins each test.
 * Restore puts the cross-scene statics back at the start, and again through Dispose, which xUnit
 * calls after every test.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Ixrito.UI;
using Ixrito.Advertisements;
using Ixrito.Language;
using Xunit;

/// <summary>The front end and the rules it rests on.</summary>
public class MenuTests : IDisposable
{
	/// <summary>A fresh start in a scene, with the statics the menu keeps across scenes put back.</summary>
	static void Fresh(string scene, int blocks = -1)
	{
		Play.Start();
		Restore();
		// The default of -1 leaves the money as a fresh start has it, which the menu shows as 25.
		if (blocks >= 0)
			PlayerPrefs.SetInt("MONEY_BLOCKS", blocks);
		// A null scene lets the test write prefs or statics before it loads one.
		if (scene != null)
			Engine.LoadSceneNow(scene);
	}

	/// <summary>Puts back what the menu keeps in statics across data folders, before and after each test.</summary>
	static void Restore()
	{
		MainMenu.Restart = false;
		Loadout.Skin = 0;
		Texts.CurrentLanguage = Texts.LANGUAGE.ENGLISH;
		// Clearing OnChanged drops any listeners left by an earlier test.
		MoneyBlocks.OnChanged = null;
	}

	public void Dispose()
	{
		Restore();
	}

	[Fact]
	public void SplashStoresTheVersionThenLoadsTheMenu()
	{
		Fresh(Scenes.SPLASH);
		Play.Do("wait 0.5");
		// On a first run the version becomes 1 and the previous version is stored as -1.
		Assert.Equal(1, PlayerPrefs.GetInt("ZVP_VERSION", 0));
		Assert.Equal(-1, PlayerPrefs.GetInt("ZVP_VERSION_PREV", 0));
		Assert.False(Engine.Find("Loading").GetComponent<Text>().enabled);
		Play.Do("wait 1");
		Assert.NotNull(Engine.Find("StartButton"));
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(1, 7)]
	public void SplashKeepsAnOlderVersionAsPrevious(int stored, int previous)
	{
		Fresh(null);
		PlayerPrefs.SetInt("ZVP_VERSION", stored);
		PlayerPrefs.SetInt("ZVP_VERSION_PREV", 7);
		Engine.LoadSceneNow(Scenes.SPLASH);
		Play.Do("frames 1");
		Assert.Equal(1, PlayerPrefs.GetInt("ZVP_VERSION", 0));
		Assert.Equal(previous, PlayerPrefs.GetInt("ZVP_VERSION_PREV", 0));
	}

	[Fact]
	public void MainMenuShowsMoneyOpensTheStoreSignsInAndQuits()
	{
		Fresh("MainMenu");
		Play.Do("frames 1");
		Assert.Equal("25", Play.Shown("Money"));
		Assert.Contains("OpenURL https://play.google.com", Play.Do("tap MoreGamesButton"));
		Assert.Contains("Play Games", Play.Do("tap HighScoreButton"));
		// Escape on the main menu asks the engine to quit.
		Play.Do("key Escape");
		Assert.True(Engine.QuitRequested);
	}

	[Theory]
	[InlineData(0, "4")]
	[InlineData(50, "2")]
	public void StartOpensTheLoadoutAtTheHighestLevelOrTheSavedOne(int savedScore, string shown)
	{
		Fresh("MainMenu");
		PlayerPrefs.SetInt("ZVP_HIGHEST_LEVEL", 3);
		PlayerPrefs.SetInt("ZVP_CURRENT_LEVEL", 1);
		ScoreStore.SavedScore = savedScore;
		Play.Do("frames 1\ntap StartButton");
		Assert.True(Play.Active("LoadoutMenu"));
		Assert.Equal(shown, Play.Shown("CurrentLevel"));
	}

	[Fact]
	public void SoundToggleIsRememberedAndMutesTheSounds()
	{
		// 250 buys skin 1 exactly, so the money shows 0. With sound off, the log of those taps has
		// no Sound line.
		Fresh("MainMenu", 250);
		Play.Do("frames 1\ntap SoundToggleButton");
		Assert.True(Play.Active("OffMark"));
		Engine.LoadSceneNow("MainMenu");
		Play.Do("frames 1");
		Assert.True(Play.Active("OffMark"));
		string shown = Play.Do("tap StartButton\ntap SkinButton\ntap SkinButton1");
		Assert.Equal("0", Play.Shown("Money"));
		Assert.DoesNotContain("Sound", shown);
	}

	[Fact]
	public void LoadoutBuysABiggerHerdAndAnAdPauseThenGoes()
	{
		Fresh("MainMenu", 500);
		Play.Do("frames 1\ntap StartButton\ntap NextLevelButton");
		Assert.Equal("1", Play.Shown("CurrentLevel"));
		Assert.Equal(Color.yellow, Engine.Find("BiggerHerdCost").GetComponent<SpriteNumber>().Colour);
		// Two herd upgrades take the money from 500 to 300 and the start size to 3. Removing ads
		// then spends the rest and pauses ads for 12 hours.
		Play.Do("tap BiggerHerdButton\ntap BiggerHerdButton");
		Assert.Equal(3, Loadout.HerdStartSize);
		Assert.True(Play.Active("BiggerHerdCheckMark"));
		Assert.Equal("300", Play.Shown("Money"));
		Play.Do("tap RemoveAdsButton");
		Assert.Equal("0", Play.Shown("Money"));
		Assert.True(Play.Active("RemoveAdsCheckMark"));
		Assert.StartsWith("(11:59:5", Play.Shown("Duration"));
		Play.Do("tap GoButton");
		Assert.True(Play.Active("Loading"));
		Play.Do("frames 1");
		Assert.Equal("piratebay", SceneManager.GetActiveScene().name);
		Assert.Equal(0, PlayerPrefs.GetInt("ZVP_CURRENT_LEVEL", -1));
	}

	[Fact]
	public void LoadoutShowsCostsRedWhenUnaffordableAndWarnsOfAScoreReset()
	{
		Fresh("MainMenu");
		PlayerPrefs.SetInt("ZVP_HIGHEST_LEVEL", 1);
		ScoreStore.SavedScore = 10;
		Play.Do("frames 1\ntap StartButton\ntap BiggerHerdButton\ntap RemoveAdsButton");
		Assert.Equal("25", Play.Shown("Money"));
		Assert.Equal(Color.red, Engine.Find("BiggerHerdCost").GetComponent<SpriteNumber>().Colour);
		Assert.Equal(Color.red, Engine.Find("RemoveAdCost").GetComponent<SpriteNumber>().Colour);
		// Moving to a level above the saved one while a score of 10 is stored shows the reset
		// warning. Going on resets the score to 0 and sets the saved level to 1.
		Assert.False(Play.Active("ResetScore"));
		Play.Do("tap NextLevelButton");
		Assert.Equal("2", Play.Shown("CurrentLevel"));
		Assert.True(Play.Active("ResetScore"));
		Play.Do("tap GoButton\nframes 1");
		Assert.Equal(0, ScoreStore.SavedScore);
		Assert.Equal(1, LevelManager.MostCurrentLevel());
	}

	[Fact]
	public void SkinShopBuysAffordableSkinsAndEquipsOwnedOnes()
	{
		Fresh("MainMenu", 300);
		Play.Do("frames 1\ntap StartButton\ntap SkinButton");
		Assert.True(Play.Active("LockedText1"));
		Assert.Equal("250", Play.Shown("Cost1"));
		// Skin 2 cannot be afforded, so the money stays 300. Skin 1 costs 250, leaving 50; a
		// second tap equips it.
		Play.Do("tap SkinButton2");
		Assert.Equal("300", Play.Shown("Money"));
		Assert.Contains("Sound 1", Play.Do("tap SkinButton1"));
		Assert.Equal("50", Play.Shown("Money"));
		Assert.True(Play.Active("StartText1"));
		Assert.Equal(1, PlayerPrefs.GetInt("SKIN_UNLOCKED_1", 0));
		Play.Do("tap SkinButton1");
		Assert.Equal(1, Loadout.Skin);
		Assert.True(Play.Active("Skin1"));
		Assert.False(Play.Active("Skin0"));
	}

	[Theory]
	[InlineData("OnYes", true)]
	[InlineData("OnNo", false)]
	public void GoldOfferReturnsToTheSkinsAfterTheAdOrARefusal(string answer, bool ad)
	{
		Fresh("MainMenu");
		Play.Do("frames 1\ntap StartButton\ntap SkinButton\ncall MainMenu ShowOffer");
		Assert.True(Play.Active("GoldOffer"));
		Assert.False(Play.Active("CellMenu"));
		// Either answer returns to CellMenu. Only "yes" logs the offer ad.
		string shown = Play.Do("call MainMenu " + answer + "\nframes 2");
		Assert.Equal(ad, shown.Contains("Ad shown: " + UniAds.ITEM_OFFER));
		Assert.False(Play.Active("GoldOffer"));
		Assert.True(Play.Active("CellMenu"));
	}

	[Fact]
	public void LabelsTakeTheCurrentLanguage()
	{
		Fresh(null);
		Texts.CurrentLanguage = Texts.LANGUAGE.RUSSIAN;
		Engine.LoadSceneNow("MainMenu");
		Play.Do("frames 1");
		TextMesh goText = Engine.Find("GoText").GetComponent<TextMesh>();
		Assert.Equal("ИДТИ", goText.text);
		Assert.Equal(0.06f, goText.characterSize);
		Assert.Equal(0.25f, goText.transform.localPosition.y, 3);
	}

	[Fact]
	public void TextsHaveAStringAndSizeForEveryWordAndLanguage()
	{
		// Every language must give each word a text and a positive size, and GetOffsetY must not
		// throw for it.
		foreach (Texts.LANGUAGE language in Enum.GetValues(typeof(Texts.LANGUAGE)))
		{
			Texts.CurrentLanguage = language;
			Texts.GetOffsetY();
			foreach (Texts.TEXTS word in Enum.GetValues(typeof(Texts.TEXTS)))
			{
				Assert.NotNull(Texts.Get(word));
				Assert.True(Texts.GetSize(word) > 0f);
			}
		}
	}

	[Fact]
	public void MoneyBlocksSpendOnlyWhatThereIs()
	{
		Fresh(null);
		int changed = -1;
		MoneyBlocks.OnChanged = amount => changed = amount;
		// A fresh 25 cannot cover 26, so the spend fails and no change is reported. Adding 5
		// reports 30, and spending all 30 reports 0.
		Assert.False(MoneyBlocks.SpendBlocks(26));
		Assert.Equal(-1, changed);
		MoneyBlocks.AddBlocks(5);
		Assert.Equal(30, changed);
		Assert.True(MoneyBlocks.SpendBlocks(30));
		Assert.Equal(0, MoneyBlocks.Blocks);
		Assert.Equal(0, changed);
	}

	[Fact]
	public void LevelsAreSelectedWithinTheUnlockedOnesAndUnlockingMovesOn()
	{
		Fresh(null);
		LevelManager.SetLevel(0);
		// Selection stays between 0 and the highest unlocked level. Stepping back from 0 stays at
		// 0, and stepping forward twice past 1 stays at 1.
		LevelManager.SelectPreviousLevel();
		Assert.Equal(0, LevelManager.CurrentLevel());
		LevelManager.UnlockNextLevel();
		Assert.Equal(1, LevelManager.MostCurrentLevel());
		Assert.Equal(1, LevelManager.GetHighestLevel());
		LevelManager.SelectNextLevel();
		LevelManager.SelectNextLevel();
		Assert.Equal(1, LevelManager.CurrentLevel());
		// Unlocking from a lower level moves the saved level back but keeps the highest.
		PlayerPrefs.SetInt("ZVP_HIGHEST_LEVEL", 4);
		LevelManager.SetLevel(0);
		LevelManager.UnlockNextLevel();
		Assert.Equal(4, LevelManager.GetHighestLevel());
		Assert.Equal(1, LevelManager.MostCurrentLevel());
	}

	[Fact]
	public void SkinLockerLoadsTheSkinsAndSavesUnlocks()
	{
		Fresh(null);
		PlayerPrefs.SetInt("SKIN_UNLOCKED_3", 1);
		SkinLocker.Load();
		Assert.Equal(5, SkinLocker.Skins.Skins.Count);
		// Skin 0 is unlocked without a pref, and skin 3 is unlocked by the pref set above.
		Assert.Equal(new[] { true, false, false, true, false }, SkinLocker.Unlocked);
		Assert.Equal(CellShapeList.SHAPE.ZOMBIE_1_1, SkinLocker.Skins.Skins[4].Shape);
		SkinLocker.Unlocked[4] = true;
		SkinLocker.Save();
		SkinLocker.Load();
		Assert.True(SkinLocker.Unlocked[4]);
	}

	[Fact]
	public void LoadoutPerksResetAndTheSkinIsReadOnce()
	{
		Fresh(null);
		Loadout.HerdStartSize = 3;
		// ResetPerks puts the herd start size back to 1.
		Loadout.ResetPerks();
		Assert.Equal(1, Loadout.HerdStartSize);
		Loadout.Skin = 2;
		PlayerPrefs.SetInt("SELECTED_SKIN", 4);
		// The skin set in the static wins over the stored SELECTED_SKIN.
		Assert.Equal(2, Loadout.Skin);
	}
}
