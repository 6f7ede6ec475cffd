/*
 * Drives fights, herding, obstacles, fire, bombs, spawn points and power-ups through the engine's
 * frame loop, then checks what they log, show and leave in the scene. There are two ways to set
 * up. Level plays the first real level with a chosen herd size, money and power-up slots. Arena
 * builds a bare, still world holding only the managers that cells need, and Spawn, Pirate and
 * Bring then place cells into it by hand. Hit and Touch produce contact without physics: Hit calls
 * a shape's enter handler directly, and Touch drops a trigger on a chosen layer. Field reads
 * private state by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ixrito.Animation;
using Ixrito.CellEngine;
using UnityEngine;
using Xunit;
using NAME = PirateProperties.NAME;
using POWER_UP = PowerUpManager.POWER_UP;

/// <summary>Fighting, herding, animals, fire and power-ups, and the rules they rest on.</summary>
public class FightTests
{
	/// <summary>
	/// The first level with the loadout's herd, the blocks and the power-ups the scene holds, its intro skipped and the herd
	/// led up to y 7, clear of the level's own fights.
	/// </summary>
	static Herd Level(int herd = 1, int money = 25, params POWER_UP[] slots)
	{
		// The money is written to PlayerPrefs under MONEY_BLOCKS through the callback Play.Level
		// takes. The default of 25 matches what a fresh start shows in the menu tests.
		Play.Level(0, herd, () => PlayerPrefs.SetInt("MONEY_BLOCKS", money));
		// _powerUps is replaced by reflection with exactly the given slots, in order. A call with
		// no slots leaves the manager an empty list.
		Build.Set(Engine.Find("PowerUpManager").GetComponent<PowerUpManager>(), "_powerUps", new List<POWER_UP>(slots));
		// Every Level test starts from the state this script leaves. Changing the wait or the key
		// steps shifts the herd's height and the timing of every wait that follows.
		Play.Do("wait 7\ntap SkipButton\nkey UpArrow 7");
		return Engine.Find("Player").GetComponent<Herd>();
	}

	/// <summary>A spawn point, as a level piece holds one, that brings one kind at once at (x, y); gives what it brought.</summary>
	static GameObject Bring(NAME kind, float x, float y)
	{
		// Five identical entries, each sure to spawn and each weighting the one kind at 1.
		// Whichever entry the point reads, it brings the same kind.
		PirateSpawnPoint.SpawnProps[] settings = new PirateSpawnPoint.SpawnProps[5];
		for (int i = 0; i < settings.Length; i++)
			settings[i] = new PirateSpawnPoint.SpawnProps { ChanceToSpawnAtAll = 1f, ChanceForPirateType = new float[] { 1f }, Pirate = new NAME[] { kind } };
		Build.Add<PirateSpawnPoint>(Build.Obj("PirateSpawnPoint", null, x, y), "SpawnSettings", settings);
		// One frame lets the new point spawn. The scan below then finds the clone it made.
		Play.Do("frames 1");
		GameObject brought = null;
		// The last match in Engine.Objects is kept, the same rule Last uses for "newest". If
		// nothing was brought, the result is null.
		foreach (GameObject go in Engine.Objects)
			if (go.name == "Pirate(Clone)" || go.name == "Animal(Clone)" || go.name == "Fire(Clone)")
				brought = go;
		return brought;
	}

	/// <summary>The newest object whose name ends so.</summary>
	static GameObject Last(string name)
	{
		GameObject last = null;
		foreach (GameObject go in Engine.Objects)
			if (go.name.EndsWith(name))
				last = go;
		return last;
	}

	/// <summary>
	/// Spawn compares its prefab argument to ZOMBIE and PIRATE by string equality, so only these
	/// exact paths get the extra zombie and pirate setup.
	/// </summary>
	const string ZOMBIE = "Prefabs/ZombiesVsPirates/ZombieCell", PIRATE = "Prefabs/ZombiesVsPirates/Pirate", PLAIN = "Prefabs/PlayerCell";

	/// <summary>A still world with what cells need from a level: the sprite animations, the pirates' prefabs, the score and the effects.</summary>
	static void Arena(params PirateProperties[] pirates)
	{
		Play.Start();
		// A fixed seed makes the random rolls repeat from run to run. The counted ranges asserted
		// in later tests depend on this.
		UnityEngine.Random.seed = 1;
		// Speed 0 holds the world still. Tests that need movement set EnvironmentSettings.Speed to
		// 1 after calling Arena.
		EnvironmentSettings.Speed = 0f;
		SpriteAnimationManager.OverrideAnimation(SkinAnimationSets._animationID, SkinAnimationSets._prefabStrings[0]);
		Build.Add<SpriteAnimationManager>(Build.Obj("SpriteAnimationManager"));
		// With no pirates passed, params yields an empty array, so _pirate is empty rather than
		// null. Tests that bring cells through a spawn point pass their kinds here.
		Build.Add<PirateList>(Build.Obj("PirateList"), "_pirate", pirates);
		Build.Add<ScoreCatcher>(Build.Obj("ScoreCatcher"), "PointsText", Build.Number("PointsText", null), "PointsPrefab", Resources.Load<Points>(Prefabs.POINTS));
		Build.Add<EffectManager>(Build.Obj("EffectManager"));
		SpriteAnimationManager.Load();
		PirateList.Go();
		// Every Arena test starts two seconds into the level clock. This matters where a test
		// reads Time.timeSinceLevelLoad.
		Play.Do("wait 2");
	}

	/// <summary>A cell from its prefab at (x, y), of a shape and group, awake unless told; a zombie keeps its place, a pirate loses its shield unless told.</summary>
	static Cell Spawn(string prefab, float x, float y, CellShapeList.SHAPE shape, int group, bool awake = true, bool shield = false)
	{
		// The prefab path must name a loadable resource. Otherwise Resources.Load gives null,
		// Instantiate throws, and the test fails before any assert.
		Cell cell = (Object.Instantiate(Resources.Load(prefab), new Vector3(x, y, 0f), Quaternion.identity) as GameObject).GetComponent<Cell>();
		cell.SetShape(shape);
		cell.SetGroup(group);
		// A sleeping cell is left for the caller to wake. The dying-pirate test wakes its heir
		// through WakeOnDone instead.
		if (awake)
			cell.WakeUp();
		if (prefab == ZOMBIE)
			cell.GetComponent<HerdInstinct>().SetTarget(null, x, 0f);
		// Pass shield: true to keep the shield, as the shield test does when it needs hits turned
		// away.
		if (prefab == PIRATE && !shield)
			cell.DestroyShield();
		return cell;
	}

	/// <summary>A pirate as a spawn point sets one up, at (0, y): its shape, behaviour and a pace of 1, without its shield.</summary>
	static CellAI Pirate(CellAI.BEHAVIOUR behaviour, CellShapeList.SHAPE shape, float y)
	{
		// SET mode with 1 and 1 gives the pace the movement test measures against. For example, at
		// Speed 1 a stationary pirate is found to move exactly 1 in a second.
		CellAI ai = Spawn(PIRATE, 0f, y, shape, SETTINGS.HERD_GROUP).GetComponent<CellAI>();
		ai.SetSpeedMode(CellAI.SPEED_MODE.SET, 1f, 1f);
		ai.SetBehaviour(behaviour);
		return ai;
	}

	/// <summary>A trigger on a layer where something stands, as a zombie's scanner (26) or a zombie (11) would touch it.</summary>
	static void Touch(Component at, int layer)
	{
		// The trigger is a default circle at the component's position at the moment of the call.
		// The layer alone decides the reaction: layer 11 sends a runner back, and the unblock
		// layer lets a pirate charge or strike.
		GameObject go = Build.Obj("Touch", null, at.transform.position.x, at.transform.position.y);
		go.layer = layer;
		Build.Add<CircleCollider2D>(go, "_isTrigger", true);
	}

	/// <summary>What touching a cell's look does: the contact its shape passes on.</summary>
	static void Hit(Cell cell, GameObject weapon)
	{
		// CellEnter is called directly, so contact happens on this frame whatever the colliders'
		// sizes. The two frames after let results such as death or joining the herd apply before
		// the caller asserts.
		cell.GetComponent<CellShape>().CellEnter(weapon);
		Play.Do("frames 2");
	}

	static T Field<T>(object target, string name)
	{
		// Reads a private instance field. GetField gives null for a public or missing name, and
		// GetValue then throws; a wrong T makes the cast throw.
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	[Fact]
	public void AZombieBeatsAPirateWhoRisesAsAZombieAndAPiratesShotKillsOne()
	{
		Herd herd = Level();
		float y = herd.Root.Zombie.transform.position.y;
		// The sword pirate is brought at the leader's current height, six units to the left, so
		// the two meet.
		GameObject pirate = Bring(NAME.SWORD_PIR_STAY_LOW, -6f, y);
		// "show" appends the scene's visible text to the returned log. The bubble patterns below
		// search that text.
		string shown = Play.Do("wait 2\nshow");
		Assert.Contains("Sound 9", shown);
		Assert.Contains("Points(Clone): +10", shown);
		Assert.Equal("10", Play.Shown("PointsText"));
		// The herd count reaches 2 as soon as the pirate is beaten. The risen zombie, Zombie1,
		// stays inactive until it has risen over the next two waits.
		Assert.Equal("2", Play.Shown("HerdSizeValue"));
		Cell risen = Engine.Find("Zombie1").GetComponent<Cell>();
		Assert.False(risen.IsActive());
		shown += Play.Do("wait 2\nshow\nwait 2\nshow");
		Assert.True(risen.IsActive());
		Assert.True(pirate == null);
		Assert.Matches("Bubble: (Arg|Grr)!", shown);
		// The negative lookahead asks for at least one bubble that is none of the four shouts and
		// not a lone "!" or "?".
		Assert.Matches("Bubble: (?!(Arg|Grr|Oink|Bwaak)!|[!?]\n)", shown);

		// A gun pirate further back shoots the single remaining zombie, bringing the herd down to
		// 1.
		Bring(NAME.GUN_PIRATE_STAY_LOW, -9f, herd.Root.Zombie.transform.position.y);
		shown = Play.Do("wait 3");
		Assert.Contains("Sound 3", shown);
		Assert.Contains("Sound 10", shown);
		Assert.Equal("1", Play.Shown("HerdSizeValue"));
	}

	[Fact]
	public void AnObstacleBreaksAnAnimalGivesACardAndAFireBurnsAZombieDark()
	{
		// A herd of two, so losing the burned leader at the end still leaves one.
		Herd herd = Level(2);
		Cell leader = herd.Root.Zombie;
		Vector3 at = leader.transform.position;
		// The hazard is set just left of and below the leader, so the herd reaches it within the
		// two-second wait.
		GameObject piece = Object.Instantiate(Resources.Load(Prefabs.LEVEL_TILES + "Hazard0"), at + new Vector3(-1.5f, -0.75f, 0f), Quaternion.identity) as GameObject;
		string shown = Play.Do("wait 2");
		Assert.Contains("Sound SOUND_EFFECT_SWORD_HIT\nSound 1\n", shown);
		Assert.Null(piece.GetComponentInChildren<DestructableObject>());
		Assert.NotNull(Last("RockHit(Clone)"));

		// Four units left of the leader, so the animal is reached within four seconds. Taking it
		// fills card slot 0, which makes PowerUpButton0 show.
		Build.Add<AnimalSpawnPoint>(Build.Obj("AnimalSpawnPoint", null, at.x - 4f, at.y));
		shown = Play.Do("wait 4");
		Assert.Contains("Sound 11\nSound 4\n", shown);
		Assert.True(Engine.Find("PowerUpButton0").activeInHierarchy);

		// The fire sits 0.6 units left of the leader. After 2 s the leader burns with its red
		// channel between 0.5 and 0.7. After 3.5 s more (5.5 s in all) the burn is over and the
		// leader is out.
		Bring(NAME.FIRE_SET1, leader.transform.position.x - 0.6f, leader.transform.position.y);
		Play.Do("wait 2");
		Assert.True(leader.Burning);
		Assert.InRange(leader.GetComponent<Flammable>().Renderer.color.r, 0.5f, 0.7f);
		Play.Do("wait 3.5");
		Assert.False(leader.Burning);
		Assert.False(leader.IsActive());
		Assert.Equal("1", Play.Shown("HerdSizeValue"));
	}

	[Fact]
	public void SlotsShowTheirCostsAndEachPowerUpIsPaidForAndUsed()
	{
		Herd herd = Level(2, 70, POWER_UP.BOOST, POWER_UP.BERSERKER, POWER_UP.INCREASE_HORDE);
		Assert.Equal(new string[] { "10 (yellow)", "25 (yellow)", "30 (yellow)" }, new string[] { Play.Shown("PowerUpCost0"), Play.Shown("PowerUpCost1"), Play.Shown("PowerUpCost2") });
		// Used cards shift the others down. After the boost, the berserker sits in slot 0, so each
		// later tap is again on PowerUpButton0. Money goes 70, 60, 35, 5.
		Assert.Contains("Sound 18", Play.Do("tap PowerUpButton0\nframes 2"));
		Assert.Equal("60", Play.Shown("Money"));
		// The boost merges the herd into single file and doubles the world speed. Within four
		// seconds both return to the pyramid formation and speed 1.
		Assert.Equal(Herd.FORMATION.SINGLE_FILE_MERGED, herd.Formation);
		Assert.Equal(2f, EnvironmentSettings.Speed);
		Play.Do("wait 4");
		Assert.Equal(Herd.FORMATION.PYRAMID, herd.Formation);
		Assert.Equal(1f, EnvironmentSettings.Speed);
		// Button 2 hides once only two cards are left.
		Assert.False(Engine.Find("PowerUpButton2").activeInHierarchy);

		Assert.Contains("Sound 19", Play.Do("tap PowerUpButton0\nframes 2"));
		Assert.Equal(200f, herd.Root.Zombie.Mass);
		Assert.Equal(200, herd.Root.Zombie.Health);
		Assert.Equal("35", Play.Shown("Money"));
		// With the berserker used, the increase-horde card moves to slot 0. It is still yellow
		// because 35 covers its cost of 30.
		Assert.Equal("30 (yellow)", Play.Shown("PowerUpCost0"));
		Assert.Contains("Sound 20", Play.Do("tap PowerUpButton0\nframes 2"));
		Assert.Equal("3", Play.Shown("HerdSizeValue"));
		Assert.Equal("5", Play.Shown("Money"));
		Assert.False(Engine.Find("PowerUpButton0").activeInHierarchy);
	}

	[Fact]
	public void HitsHurtByWeaponAndGroupAndABeatenPirateJoinsItsBeater()
	{
		Arena();
		// The second zombie is placed far off at y 10, so only the bullet reaches it.
		Cell zombie = Spawn(ZOMBIE, 0f, 0f, CellShapeList.SHAPE.ZOMBIE_1_1, SETTINGS.PLAYER_GROUP);
		Cell shot = Spawn(ZOMBIE, 0f, 10f, CellShapeList.SHAPE.ZOMBIE_1_1, SETTINGS.PLAYER_GROUP);
		Cell pirate = Spawn(PLAIN, 10f, 0f, CellShapeList.SHAPE.PIRATE_1, SETTINGS.HERD_GROUP);
		Cell swordsman = Spawn(PLAIN, 20f, 0f, CellShapeList.SHAPE.PIRATE_2_SWORD, SETTINGS.HERD_GROUP);
		Cell joined = null;
		// OnHerd passes the beaten cell to the zombie's listener. The test keeps it to check that
		// it is the eaten pirate.
		zombie.OnHerd += beaten => joined = beaten;
		Play.Do("wait 2.1");
		// The true argument finds the sword's BoxCollider even while it is inactive.
		GameObject blade = swordsman.GetComponentInChildren<BoxCollider>(true).gameObject;

		// The blade's own group is the herd group, so the pirate keeps its full 100 health.
		Hit(pirate, blade);
		Assert.Equal(100, pirate.Health);
		// The zombie's shape object used as the weapon eats the pirate. The pirate goes inactive
		// and is handed to OnHerd.
		Hit(pirate, zombie.GetComponent<CellShape>().ShapeObject);
		Assert.True(pirate.Eaten);
		Assert.False(pirate.IsActive());
		Assert.Same(pirate, joined);
		Hit(zombie, blade);
		Assert.False(zombie.IsActive());

		// The bullet is made at y 30, away from every cell, so nothing touches it through physics
		// before the direct hits.
		GameObject bullet = Object.Instantiate(Resources.Load("Prefabs/ZombiesVsPirates/Bullet"), new Vector3(0f, 30f, 0f), Quaternion.identity) as GameObject;
		Hit(swordsman, bullet);
		// A bullet passes a herd-group pirate: the swordsman stays active and the bullet survives
		// for the next hit.
		Assert.True(swordsman.IsActive());
		Hit(shot, bullet);
		// Unity's overloaded == reports a destroyed object as null, which shows the bullet was
		// used up on the zombie.
		Assert.True(bullet == null);
		Assert.False(shot.IsActive());
	}

	[Fact]
	public void AZombieWhoseAnimatorIsSetInTheInspectorStrikesWithItsClawOnTheEventFrame()
	{
		Arena();
		Cell zombie = Spawn(ZOMBIE, 0f, 0f, CellShapeList.SHAPE.ZOMBIE_1_1, SETTINGS.PLAYER_GROUP);
		Play.Do("frames 3");
		SpriteAnimator animator = zombie.GetComponentInChildren<SpriteAnimator>();
		AttackDrive drive = zombie.GetComponentInChildren<AttackDrive>();
		// _spriteAnimator is filled by hand before StartAttack. Of the next 30 frames, 1 to 6 must
		// have the claw collider enabled, and no exception may appear in the log.
		Build.Set(drive, "_spriteAnimator", animator);
		BoxCollider claw = animator.GetComponentInChildren<BoxCollider>(true);
		drive.StartAttack();
		string shown = "";
		int clawOut = 0;
		for (int i = 0; i < 30; i++)
		{
			shown += Play.Do("frames 1");
			clawOut += claw.enabled ? 1 : 0;
		}
		Assert.DoesNotContain("Exception", shown);
		Assert.InRange(clawOut, 1, 6);
	}

	[Fact]
	public void EntryImmunityBlinksAndAShieldTurnsHitsAwayUntilBroken()
	{
		Arena();
		Cell zombie = Spawn(ZOMBIE, 0f, 0f, CellShapeList.SHAPE.ZOMBIE_1_1, SETTINGS.PLAYER_GROUP);
		Cell pirate = Spawn(PIRATE, 10f, 0f, CellShapeList.SHAPE.PIRATE_1_SWORD, SETTINGS.HERD_GROUP, shield: true);
		Play.Do("frames 3");
		// The zombie is hit and also killed outright. Over the next 90 frames its look is hidden
		// in 55 to 65 of them, so it blinks rather than vanishing. After another 0.3 s it is shown
		// and active again.
		Hit(zombie, pirate.GetComponentInChildren<BoxCollider>(true).gameObject);
		zombie.Die();
		Renderer look = zombie.GetComponent<CellShape>().ShapeObject.GetComponent<Renderer>();
		int hidden = 0;
		for (int i = 0; i < 90; i++)
		{
			Play.Do("frames 1");
			hidden += look.enabled ? 0 : 1;
		}
		Assert.InRange(hidden, 55, 65);
		Play.Do("wait 0.3");
		Assert.True(look.enabled);
		Assert.True(zombie.IsActive());

		GameObject claw = zombie.GetComponent<CellShape>().ShapeObject;
		// While the shield holds, the claw leaves the pirate active.
		Hit(pirate, claw);
		Assert.True(pirate.IsActive());
		// Writing _health to 0 breaks the shield. Two frames later its DestructableObject is gone,
		// and the same claw takes the pirate.
		pirate.GetComponentInChildren<DestructableObject>()._health = 0f;
		Play.Do("frames 2");
		Assert.Null(pirate.GetComponentInChildren<DestructableObject>());
		Hit(pirate, claw);
		Assert.False(pirate.IsActive());
	}

	[Fact]
	public void GrowthComesOneEventAFrameAndASplitsHalvesPartBeforeTheCellGoes()
	{
		Arena();
		Cell cell = Spawn(PLAIN, 0f, 0f, CellShapeList.SHAPE.CIRCLE, SETTINGS.PLAYER_GROUP);
		float grown = 0f;
		cell.OnGrow += (amount, group) => grown += amount;
		Play.Do("frames 3");
		// Two Grow calls in one frame are applied one per frame. After one frame the mass is 100 +
		// 300 = 400 and the scale is 2. After the next frame the mass stops at 10000, not 20400,
		// yet OnGrow reports the full 300 + 20000 = 20300.
		cell.Grow(300f, SETTINGS.HERD_GROUP);
		cell.Grow(20000f, SETTINGS.HERD_GROUP);
		Play.Do("frames 1");
		Assert.Equal(400f, cell.Mass);
		Assert.Equal(2f, cell.transform.localScale.x, 3);
		Play.Do("frames 1");
		Assert.Equal(10000f, cell.Mass);
		Assert.Equal(20300f, grown);

		// Mass 800 splits into two halves of 400. The halves exist after two frames. OnSplit fires
		// only between 0.9 and 1.2 s later, once they are more than 1.6 apart and the parent is
		// inactive.
		cell.SetMass(800f);
		cell.SetSplitPrefab(PLAIN);
		Cell[] halves = null;
		cell.OnSplit += (first, second) => halves = new Cell[] { first, second };
		cell.Split();
		Play.Do("frames 2");
		// Every Cell other than the parent counts as a half, so nothing else may be spawned in
		// this test.
		Cell[] made = Engine.Objects.Select(go => go.GetComponent<Cell>()).Where(c => c != null && c != cell).ToArray();
		Assert.Equal(2, made.Length);
		Assert.All(made, half => Assert.Equal(400f, half.Mass));
		Assert.Null(halves);
		Play.Do("wait 0.9");
		Assert.Null(halves);
		Play.Do("wait 0.3");
		Assert.NotNull(halves);
		Assert.True(Vector3.Distance(halves[0].transform.position, halves[1].transform.position) > 1.6f);
		Assert.False(cell.IsActive());
		Assert.True(halves[0].IsActive());
	}

	[Fact]
	public void ADyingPirateDriftsUntilItsHeirWakesInItsPlace()
	{
		Arena();
		EnvironmentSettings.Speed = 1f;
		Cell pirate = Spawn(PLAIN, 0f, 0f, CellShapeList.SHAPE.PIRATE_1, SETTINGS.HERD_GROUP);
		// The heir is created asleep, and WakeOnDone ties its waking to the pirate.
		Cell heir = Spawn(ZOMBIE, 5f, 5f, CellShapeList.SHAPE.ZOMBIE_1_2, SETTINGS.PLAYER_GROUP, false);
		heir.WakeOnDone(pirate);
		Play.Do("frames 3");
		pirate.Die();
		Play.Do("frames 2");
		Assert.False(pirate.IsActive());
		// DieAnmationDone is still false two frames after Die and becomes true within 0.3 s.
		Assert.False(pirate.DieAnmationDone);
		Play.Do("wait 0.3");
		Assert.True(pirate.DieAnmationDone);
		// At Speed 1 the dead pirate drifts to x 2 to 2.2 while the heir still sleeps. After 0.2 s
		// more the pirate is destroyed, and the heir wakes near its place, at x 2.2 to 2.4.
		Play.Do("wait 1.8");
		Assert.False(heir.IsActive());
		Assert.InRange(pirate.transform.position.x, 2f, 2.2f);
		Play.Do("wait 0.2\nframes 2");
		Assert.True(pirate == null);
		Assert.True(heir.IsActive());
		Assert.InRange(heir.transform.position.x, 2.2f, 2.4f);
	}

	[Fact]
	public void PiratesStandRunAwayChargeOrStopAndGoAsTheirBehaviourSays()
	{
		Arena();
		EnvironmentSettings.Speed = 1f;
		CellAI still = Pirate(CellAI.BEHAVIOUR.STATIONARY, CellShapeList.SHAPE.PIRATE_1_SWORD, 0f);
		CellAI runner = Pirate(CellAI.BEHAVIOUR.STATIONARY_RUN_AWAY, CellShapeList.SHAPE.PIRATE_1, 10f);
		CellAI berserker = Pirate(CellAI.BEHAVIOUR.BERSERKER, CellShapeList.SHAPE.PIRATE_5_SWORD, 20f);
		CellAI stopper = Pirate(CellAI.BEHAVIOUR.STOP_N_GO, CellShapeList.SHAPE.PIRATE_3_GUN, 30f);
		Play.Do("frames 3");
		Play.Do("wait 1");
		// After one second at Speed 1, three pirates have moved 1, which is the world's own pace,
		// while the stop-and-go pirate has moved 2.
		Assert.Equal(new float[] { 1f, 1f, 1f, 2f }, new CellAI[] { still, runner, berserker, stopper }.Select(ai => (float)System.Math.Round(ai.transform.position.x, 1)));
		Touch(runner, 11);
		Touch(berserker, FightPrefabs.UNBLOCK_LAYER);
		// One frame lets the triggers register before the start positions are taken.
		Play.Do("frames 1");
		float[] from = { still.transform.position.x, runner.transform.position.x, berserker.transform.position.x };
		Play.Do("wait 1");
		// Over the next second, measured from those positions, the still pirate moves 1, the
		// runner moves -0.5 and the berserker moves 2.
		Assert.Equal(1f, still.transform.position.x - from[0], 1);
		Assert.Equal(-0.5f, runner.transform.position.x - from[1], 1);
		Assert.Equal(2f, berserker.transform.position.x - from[2], 1);

		// A frame's step divided by deltaTime gives the speed: 1 means standing with the world and
		// 2 means going. All 400 frames must be one or the other, and both must occur.
		int standing = 0, moving = 0;
		for (int i = 0; i < 400; i++)
		{
			float x = stopper.transform.position.x;
			Play.Do("frames 1");
			float step = (stopper.transform.position.x - x) / Time.deltaTime;
			standing += Mathf.Abs(step - 1f) < 0.01f ? 1 : 0;
			moving += Mathf.Abs(step - 2f) < 0.01f ? 1 : 0;
		}
		Assert.Equal(400, standing + moving);
		Assert.NotEqual(0, standing);
		Assert.NotEqual(0, moving);
	}

	[Fact]
	public void PiratesStrikeOnlyOnceUnblockedTheBladeOutOnlyInTheSwingAndShotsAndBombsOnTheBeat()
	{
		Arena();
		CellAI swordsman = Pirate(CellAI.BEHAVIOUR.STATIONARY, CellShapeList.SHAPE.PIRATE_1_SWORD, 0f);
		CellAI gunner = Pirate(CellAI.BEHAVIOUR.STATIONARY, CellShapeList.SHAPE.PIRATE_3_GUN, 10f);
		CellAI bomber = Pirate(CellAI.BEHAVIOUR.STATIONARY, CellShapeList.SHAPE.PIRATE_5, 20f);
		swordsman.SetAttackRate(2f, 0.5f, 2f);
		gunner.SetAttackRate(2f, 0.5f, 1.5f);
		bomber.SetAttackRate(2f, 0.5f, 2f);
		bomber.HasBombs = true;
		// No pirate strikes in the first second, before anything unblocks it.
		Assert.DoesNotContain("Sound", Play.Do("wait 1"));
		foreach (CellAI ai in new CellAI[] { swordsman, gunner, bomber })
			Touch(ai, FightPrefabs.UNBLOCK_LAYER);
		BoxCollider blade = swordsman.GetComponentInChildren<BoxCollider>(true);
		List<float> bladeOut = new List<float>();
		// A set counts each bomb once, even though the same object is seen over many frames.
		HashSet<GameObject> bombs = new HashSet<GameObject>();
		for (int i = 0; i < 175; i++)
		{
			Play.Do("frames 1");
			if (blade.enabled)
				bladeOut.Add(Time.timeSinceLevelLoad);
			bombs.UnionWith(Engine.Objects.Where(go => go.name == "Bomb(Clone)"));
		}
		// The blade is out in 18 to 24 of the 175 frames. The first time it is out more than a
		// second after its first showing falls about 2.5 s after that first showing, which is the
		// next swing.
		Assert.InRange(bladeOut.Count, 18, 24);
		Assert.Equal(bladeOut[0] + 2.5f, bladeOut.Find(t => t > bladeOut[0] + 1f), 1);
		Assert.Equal(2, bombs.Count);
		// Bullets are counted only after the last frame, so only those still in the scene count.
		Assert.Equal(3, Engine.Objects.Count(go => go.name == "Bullet(Clone)"));
	}

	[Fact]
	public void APirateWithoutAnAnimatorStillSwingsStopsAndGoes()
	{
		Arena();
		CellAI swordsman = Pirate(CellAI.BEHAVIOUR.STOP_N_GO, CellShapeList.SHAPE.PIRATE_1_SWORD, 0f);
		swordsman.SetAttackRate(2f, 0.5f, 2f);
		Play.Do("frames 3");
		// As a shape without an animator leaves them after the wake-time lookup.
		Build.Set(swordsman, "_animator", null);
		Build.Set(swordsman, "_collider", null);
		Touch(swordsman, FightPrefabs.UNBLOCK_LAYER);
		// Within three seconds the swing still sounds, no exception is logged, and the stop-and-go
		// pirate ends between x 0.5 and 3.
		string shown = Play.Do("wait 3");
		Assert.Contains("Sound 6", shown);
		Assert.DoesNotContain("Exception", shown);
		Assert.InRange(swordsman.transform.position.x, 0.5f, 3f);
	}

	[Fact]
	public void ASpawnPointRollsItsChanceThenTheKindByTheWeights()
	{
		Play.Start();
		PirateProperties[] kinds = new NAME[] { NAME.SWORD_PIR_STAY_LOW, NAME.GUN_PIRATE_STAY_LOW, NAME.FIRE_SET1 }
			.Select(name => new PirateProperties(name, new CellShapeList.SHAPE[0], 1f, 1f, 1f, 1f, 1f)).ToArray();
		Build.Add<PirateList>(new GameObject("PirateList"), "_pirate", kinds);
		PirateSpawnPoint.SpawnProps roll = new PirateSpawnPoint.SpawnProps { ChanceToSpawnAtAll = 0.5f,
			ChanceForPirateType = new float[] { 0.2f, 0.5f, 0.3f }, Pirate = new NAME[] { NAME.SWORD_PIR_STAY_LOW, NAME.GUN_PIRATE_STAY_LOW, NAME.FIRE_SET1 } };
		// Seed 3 makes the 10000 draws repeat from run to run.
		UnityEngine.Random.seed = 3;
		int[] counts = new int[4];
		for (int i = 0; i < 10000; i++)
		{
			PirateProperties kind = roll.GetPirate();
			// Slot 3 counts the draws where the spawn chance failed and GetPirate gave null.
			counts[kind == null ? 3 : System.Array.IndexOf(kinds, kind)]++;
		}
		// Half of the draws spawn, about 5000. Weights 0.2, 0.5 and 0.3 split them into about
		// 1000, 2500 and 1500, each allowed plus or minus 150 or 200.
		Assert.InRange(counts[0], 850, 1150);
		Assert.InRange(counts[1], 2300, 2700);
		Assert.InRange(counts[2], 1350, 1650);
		Assert.InRange(counts[3], 4800, 5200);
		// Weights that fall short of the draw give the first kind.
		roll.ChanceToSpawnAtAll = 1f;
		roll.ChanceForPirateType = new float[] { 0f, 0.1f };
		// The weights sum to only 0.1, so roughly 10% of draws land on the second kind. The other
		// roughly 90% fall past the sum and give kinds[0], hence 870 to 930 of 1000.
		Assert.InRange(Enumerable.Range(0, 1000).Count(i => roll.GetPirate() == kinds[0]), 870, 930);
	}

	[Fact]
	public void ASpawnPointSetsUpItsPirateWithShieldAndBombsOrItsAnimalOrFireAndNothingPastItsDifficulties()
	{
		PirateProperties bomber = new PirateProperties(NAME.BOMB_PIR_SHIELD_LOW, new CellShapeList.SHAPE[] { CellShapeList.SHAPE.PIRATE_5 }, 2f, 2f, 1f, 1f, 0.5f);
		bomber.Shield = bomber.Bomb = true;
		bomber.ShieldHealth = 7f;
		bomber.Behaviour = CellAI.BEHAVIOUR.STOP_N_GO;
		Arena(bomber, new PirateProperties(NAME.SWORD_PIR_STAY_LOW, new CellShapeList.SHAPE[] { CellShapeList.SHAPE.PIRATE_2_SWORD }, 2f, 2f, 1f, 1f, 0.5f),
			new PirateProperties(NAME.ANIMALS_SET1, new CellShapeList.SHAPE[] { CellShapeList.SHAPE.PIG }, 2f, 2f, 1f, 1f, 0.5f),
			new PirateProperties(NAME.FIRE_SET1, new CellShapeList.SHAPE[] { CellShapeList.SHAPE.FIRE }, 2f, 2f, 1f, 1f, 0.5f));
		Difficulty.SetDifficultyRange(1, 3);
		Difficulty.ResetDifficulty();
		// The brought bomber takes its bombs, its STOP_N_GO behaviour and a shield of health 7
		// from the properties, before a single frame runs.
		CellAI ai = Bring(NAME.BOMB_PIR_SHIELD_LOW, 0f, 0f).GetComponent<CellAI>();
		Assert.True(ai.HasBombs);
		Assert.Equal(CellAI.BEHAVIOUR.STOP_N_GO, Field<CellAI.BEHAVIOUR>(ai, "_behaviour"));
		Assert.Equal(7f, ai.GetComponentInChildren<DestructableObject>()._health);
		Play.Do("frames 1");
		Assert.Equal(CellShapeList.SHAPE.PIRATE_5, ai.GetComponent<Cell>().GetShape());
		Assert.Equal(50f, ai.GetComponent<Cell>().Mass);
		Cell swordsman = Bring(NAME.SWORD_PIR_STAY_LOW, 0f, 10f).GetComponent<Cell>();
		Play.Do("frames 1");
		Assert.Null(swordsman.GetComponentInChildren<DestructableObject>());
		Assert.Equal(CellShapeList.SHAPE.PIG, Bring(NAME.ANIMALS_SET1, 0f, 20f).GetComponent<Cell>().GetShape());
		GameObject fire = Bring(NAME.FIRE_SET1, 0f, 30f);
		// The fire is found still parented under the spawn point.
		Assert.Equal("PirateSpawnPoint", fire.transform.parent.name);

		PirateSpawnPoint point = Engine.Find("PirateSpawnPoint").GetComponent<PirateSpawnPoint>();
		// Only the first entry is kept, and a second Spawn must then leave the number of Cells in
		// the scene unchanged.
		point.SpawnSettings = new PirateSpawnPoint.SpawnProps[] { point.SpawnSettings[0] };
		int cells = Engine.Objects.Count(go => go.GetComponent<Cell>() != null);
		point.Spawn();
		Assert.Equal(cells, Engine.Objects.Count(go => go.GetComponent<Cell>() != null));
	}

	[Fact]
	public void CardsFillThreeSlotsThenCoinsComeAndOnlyWhatIsAffordableIsUsed()
	{
		Herd herd = Level(1, 20, POWER_UP.BERSERKER, POWER_UP.BOOST, POWER_UP.BOOST);
		// With 20 money, the berserker's 25 shows red and the boost's 10 shows yellow. Tapping the
		// red card changes nothing: the card stays, the mass stays 100 and the money stays 20.
		Assert.Equal("25 (red)", Play.Shown("PowerUpCost0"));
		Assert.Equal("10 (yellow)", Play.Shown("PowerUpCost1"));
		Play.Do("tap PowerUpButton0\nframes 2");
		Assert.Equal(POWER_UP.BERSERKER, PowerUpManager.PowerUp(0));
		Assert.Equal(100f, herd.Root.Zombie.Mass);
		Assert.Equal("20", Play.Shown("Money"));

		// All three slots are full, so the requested power-up arrives as 5 to 9 coins, shown in
		// PointsText.
		PowerUpManager.RequestPowerUp(herd.Root.Zombie.transform.position);
		Play.Do("wait 1");
		int coins = MoneyBlocks.Blocks - 20;
		Assert.InRange(coins, 5, 9);
		Assert.Equal(coins.ToString(), Play.Shown("PointsText"));
		Assert.Equal("25 (yellow)", Play.Shown("PowerUpCost0"));
		Play.Do("tap PowerUpButton0\nframes 2");
		Assert.Equal(200f, herd.Root.Zombie.Mass);
		// Blocks was 20 + coins, and the berserker took 25, leaving coins - 5. For example, 7
		// coins give 27 and then 2.
		Assert.Equal(coins - 5, MoneyBlocks.Blocks);
		Assert.False(Engine.Find("PowerUpButton2").activeInHierarchy);

		PowerUpManager.RequestPowerUp(herd.Root.Zombie.transform.position);
		// With one slot free, the next request fills it with a card again and the money is left
		// unchanged.
		Assert.Contains("Sound 4", Play.Do("wait 1"));
		Assert.True(Engine.Find("PowerUpButton2").activeInHierarchy);
		Assert.Equal(coins - 5, MoneyBlocks.Blocks);
	}

	[Fact]
	public void AnObstacleTakesSwordHitsByMassHerdAndFireAndMayPayCoinsWhenBroken()
	{
		Arena();
		// With the multiplier at 3, half a second of sword hits takes the rock from 20 to 14. One
		// second of burning takes it to 2.
		DestructableObject.SetHerdDamageMultiplier(3);
		Cell zombie = Spawn(ZOMBIE, 0f, 0f, CellShapeList.SHAPE.ZOMBIE_1_1, SETTINGS.PLAYER_GROUP);
		Play.Do("frames 3");
		GameObject piece = Object.Instantiate(Resources.Load(Prefabs.LEVEL_TILES + "Hazard0"), new Vector3(-1.2f, -0.75f, 0f), Quaternion.identity) as GameObject;
		DestructableObject rock = piece.GetComponentInChildren<DestructableObject>();
		rock._health = 20f;
		Assert.Contains("Sound SOUND_EFFECT_SWORD_HIT", Play.Do("wait 0.5"));
		Assert.Equal(14f, rock._health, 3);
		zombie.Burn();
		Play.Do("wait 1");
		Assert.Equal(2f, rock._health, 3);
		// Seed 8 fixes the coin roll when the rock breaks: 3 coins above the starting 25.
		UnityEngine.Random.seed = 8;
		Assert.Contains("Sound 1", Play.Do("wait 1"));
		Assert.True(rock == null);
		Assert.NotNull(Last("RockHit(Clone)"));
		Assert.Equal(3, MoneyBlocks.Blocks - 25);
		Assert.Equal("3", Play.Shown("PointsText"));
	}

	[Fact]
	public void FireDarkensACellToBlackOverItsTimeThenItDiesAndNeverBurnsAgain()
	{
		Arena();
		Cell zombie = Spawn(ZOMBIE, 0f, 0f, CellShapeList.SHAPE.ZOMBIE_1_1, SETTINGS.PLAYER_GROUP);
		Flammable fire = zombie.GetComponent<Flammable>();
		int burned = 0;
		fire.OnBurned += () => burned++;
		Play.Do("frames 2");
		zombie.Burn();
		Play.Do("frames 1");
		Assert.True(zombie.Burning);
		// The flames clone is a child of the burning zombie.
		Assert.Same(zombie.transform, Last("Flames(Clone)").transform.parent);
		Play.Do("wait 2.5");
		// After 2.5 s the red channel is about 0.5 and equals the blue, so the cell darkens
		// evenly. By 5.1 s it is near 0, the flames are gone and OnBurned has fired once.
		Assert.Equal(0.5f, fire.Renderer.color.r, 1);
		Assert.Equal(fire.Renderer.color.r, fire.Renderer.color.b);
		Play.Do("wait 2.6");
		Assert.False(zombie.Burning);
		Assert.Equal(0f, fire.Renderer.color.r, 1);
		Assert.Null(Last("Flames(Clone)"));
		Assert.Equal(1, burned);
		Assert.False(zombie.IsActive());
		// Burning a dead cell again does nothing: it is not on fire and OnBurned stays at 1.
		zombie.Burn();
		Play.Do("wait 1");
		Assert.False(fire.IsOnFire());
		Assert.Equal(1, burned);
	}

	[Fact]
	public void ABombArcsOverItsThrowDistanceThenBlastsWhatIsInRangeAndGoes()
	{
		Arena();
		Cell near = Spawn(ZOMBIE, 2.5f, 0f, CellShapeList.SHAPE.ZOMBIE_1_1, SETTINGS.PLAYER_GROUP);
		Cell far = Spawn(ZOMBIE, 2f, 2.5f, CellShapeList.SHAPE.ZOMBIE_1_1, SETTINGS.PLAYER_GROUP);
		Play.Do("wait 2.1");
		Bomb bomb = (Object.Instantiate(PirateList.BombPrefab, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Bomb>();
		// top starts at 0, so only points above the bomb's starting height are tracked.
		float top = 0f, topX = 0f;
		for (int i = 0; i < 55; i++)
		{
			Play.Do("frames 1");
			if (bomb.transform.position.y > top)
			{
				top = bomb.transform.position.y;
				topX = bomb.transform.position.x;
			}
		}
		// The arc peaks at height 1 around x 1 and lands near (2, 0) within 55 frames.
		Assert.Equal(1f, top, 2);
		Assert.Equal(1f, topX, 1);
		Assert.InRange(bomb.transform.position.x, 1.95f, 2.1f);
		Assert.InRange(bomb.transform.position.y, -0.1f, 0.01f);
		// The explosion comes between 0.9 and 1.1 s after landing. It takes the zombie 0.5 from
		// the landing point and spares the one 2.5 above it.
		Assert.DoesNotContain("EXPLOSION", Play.Do("wait 0.9"));
		Assert.Contains("Sound SOUND_EFFECT_BOMB_EXPLOSION", Play.Do("wait 0.2"));
		Assert.NotNull(Last("Explosion(Clone)"));
		Play.Do("wait 0.3");
		Assert.True(bomb == null);
		Assert.False(near.IsActive());
		Assert.True(far.IsActive());
	}
}
