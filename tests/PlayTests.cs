/*
 * Drives the game through scripted steps and checks the level scene, the intro, steering, the
 * difficulty clock, the level data files, the herd pyramid, sprite animation and the background
 * scroller. Each script step for Play.Do is a wait, a frame count, a tap, a held key, a call or a
 * scene load. Most facts start with Play.Start or Play.Level and advance time with Play.Do. They
 * then read labels through Play.Shown and objects through Engine.Find, and private fields by
 * reflection through Field. Written builds byte streams in memory so that saved data can be
 * compared with the stored resource files. Facts that change statics, such as Loadout.Skin or
 * Application.dataPath, put them back in a finally block, because later facts rely on the
 * defaults.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Ixrito.Animation;
using Xunit;
using HAZARD = Hazards.HAZARD;

/// <summary>A level from its start to steering, the level editors, and the rules they rest on.</summary>
public class PlayTests
{
	/// <summary>The level scene at a level, with the skin and herd the loadout would give, run up to the intro's start.</summary>
	static void Level(int level, int herd = 1)
	{
		Play.Level(level, herd);
		// Callers tap SkipButton next, so this wait must run past the loading hints, which are
		// gone by about 5.1 seconds (2 + 2.5 + 0.6 in the first fact).
		Play.Do("wait 7");
	}

	/// <summary>
	/// Vector3 is a struct, so callers keep a copy of the position taken at the moment of the call
	/// and can compare it after more frames.
	/// </summary>
	static Vector3 At(string name)
	{
		return Engine.Find(name).transform.position;
	}

	/// <summary>
	/// GetField with Instance and NonPublic on the runtime type finds only fields declared on that
	/// type itself, and the cast must match the field's exact type.
	/// </summary>
	static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	[Fact]
	public void LevelStartShowsHintsThenLaysTheGroundWithOneZombie()
	{
		Play.Start();
		Loadout.Skin = 0;
		Player.Shape = CellShapeList.SHAPE.ZOMBIE_1_3;
		LevelManager.SetLevel(0);
		Engine.LoadSceneNow(PlayScenes.PIRATEBAY);
		// At 2 seconds the hints are up with one dot. They are still up at 4.5 seconds and gone by
		// 5.1 seconds, together with the loading camera.
		Play.Do("wait 2");
		Assert.True(SpriteAnimationManager.IsReady());
		Assert.True(Engine.Find("Hints").activeInHierarchy);
		Assert.Equal(".", Play.Shown("Dots"));
		Play.Do("wait 2.5");
		Assert.True(Engine.Find("Hints").activeInHierarchy);
		Play.Do("wait 0.6");
		Assert.False(Engine.Find("Hints").activeInHierarchy);
		Assert.False(Engine.Find("LoadingCamera").activeInHierarchy);
		// SetLevel takes a zero-based index, and the label shows it counted from one, so index 0
		// shows "1".
		Assert.Equal("1", Play.Shown("CurrentLevel"));
		Assert.Equal("Sand", Engine.Find("Tiles0").GetComponent<SpriteRenderer>().sprite.name);
		Assert.NotNull(Engine.Find("IntroAnimation1(Clone)"));
		Assert.Equal(1, Engine.Find("Player").GetComponent<Herd>().Size);
		Assert.Equal(CellShapeList.SHAPE.ZOMBIE_1_3, Engine.Find("Zombie0").GetComponent<Cell>().GetShape());
		Assert.NotNull(Engine.Find("Zombie1_3(Clone)"));
	}

	[Fact]
	public void IntroStopsTheGroundUntilSkippedThenPlayStartsWithTheLoadoutsHerd()
	{
		Play.Start();
		// Money is stored before the menu loads. With it, the later tap on BiggerHerdButton leaves
		// a herd of 3 once play starts.
		PlayerPrefs.SetInt("MONEY_BLOCKS", 200);
		Engine.LoadSceneNow("MainMenu");
		Player.Shape = CellShapeList.SHAPE.ZOMBIE_1_1;
		string shown = Play.Do("frames 1\ntap StartButton\nframes 1\ntap BiggerHerdButton\nframes 1\ntap GoButton\nwait 7");
		Assert.Contains("Start animation", shown);
		Assert.True(Engine.Find("IntroMenu").activeInHierarchy);
		// While the intro menu is up the ground's speed is 0 and the herd-size label is hidden.
		// Skipping sets the speed back to 1 and shows the ingame menu.
		Assert.Equal(0f, EnvironmentSettings.Speed);
		Assert.False(Engine.Find("HerdSizeLabel").activeInHierarchy);
		Play.Do("tap SkipButton\nframes 2");
		Assert.False(Engine.Find("IntroMenu").activeInHierarchy);
		Assert.True(Engine.Find("IngameMenu").activeInHierarchy);
		Assert.Equal(1f, EnvironmentSettings.Speed);
		Assert.Equal("3", Play.Shown("HerdSizeValue"));
	}

	[Fact]
	public void Level2sIntroStartsOnlyWhenItsTriggerReachesTheLeader()
	{
		Play.Level(1, 1);
		string shown = "";
		// Steps one frame at a time, at most 500, until the log shows the intro start. Only the
		// last step's log is kept, and it holds the match.
		for (int i = 0; i < 500 && !shown.Contains("Start animation"); i++)
			shown = Play.Do("frames 1");
		Assert.Contains("Start animation", shown);
		// The trigger sits 2.4 right of its object; the leader's shape is 0.6 round.
		Assert.InRange(At("Zombie0").x - (At("Animation").x + 2.4f), 0f, 0.7f);
	}

	[Fact]
	public void AnAnimationMetInPlayStopsTheHerdUntilSkippedButGivesNoSecondStartHerd()
	{
		Play.Level(0, 3);
		Play.Do("wait 7\ntap SkipButton\nframes 2");
		Assert.Equal("3", Play.Shown("HerdSizeValue"));
		Vector3 leader = At("Zombie0");
		// The piece is placed 2.4 left of the leader, so its trigger lands on the leader. It is
		// then handed to the scroller as if it had scrolled in.
		GameObject piece = UnityEngine.Object.Instantiate(Resources.Load(Prefabs.LEVEL_TILES + "IntroAnimation2"), leader - new Vector3(2.4f, 0f, 0f), Quaternion.identity) as GameObject;
		Engine.Find("BackgroundScroller").GetComponent<BackgroundScroller>().OnIncomingAnimation(piece.GetComponentInChildren<AnimatorSetter>());
		Play.Do("frames 2");
		Assert.True(Engine.Find("IntroMenu").activeInHierarchy);
		Play.Do("tap SkipButton\nframes 2");
		Assert.True(Engine.Find("IngameMenu").activeInHierarchy);
		// Skipping the second intro leaves the herd at 3, so the loadout's start herd is given
		// only once.
		Assert.Equal("3", Play.Shown("HerdSizeValue"));
	}

	[Fact]
	public void TapAreasAndArrowsSteerTheLeaderAndTheFollowersKeepThePyramid()
	{
		Level(0, 3);
		// Led up clear of the fights first, so that nothing else moves the herd.
		Play.Do("tap SkipButton\nkey UpArrow 6\nwait 3");
		float start = At("Zombie0").y;
		// Holding the up tap area for one second lifts the leader by 0.9 to 1.1 units.
		Play.Do("hold TapAreaUp 1");
		Assert.InRange(At("Zombie0").y - start, 0.9f, 1.1f);
		Play.Do("wait 4");
		Vector3 leader = At("Zombie0");
		// Each follower aims 0.7 behind its parent, above or below, give or take its wandering.
		Assert.InRange(At("Zombie1").y - leader.y, 0.2f, 1.2f);
		Assert.InRange(At("Zombie2").y - leader.y, -1.2f, -0.2f);
		Assert.InRange(At("Zombie1").x - leader.x, 0.2f, 1.2f);
		// The camera has followed the raised herd above 0, which makes the border check below
		// meaningful.
		Assert.True(At("MainCamera").y > 0.2f);
		// Borders found again with the camera up are those found at the start, with the camera at 0.
		KeepTargetInView tracker = Engine.Find("MainCamera").GetComponent<KeepTargetInView>();
		float top = Field<float>(tracker, "_maxY");
		tracker.RecalculateVerticalBorders();
		Assert.Equal(top, Field<float>(tracker, "_maxY"), 3);
		// The down arrow for 1 moves the leader about one unit below where it stood after the
		// wait, the same distance as the tap area.
		Play.Do("key DownArrow 1");
		Assert.InRange(leader.y - At("Zombie0").y, 0.9f, 1.1f);
		Assert.Equal("3", Play.Shown("HerdSizeValue"));
		Assert.Equal("5", Play.Shown("HerdSizeTotal"));
	}

	[Fact]
	public void DifficultyRisesAfterTheLevelsFirstDuration()
	{
		Level(0);
		Play.Do("tap SkipButton\nframes 1");
		// Counted from the skip, the difficulty is still 1 after the 6 of the key step plus 49
		// seconds of waiting (55), and it is 2 after 6 more (61).
		Assert.Equal("1/5", Play.Shown("DifficultyText"));
		// The herd is led up, clear of the fights, so that the level neither ends nor is won meanwhile.
		Play.Do("key UpArrow 6\nwait 49");
		Assert.Equal("1/5", Play.Shown("DifficultyText"));
		Play.Do("wait 6");
		Assert.Equal("2/5", Play.Shown("DifficultyText"));
	}

	[Fact]
	public void TheLeaderWalksWithTheChosenSkinsLoopingAnimation()
	{
		Play.Start();
		// The skin is set before the scene loads, so the leader is built with it. The finally
		// block restores skin 0, which the other facts expect.
		Loadout.Skin = 1;
		try
		{
			Player.Shape = CellShapeList.SHAPE.ZOMBIE_1_1;
			LevelManager.SetLevel(0);
			Engine.LoadSceneNow(PlayScenes.PIRATEBAY);
			Play.Do("wait 7\ntap SkipButton\nframes 2");
			SpriteRenderer look = Engine.Find("Zombie0").GetComponentInChildren<SpriteAnimator>().GetComponent<SpriteRenderer>();
			string last = look.sprite.name;
			int changes = 0;
			for (int i = 0; i < 50; i++)
			{
				Play.Do("frames 1");
				// With skin 1 and shape ZOMBIE_1_1, every walk frame is named from the Zombie2_1
				// folder.
				Assert.StartsWith("Zombie2_1/Zombie1_1Walk", look.sprite.name);
				changes += look.sprite.name != last ? 1 : 0;
				last = look.sprite.name;
			}
			// About 10 sprite changes in 50 frames means the walk loop advances roughly every 5
			// frames.
			Assert.InRange(changes, 9, 11);
		}
		finally
		{
			Loadout.Skin = 0;
		}
	}

	[Fact]
	public void EditorsSaveAndLoadTheDataFilesAndStartTheLevel()
	{
		// Application.dataPath is pointed at a new temporary folder with a Resources subfolder, so
		// the editors' Save writes there. The original path is kept for comparison and restored in
		// finally.
		string assets = Path.Combine(Path.GetTempPath(), "game-assets-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(assets, "Resources"));
		string original = Application.dataPath;
		Application.dataPath = assets;
		try
		{
			Play.Start();
			// Each editor scene is loaded fresh and saved at once. The written files must equal
			// the stored levels.bytes and hazardsets.bytes byte for byte.
			Play.Do("scene editor\ncall LevelEditor Save\nscene editor\ncall HazardSetEditor Save");
			byte[] levels = File.ReadAllBytes(Path.Combine(assets, "Resources", "levels.bytes"));
			byte[] sets = File.ReadAllBytes(Path.Combine(assets, "Resources", "hazardsets.bytes"));
			Assert.Equal(File.ReadAllBytes(Path.Combine(original, "Resources", "levels.bytes")), levels);
			Assert.Equal(File.ReadAllBytes(Path.Combine(original, "Resources", "hazardsets.bytes")), sets);

			Play.Do("scene editor");
			LevelEditor levelEditor = Engine.Find("LevelEditor").GetComponent<LevelEditor>();
			// Load reports the number of levels it read in its log line.
			Assert.Contains("Levels:3", Play.Do("call LevelEditor Load"));
			Play.Do("scene editor");
			HazardSetEditor setEditor = Engine.Find("HazardSetEditor").GetComponent<HazardSetEditor>();
			Play.Do("call HazardSetEditor Load\nframes 1");
			// The loaded arrays are written again in the same layout, an int count followed by
			// each item's Save. That they give back the files' bytes shows that Load and Save are
			// exact inverses.
			Assert.Equal(levels, Written(bw =>
			{
				Level[] loaded = Field<Level[]>(levelEditor, "_level");
				bw.Write(loaded.Length);
				foreach (Level level in loaded)
					level.Save(bw);
			}));
			Assert.Equal(sets, Written(bw =>
			{
				HazardSet[] loaded = Field<HazardSet[]>(setEditor, "HazardSets");
				bw.Write(loaded.Length);
				foreach (HazardSet set in loaded)
					set.Save(bw);
			}));
			Assert.Equal("3", Play.Shown("CurrentLevel"));
		}
		finally
		{
			Application.dataPath = original;
		}
	}

	/// <summary>
	/// Runs the callback on an in-memory stream. Disposing the writer flushes it and closes the
	/// stream, and MemoryStream.ToArray still works on a closed stream, so the bytes are read after
	/// the using block.
	/// </summary>
	static byte[] Written(Action<BinaryWriter> write)
	{
		MemoryStream stream = new MemoryStream();
		using (BinaryWriter bw = new BinaryWriter(stream))
			write(bw);
		return stream.ToArray();
	}

	[Fact]
	public void DifficultySavesAndLoadsItsDurations()
	{
		// The stored difficulty.bytes must equal what Save writes from the durations already
		// loaded.
		byte[] saved = Written(Difficulty.Save);
		Assert.Equal(File.ReadAllBytes(Path.Combine(Application.dataPath, "Resources", "difficulty.bytes")), saved);
		// The layout is an int count and then that many floats, so 2, 3f, 4f loads the durations
		// {3, 4}.
		Difficulty.Load(new BinaryReader(new MemoryStream(Written(bw => { bw.Write(2); bw.Write(3f); bw.Write(4f); }))));
		Assert.Equal(new float[] { 3f, 4f }, Difficulty._difficultyDuration);
		// Reloading the saved bytes restores the stored durations, so the next Save matches again
		// and later facts see the stored values.
		Difficulty.Load(new BinaryReader(new MemoryStream(saved)));
		Assert.Equal(saved, Written(Difficulty.Save));
	}

	[Fact]
	public void DifficultyClockSkipsPausesAndStopsAtTheRangesEnd()
	{
		Play.Start();
		// Trace: the range is 0 to 1. The 10 paused seconds do not count, and 59 seconds are too
		// few to rise. After 1.1 more the first call rises to 1, so the first duration lies
		// between 59 and 60.1 seconds. The second call does not rise again, and at the top of the
		// range even 61 seconds give no rise.
		Difficulty.SetDifficultyRange(0, 1);
		Difficulty.ResetDifficulty();
		Difficulty.PauseDifficultyTimer(true);
		Engine.Run(10f);
		Difficulty.PauseDifficultyTimer(false);
		Engine.Run(59f);
		Difficulty.IncreaseDifficulty();
		Assert.Equal(0, Difficulty.CurrentDifficulty);
		Engine.Run(1.1f);
		Difficulty.IncreaseDifficulty();
		Difficulty.IncreaseDifficulty();
		Assert.Equal(1, Difficulty.CurrentDifficulty);
		Engine.Run(61f);
		Difficulty.IncreaseDifficulty();
		Assert.Equal(1, Difficulty.CurrentDifficulty);
	}

	[Fact]
	public void LevelManagerRepeatsTheLastLevelAndGrowsTheTargetUpTo30()
	{
		Play.Start();
		// SetLevel is static, while TargetHerdSize and StartLevel are called on this instance
		// after Initialize.
		LevelManager levels = new LevelManager();
		levels.Initialize();
		LevelManager.SetLevel(1);
		// Index 1 targets 8 and index 4 targets 9, with StartLevel at 4 setting difficulty 2.
		// Index -1 targets 5 with difficulty 0, and index 40 is capped at 30.
		Assert.Equal(8, levels.TargetHerdSize());
		LevelManager.SetLevel(4);
		Assert.Equal(9, levels.TargetHerdSize());
		levels.StartLevel();
		Assert.Equal(2, Difficulty.CurrentDifficulty);
		LevelManager.SetLevel(-1);
		Assert.Equal(5, levels.TargetHerdSize());
		levels.StartLevel();
		Assert.Equal(0, Difficulty.CurrentDifficulty);
		LevelManager.SetLevel(40);
		Assert.Equal(30, levels.TargetHerdSize());
	}

	[Fact]
	public void LevelPlaysPredefinedPartsInOrderAndIsDoneAfterItsLastSequence()
	{
		Play.Start();
		Hazards.Initialize();
		// The first sequence is predefined. Its parts come out in order: background 1, then the
		// intro part itself, compared by reference.
		SequencePart intro = new SequencePart(0, HAZARD.INTRO_1), beach = new SequencePart(2);
		Level level = new Level(5);
		level.Sequences = new LevelSequence[] {
			new LevelSequence(LevelSequence.SEQUENCE.PREDEFINED, new SequencePart[] { new SequencePart(1), intro }, null, -1f),
			new LevelSequence(LevelSequence.SEQUENCE.RANDOM, null, new LevelPart[] { new LevelPart(1, 0, new float[] { 1f }) }, -1f),
			new LevelSequence(LevelSequence.SEQUENCE.PREDEFINED, new SequencePart[] { beach }, null, -1f) };
		level.Start();
		Assert.Equal(1, level.GetNextPart(0).BackgroundIndex);
		Assert.Same(intro, level.GetNextPart(0));
		// The random sequence has one part with chance 1 at difficulty 0, so every draw gives
		// background 1, and after three draws the level is not done.
		for (int i = 0; i < 3; i++)
			Assert.Equal(1, level.GetNextPart(0).BackgroundIndex);
		Assert.False(level.Done());
		// GoToLastSequence moves past the random sequence. The last sequence gives its one part
		// and then null, and only after that null is the level done.
		level.GoToLastSequence();
		Assert.Same(beach, level.GetNextPart(0));
		Assert.False(level.Done());
		Assert.Null(level.GetNextPart(0));
		Assert.True(level.Done());
	}

	[Fact]
	public void RandomSequenceEndsAfterItsDurationAndDrawsPartsByDifficulty()
	{
		Play.Start();
		Hazards.Initialize();
		// Part 0 has chance 1 only at difficulty 0 and part 1 only at difficulty 1, so each draw
		// is certain. The duration of 2 ends the sequence between 1.9 and 2.1 seconds.
		LevelSequence sequence = new LevelSequence(LevelSequence.SEQUENCE.RANDOM, null, new LevelPart[] {
			new LevelPart(0, 0, new float[] { 1f, 0f }), new LevelPart(1, 0, new float[] { 0f, 1f }) }, 2f);
		sequence.Start();
		Assert.Equal(0, sequence.GetNextPart(0).BackgroundIndex);
		Assert.Equal(1, sequence.GetNextPart(1).BackgroundIndex);
		Engine.Run(1.9f);
		Assert.False(sequence.Done());
		Engine.Run(0.2f);
		Assert.True(sequence.Done());
	}

	[Fact]
	public void HazardSetRouletteFollowsTheChancesOfTheDifficulty()
	{
		// At difficulty 0 the chances are 0.2 for HAZARD_1 and 0.3 for HAZARD_3. HAZARD_2 has no
		// array, and the counts show any other result taking the remaining half.
		HazardSet set = new HazardSet(new HazardSpawnChance[] {
			new HazardSpawnChance(HAZARD.HAZARD_1, new float[] { 0.2f, 0f }), new HazardSpawnChance(HAZARD.HAZARD_2, null),
			new HazardSpawnChance(HAZARD.HAZARD_3, new float[] { 0.3f, 1f }) });
		// A fixed seed makes the 10000 draws repeatable, so the ±200 bands hold on every run.
		UnityEngine.Random.seed = 7;
		int[] counts = new int[3];
		for (int i = 0; i < 10000; i++)
		{
			HAZARD hazard = set.GetRandomHazard(0);
			counts[hazard == HAZARD.HAZARD_1 ? 0 : hazard == HAZARD.HAZARD_3 ? 1 : 2]++;
		}
		Assert.InRange(counts[0], 1800, 2200);
		Assert.InRange(counts[1], 2800, 3200);
		Assert.InRange(counts[2], 4800, 5200);
		// At difficulty 1, HAZARD_1 has 0 and HAZARD_3 has 1, so every draw is HAZARD_3.
		for (int i = 0; i < 100; i++)
			Assert.Equal(HAZARD.HAZARD_3, set.GetRandomHazard(1));
	}

	[Fact]
	public void HerdFillsRowsUpToFourWideAndRefillsTheTopmostHoleFirst()
	{
		Play.Start();
		PirateList.ZombiePrefab = Resources.Load("Prefabs/ZombiesVsPirates/ZombieCell");
		GameObject go = new GameObject("Player");
		Herd herd = go.AddComponent<Herd>();
		Build.Set(herd, "_spawnPoint", new GameObject("SpawnPoint").transform);
		int depth = 0;
		// The handler keeps the last depth reported while nodes are added.
		herd.OnDepthChange += d => depth = d;
		Cell[] zombies = new Cell[14];
		for (int i = 0; i < zombies.Length; i++)
			zombies[i] = herd.AddNode();
		int[] rows = new int[6];
		int row = 0;
		// Rows are walked down the left edge through LeftChild and along each row through Right.
		// The 14 cells fill rows of 1, 2, 3, 4 and 4.
		for (HerdNode head = herd.Root; head != null; head = head.Pyramid.LeftChild, row++)
			for (HerdNode node = head; node != null; node = node.Pyramid.Right)
				rows[row]++;
		Assert.Equal(new int[] { 1, 2, 3, 4, 4, 0 }, rows);
		Assert.Equal(5, depth);
		// With five rows, the root's target x is -3 - 3 × 0.7 = -5.1.
		Assert.Equal(-3f - 3 * 0.7f, herd.RootTargetPos.x, 4);
		Assert.Equal(5, herd.Root.Pyramid.LeftChild.Pyramid.LeftChild.Pyramid.LeftChild.Pyramid.LeftChild.GetDepth());

		// Cell 13 is in the bottom row, and cell 4 is the second child of row 1's first node.
		// Refilling picks that upper hole before the bottom one.
		herd.DeleteCell(zombies[13]);
		herd.DeleteCell(zombies[4]);
		Assert.Equal(12, herd.Size);
		Cell refill = herd.AddNode();
		Assert.Same(refill, herd.Root.Pyramid.LeftChild.Pyramid.RightChild.Zombie);
		Assert.Equal(13, herd.Size);
	}

	[Fact]
	public void AFollowerTakesTheLeadersPlaceWhenTheLeaderDies()
	{
		Level(0, 3);
		Play.Do("tap SkipButton\nwait 3");
		Herd herd = Engine.Find("Player").GetComponent<Herd>();
		Cell leader = herd.Root.Zombie;
		// Die is called directly. Three frames later a follower has become the root, the herd
		// holds 2, and the new leader's object is on layer 12.
		leader.Die();
		Play.Do("frames 3");
		Assert.Equal(2, herd.Size);
		Assert.NotSame(leader, herd.Root.Zombie);
		Assert.NotNull(herd.Root.Zombie);
		Assert.Equal(12, herd.Root.Zombie.gameObject.layer);
		Assert.Equal("2", Play.Shown("HerdSizeValue"));
	}

	[Fact]
	public void SpriteAnimatorLoopsReturnsToThePreviousAnimationAndReportsDoneAndEvents()
	{
		Play.Start();
		// Only walk, attack and die are loaded, so IDLE in slot 2 of the animator has no frames.
		SpriteAnimationManager.OverrideAnimation(SkinAnimationSets._animationID, SkinAnimationSets._prefabStrings[0]);
		GameObject manager = new GameObject("SpriteAnimationManager");
		manager.AddComponent<SpriteAnimationManager>().AnimationSet = new ANIMATION_ID[] {
			ANIMATION_ID.ZOMBIE1_1_WALK, ANIMATION_ID.ZOMBIE1_1_ATTACK, ANIMATION_ID.ZOMBIE1_1_DIE };
		SpriteAnimationManager.Load();
		Play.Do("frames 6");
		Assert.True(SpriteAnimationManager.IsReady());
		GameObject go = new GameObject("Animated");
		SpriteRenderer look = go.AddComponent<SpriteRenderer>();
		SpriteAnimator animator = go.AddComponent<SpriteAnimator>();
		animator.Animations = new ANIMATION_ID[] { ANIMATION_ID.ZOMBIE1_1_WALK, ANIMATION_ID.ZOMBIE1_1_ATTACK, ANIMATION_ID.ZOMBIE1_1_IDLE, ANIMATION_ID.NONE };
		string done = null;
		animator.OnDone += (id, index) => done += id + ":" + index + " ";
		animator.AutoPlay = true;
		Play.Do("frames 2");
		// The walk is a two-frame loop: frame 0 at start, frame 1 after 0.15 seconds, and frame 0
		// again 0.1 seconds later.
		Assert.Equal("Zombie1_1/Zombie1_1Walk0", look.sprite.name);
		Play.Do("wait 0.15");
		Assert.Equal("Zombie1_1/Zombie1_1Walk1", look.sprite.name);
		Play.Do("wait 0.1");
		Assert.Equal("Zombie1_1/Zombie1_1Walk0", look.sprite.name);

		// An animation that is not loaded and a NONE slot are ignored.
		animator.Play(2);
		animator.Play(3);
		Play.Do("frames 1");
		Assert.Equal("Zombie1_1/Zombie1_1Walk0", look.sprite.name);
		// Attack is played with true. After its last frame the animator returns to the walk in
		// slot 0.
		animator.Play(1, true);
		Play.Do("frames 1");
		Assert.Equal("Zombie1_1/Zombie1_1Attack0", look.sprite.name);
		Assert.False(animator.IsEventFrame());
		Play.Do("wait 0.15");
		// Frame 1 of the attack is the event frame. OnDone fires only after the last frame, with
		// the attack's id and its slot 1.
		Assert.True(animator.IsEventFrame());
		Assert.Null(done);
		Play.Do("wait 0.1");
		Assert.Equal("ZOMBIE1_1_ATTACK:1 ", done);
		Assert.Equal("Zombie1_1/Zombie1_1Walk0", look.sprite.name);
		Assert.Equal(0, animator.GetCurrentAnimationIndex());
	}

	[Fact]
	public void ScrollerShiftsItsTilesOneOverAndFillsTheLastFromTheLevel()
	{
		Level(0);
		Play.Do("tap SkipButton");
		Transform scroller = Engine.Find("BackgroundScroller").transform;
		SpriteRenderer[] tiles = new SpriteRenderer[PlayScenes.TILES];
		for (int i = 0; i < tiles.Length; i++)
			tiles[i] = Engine.Find("Tiles" + i).GetComponent<SpriteRenderer>();
		Sprite[] before = Array.ConvertAll(tiles, t => t.sprite);
		float x = scroller.position.x;
		// Steps frame by frame, keeping the sprites from before each step. The loop stops at the
		// first frame where x falls, which is the jump back, or after 300 frames.
		for (int frames = 0; scroller.position.x >= x && frames < 300; frames++)
		{
			x = scroller.position.x;
			before = Array.ConvertAll(tiles, t => t.sprite);
			Play.Do("frames 1");
		}
		// The jump puts the scroller at 9.52. Each tile then holds the sprite the next tile in
		// index order had just before, and the last tile gets Sand or Grass from the level.
		Assert.Equal(9.52f, scroller.position.x, 3);
		for (int i = 0; i < tiles.Length - 1; i++)
			Assert.Same(before[i + 1], tiles[i].sprite);
		Assert.Contains(tiles[tiles.Length - 1].sprite.name, new string[] { "Sand", "Grass" });
	}
}
