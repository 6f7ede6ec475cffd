// The prefabs a level loads by path, as Unity's prefab files would hold them: cells, cell shapes, level pieces and sprite animations, all with blank art.
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixrito.Animation;
using Ixrito.CellEngine;

public static class Prefabs
{
	public const string LEVEL_TILES = "Prefabs/ZombiesVsPirates/LevelTiles/";
	public const string BEACH = LEVEL_TILES + "Beach";
	public const string POINTS = "Prefabs/ZombiesVsPirates/Points";
	public const string FLYING_COIN = "Prefabs/ZombiesVsPirates/FlyingCoin";
	public const string FLYING_CARD = "Prefabs/ZombiesVsPirates/FlyingCard";
	/// <summary>The intros' triggers, a layer that the zombies' scanners do not touch (Scenes sets the matrix).</summary>
	public const int INTRO_TRIGGER_LAYER = 8;

	/// <summary>
	/// What each hazard piece brings: P a pirate spawn point, A an animal spawn point, F a spawn point for a campfire, R a
	/// rock and W a barrel to break (Hazard8 and Hazard12 are bare ground).
	/// </summary>
	static readonly string[] _hazardEnemies = { "R", "P", "A", "PP", "PF", "PA", "AW", "PP", "", "PR", "AA", "PPA", "", "FP", "AW", "PPP" };

	/// <summary>The animation path behind each ANIMATION_ID value, as SpriteAnimationManager lists it before any skin takes over.</summary>
	static string[] _animationNames;

	public static void Register()
	{
		_animationNames = (string[])SpriteAnimationManager.PrefabName.Clone();
		for (int i = 0; i < SkinAnimationSets._animationID.Length; i++)
			_animationNames[(int)SkinAnimationSets._animationID[i]] = SkinAnimationSets._prefabStrings[0][i];

		Engine.RegisterPrefab("Prefabs/ZombiesVsPirates/ZombieCell", Zombie);
		Engine.RegisterPrefab("Prefabs/PlayerCell", () => CellObject("PlayerCell", CellShapeList.FUNCTION.EAT, CellShapeList.SHAPE_SET.GEO, CellShapeList.SHAPE.CIRCLE));
		Engine.RegisterPrefab("Prefabs/ZombiesVsPirates/Pirate", Pirate);
		Engine.RegisterPrefab("Prefabs/Animal", Animal);
		foreach (CellShapeList.SHAPE shape in Enum.GetValues(typeof(CellShapeList.SHAPE)))
		{
			string path = CellShapeList.ShapePrefab(shape);
			Engine.RegisterPrefab(path, () => Shape(path.Substring(path.LastIndexOf('/') + 1)));
		}
		for (int i = 0; i < _hazardEnemies.Length; i++)
		{
			int index = i;
			Engine.RegisterPrefab(LEVEL_TILES + "Hazard" + i, () => Hazard(index));
		}
		Engine.RegisterPrefab(LEVEL_TILES + "IntroAnimation1", IntroAnimation1);
		Engine.RegisterPrefab(LEVEL_TILES + "IntroAnimation2", IntroAnimation2);
		Engine.RegisterPrefab(LEVEL_TILES + "OutroAnimation1", OutroAnimation1);
		Engine.RegisterPrefab(BEACH, () => Piece("Beach"));
		Engine.RegisterPrefab(POINTS, Points);
		Engine.RegisterPrefab(FLYING_COIN, () => Flying("FlyingCoin"));
		Engine.RegisterPrefab(FLYING_CARD, () => Flying("FlyingCard"));
		FightPrefabs.Register();
		RegisterAnimations();
	}

	public static Sprite Blank(string name)
	{
		return new Sprite { name = name };
	}

