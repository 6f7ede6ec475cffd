/*
 * Drives whole levels and menus through the Play script runner ("wait", "tap", "frames", "call",
 * "key") and checks what the game printed, showed and saved: level complete, game over, pause,
 * scores and the high-score file. Static game state is reset around each test by Restore, and the
 * helpers build on each other. Level starts a run with a saved score and an empty board.
 * CompleteLevel and KillHerd then end it by winning or by losing every zombie, and Until steps
 * frames until a menu is up. The board file hs.dat is written and read back directly, so tests can
 * set it up and compare it line by line.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using GooglePlayGames;
using Ixrito.Advertisements;
using Ixrito.Core;
using Xunit;

/// <summary>Ending a level: level complete, game over, pause, scores and the board, and the rules they rest on.</summary>
public class EndingTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for every test and disposes it afterwards, so Restore runs both
	/// before and after each test and one test's statics cannot leak into the next.
	/// </summary>
	public EndingTests()
	{
		Restore();
	}

	public void Dispose()
	{
		Restore();
	}

	/// <summary>Puts back what the game keeps in statics across data folders.</summary>
	static void Restore()
	{
		// These live in static fields that outlive a scene and a data folder, so they have to be
		// put back by hand.
		MainMenu.Restart = false;
		Loadout.Skin = 0;
		Game.GameMode = Game.GAME_MODE.EAT;
		MoneyBlocks.OnChanged = null;
	}

	/// <summary>A level as the loadout starts it, an empty board on file, played for two seconds after the skipped intro.</summary>
	static void Level(int herd = 1, int score = 0)
	{
		// The setup passed here writes the saved score and an empty board, version 1 with one
		// board and no entries, so every level starts from known scores.
		Play.Level(0, herd, () =>
		{
			ScoreStore.SavedScore = score;
			Board("1\n1\n0\n");
		});
		// About seven seconds of intro pass before the skip button is tapped, then two seconds of
		// real play follow.
		Play.Do("wait 7\ntap SkipButton\nwait 2");
	}

	/// <summary>Writes hs.dat and has the board read it, as a start does.</summary>
	static void Board(string file)
	{
		// The file goes under persistentDataPath, where the game keeps it. Leaderboards.Load then
		// rereads it, so the in-memory board matches the text given.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "hs.dat"), file);
		Leaderboards.Load();
	}

	static string[] BoardFile(int lines)
	{
		return File.ReadAllLines(Path.Combine(Application.persistentDataPath, "hs.dat")).Take(lines).ToArray();
	}

	/// <summary>A device that has not signed in to Google Play Games yet.</summary>
	static void SignedOut()
	{
		// Clearing the private static _instance through reflection drops any earlier sign-in, so a
		// test has to authenticate again before scores are reported.
		typeof(PlayGamesPlatform).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	static string State()
	{
		Game game = Engine.Find("Game").GetComponent<Game>();
		// _state is private, so it is read by reflection. ToString gives the enum name, such as
		// "IDLE" or "PAUSED".
		return typeof(Game).GetField("_state", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game).ToString();
	}

	/// <summary>Runs frames until the named object is active (at most the given seconds); returns what was printed.</summary>
	static string Until(string name, float seconds)
	{
		string shown = "";
		// Frames run one at a time, so the output of each one is collected and the loop stops on
		// the first frame the object is up. The limit is seconds divided by the frame time. When
		// it runs out, the assertion below fails and names the missing object.
		for (int i = 0; i < seconds / Engine.FrameTime && (Engine.Find(name) == null || !Play.Active(name)); i++)
			shown += Play.Do("frames 1");
		Assert.True(Play.Active(name), name + " never came");
		return shown;
	}

	/// <summary>The herd to its target by the context menu, then play until the end-level menu; returns what was printed.</summary>
	static string CompleteLevel()
	{
		// Four HerdTest calls on top of the starting herd of one reach the herd target. That
		// raises HerdMaxMessage and sound 22 in the very next frame, before the beach scene runs
		// on to the end-level menu.
		string shown = Play.Do("call Game HerdTest\ncall Game HerdTest\ncall Game HerdTest\ncall Game HerdTest\nframes 1");
		Assert.True(Play.Active("HerdMaxMessage"));
		Assert.Contains("Sound 22", shown);
		return shown + Until("EndLevelMenu", 40f);
	}

	/// <summary>Every zombie dies by the cell's own death until the herd is gone; returns what was printed.</summary>
	static string KillHerd()
	{
		Herd herd = Engine.Find("Player").GetComponent<Herd>();
		string shown = "";
		// Each pass kills the current root zombie by its own Die and runs three frames. The cap of
		// 50 stops the loop if the herd never empties.
		for (int i = 0; i < 50 && herd.Size > 0; i++)
		{
			herd.Root.Zombie.Die();
			shown += Play.Do("frames 3");
		}
		// Two more frames let the game react to the last death before the caller checks its
		// output.
		return shown + Play.Do("frames 2");
	}

	[Fact]
	public void TheHerdAtTargetStormsTheBeachThenTheEndMenuScoresUnlocksPaysOnceAndGoesOn()
	{
		Level();
		// Signing in first is what lets the "score reported" line appear when the level ends.
		PlayGamesPlatform.Instance.Authenticate(null);
		string shown = CompleteLevel();
		int herd = int.Parse(Play.Shown("HerdSizeValue"));
		Assert.True(herd >= 5);
		// The points label pays 50 per zombie: a herd of 5 shows "+250".
		Assert.Equal("+" + 50 * herd, Play.Shown("Points(Clone)"));
		int score = Engine.Find("ScoreCatcher").GetComponent<ScoreCatcher>().Score;
		Assert.Equal(score, ScoreStore.SavedScore);
		Assert.Equal(score, Leaderboards.GetHighScore(0));
		Assert.Contains("Play Games: score " + score + " reported", shown);
		Assert.Contains("unlock.level level=1", shown);
		Assert.Equal(1, LevelManager.GetHighestLevel());
		Assert.Equal(0f, EnvironmentSettings.Speed);

		// One reward ad adds coins, and the flying coin shows the payout. The later assertions
		// check the button is hidden, so a second tap shows no ad and the balance stays at 275.
		shown = Play.Do("tap RewardButton\nwait 0.3");
		Assert.Contains("Ad shown: rewardedVideo", shown);
		Assert.Equal(275, MoneyBlocks.Blocks);
		Assert.Equal("275", Play.Shown("Money"));
		Assert.NotNull(Engine.Find("FlyingCoin(Clone)"));
		Assert.False(Play.Active("RewardButton"));
		Assert.DoesNotContain("Ad shown", Play.Do("tap RewardButton\nwait 2"));
		Assert.Null(Engine.Find("FlyingCoin(Clone)"));
		Assert.Equal(275, MoneyBlocks.Blocks);

		// The next level keeps the score and shows a herd total of 8 in its loading screen.
		Play.Do("tap NextLevelButton\nwait 8");
		Assert.Equal("2", Play.Shown("CurrentLevel"));
		Assert.Equal("8", Play.Shown("HerdSizeTotal"));
		Assert.Equal(score.ToString(), Play.Shown("PointsText"));
	}

	[Theory]
	[InlineData("MainMenuButton", "tap StartButton\nframes 1")]
	[InlineData("NewSkinButton", "")]
	public void TheEndMenuGoesToTheMenuWhoseLoadoutOffersTheUnlockedLevel(string button, string toLoadout)
	{
		Level();
		CompleteLevel();
		// From the main menu, the StartButton tap is needed to reach the loadout. NewSkinButton
		// already leads there.
		Play.Do("tap " + button + "\nwait 0.5\n" + toLoadout);
		Assert.True(Play.Active("LoadoutMenu"));
		Assert.Equal("2", Play.Shown("CurrentLevel"));
		Play.Do("tap PreviousLevelButton\nframes 1");
		Assert.Equal("1", Play.Shown("CurrentLevel"));
		// Two taps on NextLevelButton still end at level 2, because the loadout offers no level
		// past the highest one unlocked.
		Play.Do("tap NextLevelButton\nframes 1\ntap NextLevelButton\nframes 1");
		Assert.Equal("2", Play.Shown("CurrentLevel"));
	}

	[Fact]
	public void TheLastZombieDyingEndsTheRunThenTheAdThenTheMenuWhoseRestartOpensTheLoadout()
	{
		Level(3, 120);
		Assert.True(Play.Active("MusicLoop"));
		string shown = KillHerd();
		Assert.Contains("Sound 21", shown);
		Assert.Equal(120, Leaderboards.GetHighScore(0));
		// Game over saves the board's best (120) but clears the carried score and puts the
		// starting herd back to 1.
		Assert.Equal(0, ScoreStore.SavedScore);
		Assert.Equal(1, Loadout.HerdStartSize);
		Assert.False(Play.Active("MusicLoop"));
		Assert.True(Play.Active("GameOverText"));
		Assert.False(Play.Active("RestartButton"));
		// The video ad comes about three seconds after game over, and only after it does the
		// restart button appear.
		shown = Play.Do("wait 3.1");
		Assert.Contains("Ad shown: video", shown);
		Assert.True(Play.Active("RestartButton"));
		Assert.Equal("120", Play.Shown("ScoreValue"));
		Play.Do("tap RestartButton\nwait 0.5");
		Assert.True(Play.Active("LoadoutMenu"));
	}

	[Fact]
	public void GameOverWhileAdsArePausedShowsTheMenuAtOnceWithTheBoardAndMainMenu()
	{
		Level(1, 40);
		// With ads put off, the game-over buttons show at once and no ad appears even after four
		// more seconds.
		AdPostponer.Postpone(1);
		string shown = KillHerd();
		Assert.True(Play.Active("RestartButton"));
		Assert.Equal("40", Play.Shown("ScoreValue"));
		Assert.Contains("Play Games", Play.Do("tap HighscoreButton"));
		shown += Play.Do("wait 4");
		Assert.DoesNotContain("Ad shown", shown);
		Play.Do("tap MainMenuButton\nwait 0.5");
		Assert.True(Play.Active("MainMenuPanel"));
	}

	[Fact]
	public void PauseFreezesPlayUntilResumedAndItsMenuTogglesSoundShowsTheBoardAndRestarts()
	{
		Level();
		Transform scroller = Engine.Find("BackgroundScroller").transform;
		// Pausing sets timeScale to 0. The scroller and the lead zombie are read so the two-second
		// wait can show that neither moved.
		Play.Do("tap PauseButton");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Active("ResumeButton"));
		Assert.False(Play.Active("Tap"));
		float x = scroller.position.x;
		Vector3 leader = Engine.Find("Zombie0").transform.position;
		Play.Do("wait 2");
		Assert.Equal(x, scroller.position.x);
		Assert.Equal(leader, Engine.Find("Zombie0").transform.position);
		// Escape on the pause menu resumes play: time runs again and the background scrolls on.
		Play.Do("key Escape\nwait 0.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Play.Active("ResumeButton"));
		Assert.True(Play.Active("IngameMenu"));
		Assert.NotEqual(x, scroller.position.x);

		// Escape pauses again and ResumeButton resumes. Play was idle before the pause, so the
		// state goes back to IDLE.
		Play.Do("key Escape\ntap ResumeButton");
		Assert.Equal("IDLE", State());
		Play.Do("key Escape\ntap SoundToggleButton");
		Assert.False(SoundManager.SoundOn);
		Assert.True(Play.Active("OffMark"));
		Play.Do("tap SoundToggleButton");
		Assert.True(SoundManager.SoundOn);
		Assert.Contains("Play Games", Play.Do("tap HighScoreButton"));
		Play.Do("tap RestartButton\nwait 0.5");
		Assert.True(Play.Active("LoadoutMenu"));
	}

	[Fact]
	public void PauseOnTheBeachReturnsToTheBeachAndMainMenuLeavesTheLevel()
	{
		Level();
		// Two frames after the herd target, the beach scene has begun. Pausing there and resuming
		// returns to STORMING_BEACH, not to IDLE.
		Play.Do("call Game HerdTest\ncall Game HerdTest\ncall Game HerdTest\ncall Game HerdTest\nframes 2\nkey Escape");
		Assert.Equal("PAUSED", State());
		Play.Do("tap ResumeButton");
		Assert.Equal("STORMING_BEACH", State());
		Play.Do("key Escape\ntap MainMenuButton\nwait 0.5");
		Assert.True(Play.Active("MainMenuPanel"));
	}

	[Fact]
	public void ScoreCountsUpWithRisingLabelsAndReachesTheSignedInBoardAndTheFile()
	{
		Play.Start("MainMenu");
		SignedOut();
		// The board is written in version 0, which has no reported flags: one board holding the
		// single score 25.
		Board("0\n1\n1\n25\n");
		int done = 0;
		Engine.Find("Authenticate").GetComponent<Authenticate>().OnDone += () => done++;
		// Go signs in once, and OnDone fires exactly once for it.
		Assert.Contains("Play Games: signed in", Play.Do("frames 1\ncall Authenticate Go\nframes 2"));
		Assert.Equal(1, done);

		// A fixed random seed and cell shape make the run, and so the counted score, repeatable.
		UnityEngine.Random.seed = 1;
		Player.Shape = CellShapeList.SHAPE.ZOMBIE_1_1;
		Play.Do("tap StartButton\nframes 1\ntap GoButton");
		Until("PointsText", 2f);
		Play.Do("frames 1");
		Assert.Equal("25", Play.Shown("HighScore"));
		// Three pirates are worth 30 points. The points text counts up one point a frame, reaching
		// 10 after 10 frames and 30 after 30, while the "+30" label rises.
		ScoreCatcher.AddPirateScore(3, Vector3.zero);
		Transform label = Engine.Find("Points(Clone)").transform;
		Play.Do("frames 10");
		Assert.Equal("10", Play.Shown("PointsText"));
		Assert.Equal("+30", Play.Shown("Points(Clone)"));
		Assert.True(label.position.y > 0.15f);
		Play.Do("frames 20");
		Assert.Equal("30", Play.Shown("PointsText"));
		Assert.Equal("25", Play.Shown("HighScore"));
		// The high-score label catches up only on the frame after the count has reached 30.
		Play.Do("frames 1");
		Assert.Equal("30", Play.Shown("HighScore"));
		Play.Do("wait 1");
		Assert.Null(Engine.Find("Points(Clone)"));

		Play.Do("wait 7\ntap SkipButton\nwait 2");
		int score = Engine.Find("ScoreCatcher").GetComponent<ScoreCatcher>().Score;
		Assert.Contains("Play Games: score " + score + " reported to ANDROID_LEADERBOARD_ID", KillHerd());
		// Expected lines: version 1, one board, two entries, each a score followed by its flag.
		// The run's score comes first, ahead of the old 25.
		Assert.Equal(new string[] { "1", "1", "2", "" + score, "False", "25", "False" }, BoardFile(7));
	}

	[Fact]
	public void LeaderboardKeepsTheTenBestInOrderAndReadsBothFileVersions()
	{
		Play.Start();
		SignedOut();
		Board("1\n1\n0\n");
		// Twelve scores go into a board that keeps ten in descending order, so 5 and 1 drop out:
		// 100 is the best and 10 the last. The file is then 3 header lines plus 10 pairs, which
		// makes 23 lines.
		foreach (int score in new int[] { 5, 90, 20, 60, 10, 80, 30, 70, 40, 50, 100, 1 })
			Leaderboards.SubmitScore(0, score, true);
		Assert.Equal(100, Leaderboards.GetHighScore(0));
		Assert.Equal(0, Leaderboards.GetHighScore(1));
		// Skip(21) leaves the last pair, the lowest score kept (10) with its flag.
		string[] saved = BoardFile(23);
		Assert.Equal(new string[] { "1", "1", "10", "100", "False", "90", "False" }, saved.Take(7));
		Assert.Equal(new string[] { "10", "False" }, saved.Skip(21));
		// Ascending boards keep the lowest.
		Leaderboards.SubmitScore(0, 7, false);
		Assert.Equal(7, Leaderboards.GetHighScore(0));

		// A version 0 file with two scores and no flags is read. Save rewrites it in version 1,
		// giving each entry a False flag.
		Board("0\n1\n2\n70\n40\n");
		Assert.Equal(70, Leaderboards.GetHighScore(0));
		Leaderboards.Save();
		Assert.Equal(new string[] { "1", "1", "2", "70", "False", "40", "False" }, BoardFile(7));
		// Rereading the saved version 1 text brings the descending board back with 100 on top.
		Board(string.Join("\n", saved));
		Assert.Equal(100, Leaderboards.GetHighScore(0));
	}

	[Fact]
	public void SignInResendsTheFirstUnreportedScoreAndReportsMarkEveryEqualScore()
	{
		Play.Start();
		SignedOut();
		Board("1\n1\n0\n");
		// Both scores are submitted while signed out, so neither has been reported yet.
		Leaderboards.SubmitScore(0, 40, true);
		Leaderboards.SubmitScore(0, 20, true);
		new GameObject("Leaderboards").AddComponent<Leaderboards>();
		Play.Do("frames 1");
		// Showing the board signs in and resends only the first unreported score, 40. The 20 is
		// not sent.
		string shown = Play.Capture(() => Leaderboards.ShowLeaderboards(true));
		Assert.Contains("score 40 reported", shown);
		Assert.DoesNotContain("score 20", shown);
		Assert.Contains("board ANDROID_LEADERBOARD_ID: 40", shown);
		// A second 20 is added after sign-in. The saved file shows every entry flagged True,
		// including both 20s, because reporting a score marks all equal scores.
		Leaderboards.SubmitScore(0, 20, true);
		Leaderboards.Save();
		Assert.Equal(new string[] { "1", "1", "3", "40", "True", "20", "True", "20", "True" }, BoardFile(9));
	}

	[Fact]
	public void ScoreStoreKeepsOnlyBestsAndWritesTimesAsHoursMinutesSeconds()
	{
		Play.Start();
		Assert.Equal(float.PositiveInfinity, ScoreStore.GigantusTime);
		Assert.Equal("00:00:00.00", ScoreStore.GigantusString);
		// Each pair of sets keeps only the better value: the higher MassScore (50), the lower
		// GigantusTime (80) and the higher SurvivalTime (80).
		ScoreStore.MassScore = 50;
		ScoreStore.MassScore = 30;
		ScoreStore.GigantusTime = 80f;
		ScoreStore.GigantusTime = 90f;
		ScoreStore.SurvivalTime = 80f;
		ScoreStore.SurvivalTime = 70f;
		Assert.Equal(50, ScoreStore.MassScore);
		Assert.Equal("00:01:20.00", ScoreStore.GigantusString);
		Assert.Equal("00:01:20.00", ScoreStore.SurvivalTimeString);
		// The format is hours:minutes:seconds with two decimals: 3725.5 s is 1 h, 2 min and 5.5 s,
		// which gives "01:02:05.50".
		Assert.Equal("01:02:05.50", ScoreStore.TimeToString(3725.5f));
		Assert.Equal("00:00:12.25", ScoreStore.TimeToString(12.25f));
	}

	/// <summary>Labels lists the labels shown, with what the value labels read after "=" (GOLD_RUSH leaves the scene's labels as they were).</summary>
	[Theory]
	[InlineData(Game.GAME_MODE.EAT, false, "GameOverText ScoreText ScoreValue=70")]
	[InlineData(Game.GAME_MODE.GIGANTICUS, true, "ClearedText TimeText TimeValue=00:01:05.00")]
	[InlineData(Game.GAME_MODE.GIGANTICUS, false, "GameOverText")]
	[InlineData(Game.GAME_MODE.SURVIVAL, false, "GameOverText TimeText TimeValue=00:01:05.00")]
	[InlineData(Game.GAME_MODE.GOLD_RUSH, false, "GameOverText ClearedText ScoreText ScoreValue= TimeText TimeValue=")]
	public void GameOverMenuShowsTheLabelsOfItsModeAndHidesTheButtonsUntilAsked(Game.GAME_MODE mode, bool won, string labels)
	{
		Play.Start(PlayScenes.PIRATEBAY);
		// The score 70 and the time string are shown only where the mode uses them. The last
		// argument is false, and with it the test expects no Touch under the menu to be active.
		Engine.Find("MenuManager").GetComponent<MenuManager>().ShowGameOverMenu(mode, won, 70, "00:01:05.00", false);
		foreach (string label in new string[] { "GameOverText", "ClearedText", "ScoreText", "ScoreValue", "TimeText", "TimeValue" })
		{
			// Each entry of the labels string is split on "=". An entry with nothing after "="
			// means the label is up and reads empty, as GOLD_RUSH leaves it.
			string[] entry = labels.Split(' ').Select(l => l.Split('=')).FirstOrDefault(l => l[0] == label);
			Assert.True((entry != null) == Play.Active(label), label);
			if (entry != null && entry.Length > 1)
				Assert.Equal(entry[1], Play.Shown(label));
		}
		// The true argument includes inactive objects, so every button is checked, and none may be
		// active on its own.
		Assert.False(Engine.Find("GameOverMenu").GetComponentsInChildren<Ixrito.UI.Touch>(true).Any(t => t.gameObject.activeSelf));
	}

	[Fact]
	public void MenuManagerShowsOnePanelAtATime()
	{
		Play.Start(PlayScenes.PIRATEBAY);
		MenuManager menus = Engine.Find("MenuManager").GetComponent<MenuManager>();
		// Panels lists only active objects. Each assertion therefore shows what a call left on:
		// the in-game menu leaves the end-level menu up, while pause, loading and game over each
		// hide the others.
		menus.ShowEndLevelMenu(true);
		Assert.Equal("EndLevelMenu Tap", Panels());
		menus.ShowIngameMenu(Game.GAME_MODE.EAT);
		Assert.Equal("IngameMenu EndLevelMenu Tap", Panels());
		menus.ShowEndLevelMenu(false);
		menus.ShowPauseMenu();
		Assert.Equal("Tap PauseMenu/Menu", Panels());
		menus.ShowLoading();
		Assert.Equal("Loading Tap", Panels());
		menus.ShowIngameMenu(Game.GAME_MODE.EAT);
		menus.ShowGameOverMenu(Game.GAME_MODE.EAT, false, 0, "", true);
		Assert.Equal("GameOverMenu/Menu", Panels());
	}

	/// <summary>The in-game panels that are up, in scene order.</summary>
	static string Panels()
	{
		string[] panels = { "IngameMenu", "PauseMenu/Menu", "GameOverMenu/Menu", "EndLevelMenu", "Loading", "Tap" };
		// PauseMenu and GameOverMenu both hold a child named Menu, so those children are named
		// through their parent. The filter keeps only the six panels, in the order of
		// Engine.Objects.
		return string.Join(" ", Engine.Objects.Where(o => o.activeInHierarchy)
			.Select(o => o.name == "Menu" ? o.transform.parent.name + "/Menu" : o.name).Where(panels.Contains));
	}
}