	/// <summary>One SpriteAnimation a path: every name SpriteAnimationManager lists and every skin's, each with its ID.</summary>
	static void RegisterAnimations()
	{
		HashSet<string> done = new HashSet<string>();
		for (int i = 0; i < _animationNames.Length; i++)
			RegisterAnimation(_animationNames[i], (ANIMATION_ID)i, done);
		foreach (string[] skin in SkinAnimationSets._prefabStrings)
			for (int i = 0; i < skin.Length; i++)
				RegisterAnimation(skin[i], SkinAnimationSets._animationID[i], done);
	}

	static void RegisterAnimation(string name, ANIMATION_ID id, HashSet<string> done)
	{
		if (!done.Add(name))
			return;
		Engine.RegisterPrefab(SpriteAnimationManager.PrefabPath + name, () =>
		{
			SpriteAnimation animation = Build.Add<SpriteAnimation>(Build.Obj(name.Substring(name.LastIndexOf('/') + 1)));
			animation.ID = id;
			animation.Frames = new Sprite[] { Blank(name + "0"), Blank(name + "1") };
			animation.Duration = new float[] { 0.1f, 0.1f };
			// Dying and striking play once; the strike's second frame is where the blow lands.
			animation.Loop = !name.EndsWith("Die") && !name.EndsWith("Attack");
			if (name.EndsWith("Attack"))
				animation.EventFrame = 1;
			return animation.gameObject;
		});
	}

	static ANIMATION_ID Id(string name)
	{
		int index = Array.IndexOf(_animationNames, name);
		return index < 0 ? ANIMATION_ID.NONE : (ANIMATION_ID)index;
	}

	/// <summary>
	/// A cell's look: a sprite, its animator (zombies idle, walk, attack, die; pirates idle, walk, attack, die, still, swim;
	/// animals idle, walk, die) and a trigger whose contacts CellShape passes to the Cell.
	/// </summary>
	public static GameObject Shape(string name)
	{
		GameObject go = Build.Obj(name);
		Build.Add<SpriteRenderer>(go).sprite = Blank(name);
		// 0.6 round, so that a chaser's step still closes on a target that runs at the herd's pull-back.
		Build.Add<CircleCollider2D>(go, "_isTrigger", true, "_radius", 0.6f);
		Build.Add<CellCollider>(go);
		string[] animations = null;
		if (name.StartsWith("Zombie1_"))
			animations = new string[] { name + "/" + name + "Idle", name + "/" + name + "Walk", name + "/" + name + "Attack", name + "/" + name + "Die" };
		else if (name.StartsWith("Pirate"))
		{
			string plain = name.Substring(0, 7) + "/" + name.Substring(0, 7) + "_";
			string armed = name.EndsWith("Sword") ? name.Substring(0, 7) + "_Sword/" + name.Substring(0, 7) + "_Sword" : plain;
			animations = new string[] { armed + "Idle", armed + "Walk", armed + "Attack", plain + "Die", armed + "Still", plain + "Swim" };
		}
		else if (name == "Chicken" || name == "Pig")
			animations = new string[] { name + "Idle", name + "Walk", name + "Die" };
		else if (name == "Fire")
			animations = new string[] { "Campfire" };
		// Zombies walk (and the fire burns) from the start: the intros only ever stop their zombie.
		if (animations != null)
			Build.Add<SpriteAnimator>(go, "Animations", Array.ConvertAll(animations, Id), "AutoPlay", name == "Fire" || name.StartsWith("Zombie"),
				"AutoPlayAnimation", name == "Fire" ? 0 : 1);
		FightPrefabs.Arm(go, name);
		return go;
	}

	/// <summary>A cell: a weightless body, a trigger, its shape holder and the Cell; the player's side wakes it.</summary>
	public static GameObject CellObject(string name, CellShapeList.FUNCTION function, CellShapeList.SHAPE_SET set, CellShapeList.SHAPE shape)
	{
		GameObject go = Build.Obj(name);
		Build.Add<Rigidbody2D>(go).gravityScale = 0f;
		Build.Add<CircleCollider2D>(go).isTrigger = true;
		Build.Add<CellShape>(go);
		Build.Add<Cell>(go, "_function", function, "_shapeSet", set, "_shape", shape, "WakeOnStart", false);
		return go;
	}

	/// <summary>
	/// A herd zombie: it follows its node's target (HerdInstinct) with a little wander, goes for what its scanner finds
	/// ahead (AttackDrive; the scanner also lets pirates strike), taunts now and then and can burn.
	/// </summary>
	public static GameObject Zombie()
	{
		GameObject go = CellObject("ZombieCell", CellShapeList.FUNCTION.HERD, CellShapeList.SHAPE_SET.ZOMBIE, CellShapeList.SHAPE.ZOMBIE_1_1);
		Cell cell = go.GetComponent<Cell>();
		WanderAroundPoint wander = Build.Add<WanderAroundPoint>(go);
		Build.Set(cell, "_herdInstinct", Build.Add<HerdInstinct>(go, "_body", go.GetComponent<Rigidbody2D>(), "_wander", wander));
		GameObject drive = Build.Obj("AttackDrive", go);
		drive.layer = FightPrefabs.UNBLOCK_LAYER;
		Build.Set(cell, "_attackDrive", Build.Add<AttackDrive>(drive, "_scanner", Build.Add<CircleCollider2D>(drive, "_isTrigger", true, "_radius", 2f)));
		Taunt taunt = Taunt(go, "Taunt", global::Taunt.MODE.ZOMBIE);
		Build.Set(taunt, "_tauntRateMin", 3f);
		Build.Set(taunt, "_tauntRateMax", 8f);
		Build.Set(cell, "_taunt", taunt);
		Build.Set(cell, "_ignitable", Build.Add<Flammable>(go, "FireResistantTime", 5f, "_burnPrefab", new GameObject[] { FightPrefabs.Art("Flames") }));
		return go;
	}

	/// <summary>A speech bubble child that a Cell or AnimalAI makes speak.</summary>
	public static Taunt Taunt(GameObject parent, string name, Taunt.MODE mode)
	{
		GameObject go = Build.Obj(name, parent);
		GameObject bubble = Build.Obj("Bubble", go, 0f, 1f);
		return Build.Add<Taunt>(go, "_bubble", bubble, "_text", Build.Add<TextMesh>(bubble), "_mode", mode);
	}

	/// <summary>
	/// A pirate (its weapons come with its shape): woken at once, in the convertible group, a target for zombies; it sees
	/// zombies coming within its range and carries a shield that the spawn point keeps or drops.
	/// </summary>
	public static GameObject Pirate()
	{
		GameObject go = CellObject("Pirate", CellShapeList.FUNCTION.NONE, CellShapeList.SHAPE_SET.PIRATE, CellShapeList.SHAPE.PIRATE_1_SWORD);
		go.layer = FightPrefabs.TARGET_LAYER;
		Build.Add<CircleCollider2D>(Build.Obj("Range", go), "_isTrigger", true, "_radius", 2f);
		Cell cell = go.GetComponent<Cell>();
		GameObject runaway = Taunt(go, "RunawayTaunt", global::Taunt.MODE.RUNAWAY_PIRATE).gameObject;
		runaway.SetActive(false);
		Build.Set(cell, "WakeOnStart", true);
		Build.Set(cell, "_taunt", Taunt(go, "Taunt", global::Taunt.MODE.PIRATE));
		Build.Set(cell, "_runawayTaunt", runaway.GetComponent<Taunt>());
		GameObject shields = Build.Obj("ShieldContainer", go);
		FightPrefabs.Shield(shields);
		Build.Set(cell, "_shieldContainer", shields);
		Build.Add<CellAI>(go, "_cell", cell);
		return go;
	}

	/// <summary>A chicken (half become pigs when spawned) that wanders with the ground; food for the herd, which goes for it.</summary>
	public static GameObject Animal()
	{
		GameObject go = CellObject("Animal", CellShapeList.FUNCTION.NONE, CellShapeList.SHAPE_SET.ZOMBIE, CellShapeList.SHAPE.CHICKEN);
		go.layer = FightPrefabs.TARGET_LAYER;
		Cell cell = go.GetComponent<Cell>();
		Build.Set(cell, "WakeOnStart", true);
		Build.Set(cell, "Group", SETTINGS.FOOD_GROUP);
		Build.Add<AnimalAI>(go, "_cell", cell, "_taunt", Taunt(go, "Taunt", global::Taunt.MODE.PIG));
		return go;
	}

	/// <summary>A piece of ground that the BackgroundScroller lays on a tile and moves along.</summary>
	public static GameObject Piece(string name)
	{
		GameObject go = Build.Obj(name);
		Build.Add<EnvironmentObject>(go);
		Build.Add<SpriteRenderer>(Build.Obj("Art", go)).sprite = Blank(name);
		return go;
	}

	/// <summary>A hazard piece with what it brings, above and below the middle in turn.</summary>
	static GameObject Hazard(int index)
	{
		GameObject go = Piece("Hazard" + index);
		string enemies = _hazardEnemies[index];
		for (int i = 0; i < enemies.Length; i++)
		{
			float x = 0.5f - i, y = i % 2 == 0 ? 1.5f : -1.5f;
			if (enemies[i] == 'R' || enemies[i] == 'W')
				FightPrefabs.Obstacle(go, (enemies[i] == 'R' ? "Rock" : "Barrel") + i, x, y / 2f, enemies[i] == 'R' ? EffectManager.EFFECT.ROCK_HIT : EffectManager.EFFECT.WOOD_HIT);
			else if (enemies[i] == 'A')
				Build.Add<AnimalSpawnPoint>(Build.Obj("AnimalSpawnPoint" + i, go, x, y), "AreaWidth", 3f, "AreaHeight", 2f);
			else
				Build.Add<PirateSpawnPoint>(Build.Obj("PirateSpawnPoint" + i, go, x, y), "AreaWidth", 3f, "AreaHeight", 2f,
					"SpawnSettings", enemies[i] == 'F' ? PirateSpawns(_fire) : PirateSpawns(_pirates[(index + i) % _pirates.Length]));
		}
		return go;
	}

	/// <summary>The pirate kinds a spawn point draws from, the first the likeliest while the difficulty is low.</summary>
	static readonly PirateProperties.NAME[][] _pirates = {
		new PirateProperties.NAME[] { PirateProperties.NAME.UNARMED_PIRATE_RUNAWAY, PirateProperties.NAME.SWORD_PIR_STAY_LOW, PirateProperties.NAME.GUN_PIRATE_STAY_LOW },
		new PirateProperties.NAME[] { PirateProperties.NAME.SWORD_PIR_STAY_LOW, PirateProperties.NAME.SWORD_PIR_BESER_LOW, PirateProperties.NAME.BOMB_PIR_LOW },
		new PirateProperties.NAME[] { PirateProperties.NAME.SWORD_PIR_SHIELD_LOW, PirateProperties.NAME.BOMB_PIR_SHIELD_LOW, PirateProperties.NAME.GUN_PIRATE_STAY_LOW } };
	static readonly PirateProperties.NAME[] _fire = { PirateProperties.NAME.FIRE_SET1 };

	/// <summary>One entry a difficulty: pirates come more often and more of them are armed as it rises; a fire always comes.</summary>
	static PirateSpawnPoint.SpawnProps[] PirateSpawns(PirateProperties.NAME[] kinds)
	{
		PirateSpawnPoint.SpawnProps[] settings = new PirateSpawnPoint.SpawnProps[5];
		for (int d = 0; d < settings.Length; d++)
		{
			float first = 0.6f - 0.1f * d;
			settings[d] = new PirateSpawnPoint.SpawnProps { ChanceToSpawnAtAll = kinds.Length == 1 ? 1f : 0.6f + 0.1f * d, Pirate = kinds,
				ChanceForPirateType = kinds.Length == 1 ? new float[] { 1f } : new float[] { first, (1f - first) / 2f, (1f - first) / 2f } };
		}
		return settings;
	}

	/// <summary>
	/// The first intro: trigger 0 starts its animator, trigger 1 (just behind) tells the game; it shows the player's zombie at
	/// its marker.
	/// </summary>
	static GameObject IntroAnimation1()
	{
		GameObject go = Piece("IntroAnimation1");
		AnimationTrigger[] triggers = new AnimationTrigger[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject trigger = Build.Obj("Triggers" + i, go, 2.4f - 0.4f * i, 0f);
			trigger.layer = INTRO_TRIGGER_LAYER;
			Build.Add<BoxCollider2D>(trigger, "_isTrigger", true).size = new Vector2(0.2f, 0.6f);
			triggers[i] = Build.Add<AnimationTrigger>(trigger, "TriggerID", i);
		}
		Build.Add<GenericIntroAnimation>(go, "_triggers", triggers, "_animator", Build.Add<Animator>(go),
			"_zombie", Build.Obj("Zombie", go, -1f, 0f),
			"_doomedPirate", Build.Add<Animator>(Build.Obj("DoomedPirate", go, -2f, 0f)),
			"_pirate2", Build.Add<Animator>(Build.Obj("Pirate2", go, -1.5f, 1f)),
			"_pirate5", Build.Add<Animator>(Build.Obj("Pirate5", go, -1.5f, -1f)));
		return go;
	}

	/// <summary>The second intro: its own trigger (on its right edge) tells the game; the setter sits two levels down.</summary>
	static GameObject IntroAnimation2()
	{
		GameObject go = Piece("IntroAnimation2");
		GameObject setter = Build.Obj("Animation", Build.Obj("Stage", go));
		setter.layer = INTRO_TRIGGER_LAYER;
		Build.Add<BoxCollider2D>(setter, "_isTrigger", true, "_offset", new Vector2(2.4f, 0f)).size = new Vector2(0.2f, 0.6f);
		GameObject startGraphic = Build.Obj("ZombieStartGraphic", setter, 1f, 0f);
		Build.Add<SpriteRenderer>(startGraphic).sprite = Blank("ZombieStart");
		Build.Add<AnimatorSetter>(setter, "_introAnimation", Build.Add<Animator>(setter),
			"_pirate5", Build.Add<Animator>(Build.Obj("Pirate5", setter, -1.5f, -1f)),
			"_pirate1", Build.Add<Animator>(Build.Obj("Pirate1", setter, -2f, 0f)),
			"_duck", Build.Add<Animator>(Build.Obj("Duck", setter, -1f, 1f)),
			"_zombie", Build.Obj("Zombie", setter, -1f, 0f),
			"_zombieStartGraphic", startGraphic);
		return go;
	}

	/// <summary>The outro on the beach: the first touch plays its clip.</summary>
	static GameObject OutroAnimation1()
	{
		GameObject go = Piece("OutroAnimation1");
		GameObject outro = Build.Obj("Outro", go);
		Build.Add<BoxCollider2D>(outro, "_isTrigger", true).size = new Vector2(0.5f, 6f);
		Build.Add<OutroAnimation>(outro, "_pirate", Build.Add<Animator>(Build.Obj("Pirate", outro, -1f, 0f)), "_animation", Build.Add<Animation>(outro));
		return go;
	}

	/// <summary>The rising "+N" label of ScoreCatcher.</summary>
	static GameObject Points()
	{
		GameObject go = Build.Obj("Points");
		Build.Add<Points>(go, "Text", Build.Add<TextMesh>(go), "Shadow", Build.Add<TextMesh>(Build.Obj("Shadow", go)));
		return go;
	}

	/// <summary>What a catcher throws to its target.</summary>
	static GameObject Flying(string name)
	{
		GameObject go = Build.Obj(name);
		Build.Add<SpriteRenderer>(go).sprite = Blank(name);
		Build.Add<ThrowObject>(go);
		return go;
	}
}
