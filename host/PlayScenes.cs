// The level scene (piratebay) and the level editors' scene as their scene files would hold them.
using UnityEngine;
using UnityEngine.UI;
using Ixrito.UI;
using Ixrito.Core.Timers;
using Ixrito.Animation;
using HAZARD = Hazards.HAZARD;

/// <summary>
/// Holds the builders for the level scene and the editors' scene, plus the data the editors start
/// with. Register must run before either scene can load.
/// </summary>
public static class PlayScenes
{
	/// <summary>
	/// These are the scene names the "scene" command takes.
	/// </summary>
	public const string PIRATEBAY = "piratebay";
	public const string EDITOR = "editor";
	/// <summary>Ground tiles of the scroller, 5.12 wide, from its right end leftwards: enough to fill the view.</summary>
	public const int TILES = 5;

	public static void Register()
	{
		// The level takes build index 1 and the editors 20.
		Engine.RegisterScene(PIRATEBAY, 1, PirateBay);
		Engine.RegisterScene(EDITOR, 20, Editor);
		// Prefabs.Register runs here once, alongside the two scenes.
		Prefabs.Register();
	}

	/// <summary>
	/// The level. The world scrolls right: the scroller's tiles run leftwards from x 9.5, new pieces come in on the left and
	/// go at the end of the world on the right, and the herd walks on the left half, its leader spawning at x 3.5. The
	/// HUD, the menus and the tap areas ride on the camera, which follows the leader up and down.
	/// </summary>
	static void PirateBay()
	{
		Camera camera = Build.MainCamera();
		GameObject view = camera.gameObject;
		// Top and Bottom are created with no parent, at y 7 and -7, so they stay fixed in the
		// world while the camera moves. The lag is 0.5.
		KeepTargetInView tracker = Build.Add<KeepTargetInView>(view, "_camera", camera, "_top", Build.Obj("Top", null, 0f, 7f).transform,
			"_bottom", Build.Obj("Bottom", null, 0f, -7f).transform, "_lag", 0.5f);

		GameObject player = Build.Obj("Player");
		// The spawn point is a child of the player at x 3.5, the leader's start.
		Build.Add<Herd>(player, "_spawnPoint", Build.Obj("SpawnPoint", player, 3.5f, 0f).transform);
		// The Player component receives the camera tracker, which is the link through which the
		// camera follows the herd.
		Player playerComponent = Build.Add<Player>(player, "_tracker", tracker);
		GameObject fence = Build.Obj("Fence", null, 0f, -4.5f);
		// The fence sits at y -4.5 and holds the Player and its own Animator.
		Build.Add<Fence>(fence, "_player", playerComponent, "_animator", Build.Add<Animator>(fence));

		Build.Add<Leaderboards>(Build.Obj("Leaderboards"));
		Build.Add<SpriteAnimationManager>(Build.Obj("SpriteAnimationManager"));
		Build.Add<PirateList>(Build.Obj("PirateList"), "_pirate", Pirates());
		Build.Add<EffectManager>(Build.Obj("EffectManager"));
		// There is one card sprite for each POWER_UP value below TOTAL, so the enum's values run
		// from 0 to TOTAL - 1.
		Sprite[] cards = new Sprite[(int)PowerUpManager.POWER_UP.TOTAL];
		for (int i = 0; i < cards.Length; i++)
			cards[i] = Prefabs.Blank(((PowerUpManager.POWER_UP)i).ToString());
		// The power-up list starts empty.
		Build.Add<PowerUpManager>(Build.Obj("PowerUpManager"), "_background", cards, "_powerUps", new System.Collections.Generic.List<PowerUpManager.POWER_UP>());

		// The view is passed so the difficulty label is a child of the camera and moves with it.
		BackgroundScroller scroller = Scroller(view);

		// The loading screen: the loading camera over it all, and the hints Game shows once the animations are in.
		GameObject loadingCamera = Build.Obj("LoadingCamera", null, 0f, 100f);
		Build.Add<Camera>(loadingCamera);
		GameObject hints = Build.Obj("Hints", null, 0f, 100f);
		// Each of the three hint labels starts inactive and fills one field of RandomHint.
		Build.Add<RandomHint>(hints, "Hint1", Hint("Hint1", hints, "Tap above the herd to lead it up, below to lead it down"),
			"Hint2", Hint("Hint2", hints, "Beat a pirate and he joins the herd"), "Hint3", Hint("Hint3", hints, "Cards are power-ups: blocks pay for them"));
		Build.Add<RandomQuote>(hints, "quote", Build.Label("Quote", hints, 0f, 2f));
		Build.Add<LoadingDots>(hints, "_dots", Build.Label("Dots", hints, 0f, -3f));
		hints.SetActive(false);

		// The HUD: level, blocks, score and difficulty always; the in-game panel (pause, power-ups) while playing.
		GameObject hud = Build.Obj("MenuManager", view);
		SpriteNumber money = Build.Number("Money", hud, -3f, 4.3f);
		// Adds the score and high-score numbers to the HUD at y 4.3 and 3.6.
		Score(hud);
		GameObject ingame = Build.Obj("IngameMenu", hud);
		Touch pause = Build.Button("PauseButton", ingame, 7.3f, 4.2f);
		Touch[] powerUpButtons = new Touch[3];
		SpriteNumber[] powerUpCosts = new SpriteNumber[3];
		SpriteRenderer[] powerUpSprites = new SpriteRenderer[3];
		// The three power-up buttons sit at x 7.3 and y = 2.2 - 1.6i, which is 2.2, 0.6 and -1.0.
		// Each gets a cost number and a sprite as children.
		for (int i = 0; i < 3; i++)
		{
			powerUpButtons[i] = Build.Button("PowerUpButton" + i, ingame, 7.3f, 2.2f - 1.6f * i, i, 1.2f, 1.4f);
			powerUpCosts[i] = Build.Number("PowerUpCost" + i, powerUpButtons[i].gameObject, 0f, -0.5f);
			powerUpSprites[i] = Build.Add<SpriteRenderer>(Build.Obj("PowerUpSprite" + i, powerUpButtons[i].gameObject));
		}
		// The in-game panel stays hidden until play begins.
		ingame.SetActive(false);
		// The UI camera and the world camera are the same camera, because the HUD rides on the
		// game camera. Flying coins head for the money number.
		Build.Add<CoinCatcher>(Build.Obj("CoinCatcher", hud), "Target", money.transform, "Prefab", Resources.Load(Prefabs.FLYING_COIN),
			"UICamera", camera, "WorldCamera", camera);
		// Flying cards head for the middle power-up button, the one at y 0.6.
		Build.Add<CardCatcher>(Build.Obj("CardCatcher", hud), "Target", powerUpButtons[1].transform, "Prefab", Resources.Load(Prefabs.FLYING_CARD),
			"UICamera", camera, "WorldCamera", camera);

		GameObject herdSizeLabel = Build.Obj("HerdSizeLabel", hud, -7f, -4.3f);
		SpriteNumber herdSizeValue = Build.Number("HerdSizeValue", herdSizeLabel);
		SpriteNumber herdSizeTotal = Build.Number("HerdSizeTotal", herdSizeLabel, 1.5f, 0f);
		// The herd-size label and both of its numbers start hidden.
		herdSizeLabel.SetActive(false);
		GameObject herdMax = Build.Label("HerdMaxMessage", hud, 0f, 1f, "HERD MAX!").gameObject;
		herdMax.SetActive(false);

		GameObject introMenu = Build.Obj("IntroMenu", hud);
		Touch skip = Build.Button("SkipButton", introMenu, 7f, -4f, 0, 2f, 1f);
		introMenu.SetActive(false);
		GameObject endLevelMenu = Build.Obj("EndLevelMenu", hud);
		Touch reward = Build.Button("RewardButton", endLevelMenu, 0f, 2.5f, 0, 3f, 1f);
		// The reward button is hidden on its own as well as through its inactive menu, so showing
		// the menu alone does not show the button.
		reward.gameObject.SetActive(false);
		Touch nextLevel = Build.Button("NextLevelButton", endLevelMenu, 0f, 1f, 0, 3f, 1f);
		Touch mainMenu = Build.Button("MainMenuButton", endLevelMenu, 0f, -0.5f, 0, 3f, 1f);
		Touch newSkin = Build.Button("NewSkinButton", endLevelMenu, 0f, -2f, 0, 3f, 1f);
		endLevelMenu.SetActive(false);
		GameObject loading = Build.Label("Loading", hud, 0f, 0f, "LOADING").gameObject;
		loading.SetActive(false);
		// The tap areas take the left of the view, clear of the buttons on the right.
		GameObject tap = Build.Obj("Tap", hud);
		// The up area is centred at y 2.5 and the down area at -2.5, one above the other, both at
		// x -1.
		Touch tapAreaUp = Build.Button("TapAreaUp", tap, -1f, 2.5f, 0, 12.5f, 4f);
		Touch tapAreaDown = Build.Button("TapAreaDown", tap, -1f, -2.5f, 0, 12.5f, 4f);

		// MenuManager is built before Game because Game takes it as a field. The in-game panel and
		// pause button go to an IngameMenu on a separate GameMenu object.
		MenuManager menuManager = Build.Add<MenuManager>(hud, "_gameMenu", Build.Add<IngameMenu>(Build.Obj("GameMenu", hud), "_ingameMenu", ingame, "_pauseButton", pause),
			"_pauseMenu", PauseMenu(hud), "_gameOverMenu", GameOverMenu(hud), "_loading", loading, "_introMenu", introMenu,
			"_endLevelMenu", endLevelMenu, "_tap", tap);

		// Game ties the HUD, the menus, the scroller, the loading camera, the hints and the player
		// together. CurrentLevel sits at (-7, 4.3).
		Build.Add<Game>(Build.Obj("Game"), "_herdMaxMessage", herdMax, "_herdSizeLabel", herdSizeLabel, "_herdSizeValue", herdSizeValue,
			"_herdSizeTotal", herdSizeTotal, "_currentLevel", Build.Number("CurrentLevel", hud, -7f, 4.3f), "_rewardButton", reward,
			"_hints", hints, "_musicLoop", Build.Obj("MusicLoop"), "_loadingCamera", loadingCamera, "_backgroundScroller", scroller,
			"_nextLevelButton", nextLevel, "_mainMenuButton", mainMenu, "_newSkinButton", newSkin, "_tapAreaUp", tapAreaUp,
			"_tapAreaDown", tapAreaDown, "_powerUpButton", powerUpButtons, "_skipButton", skip, "_powerUpCost", powerUpCosts,
			"_powerUpSprite", powerUpSprites, "_booster", Build.Add<CooldownTimer>(Build.Obj("Booster")), "_player", playerComponent,
			"_menuManager", menuManager, "_money", money);
	}

	/// <summary>
	/// Builds a hint label at the parent's origin, inactive.
	/// </summary>
	static GameObject Hint(string name, GameObject parent, string text)
	{
		GameObject go = Build.Label(name, parent, 0f, 0f, text).gameObject;
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The ground: tiles leftwards from the scroller at x 9.5, backgrounds 0 sand, 1 grass and 2 the beach (which brings
	/// its beach piece), and the end of the world on the right, past the view, where pieces go and cells are destroyed.
	/// </summary>
	static BackgroundScroller Scroller(GameObject view)
	{
		// The scroller sits at x 9.5 and its tiles run leftwards at 9.5 - 5.12i, which gives 9.5,
		// 4.38, -0.74, -5.86 and -10.98.
		GameObject go = Build.Obj("BackgroundScroller", null, 9.5f, 0f);
		SpriteRenderer[] tiles = new SpriteRenderer[TILES];
		for (int i = 0; i < TILES; i++)
			tiles[i] = Build.Add<SpriteRenderer>(Build.Obj("Tiles" + i, go, -5.12f * i, 0f));
		// The end of the world is a 1-by-40 trigger at x 14, on the layer given by the cell
		// engine's settings.
		GameObject end = Build.Obj("EndOfTheWorld", null, 14f, 0f);
		end.layer = Ixrito.CellEngine.SETTINGS.DESTROYAGENT_LAYER;
		Build.Add<BoxCollider2D>(end, "_isTrigger", true).size = new Vector2(1f, 40f);
		// Backgrounds and BackgroundPrefabs are parallel by index. Only index 2, the beach, has a
		// prefab; sand and grass have none. These are the background indices the editor's level
		// parts and sequence parts use.
		return Build.Add<BackgroundScroller>(go, "_tiles", tiles, "Backgrounds", new Sprite[] { Prefabs.Blank("Sand"), Prefabs.Blank("Grass"), Prefabs.Blank("Beach") },
			"BackgroundPrefabs", new GameObject[] { null, null, Resources.Load(Prefabs.BEACH) as GameObject },
			"_environmentContainer", Build.Obj("EnvironmentContainer"), "_endOfTheWorld", end,
			"_difficultyText", Build.Label("DifficultyText", view, 3f, 4.3f));
	}

	/// <summary>The score, its labels and its rising "+N" prefab.</summary>
	public static void Score(GameObject parent)
	{
		// This method is public because the prototype scene also calls it, with a null parent. The
		// two numbers sit at y 4.3 and 3.6 under the parent.
		Build.Add<ScoreCatcher>(Build.Obj("ScoreCatcher", parent), "PointsText", Build.Number("PointsText", parent, 0f, 4.3f),
			"HighScore", Build.Number("HighScore", parent, 0f, 3.6f), "PointsPrefab", Resources.Load<Points>(Prefabs.POINTS));
	}

	/// <summary>Every pirate the spawn points of the level pieces name.</summary>
	static PirateProperties[] Pirates()
	{
		// Each pirate gets a name, a behaviour and the shapes it may take.
		PirateProperties runaway = Pirate(PirateProperties.NAME.UNARMED_PIRATE_RUNAWAY, CellAI.BEHAVIOUR.STATIONARY_RUN_AWAY, CellShapeList.SHAPE.PIRATE_1, CellShapeList.SHAPE.PIRATE_2, CellShapeList.SHAPE.PIRATE_4);
		PirateProperties stay = Pirate(PirateProperties.NAME.SWORD_PIR_STAY_LOW, CellAI.BEHAVIOUR.STATIONARY, CellShapeList.SHAPE.PIRATE_1_SWORD, CellShapeList.SHAPE.PIRATE_2_SWORD);
		PirateProperties gun = Pirate(PirateProperties.NAME.GUN_PIRATE_STAY_LOW, CellAI.BEHAVIOUR.STOP_N_GO, CellShapeList.SHAPE.PIRATE_3_GUN, CellShapeList.SHAPE.PIRATE_6_GUN);
		PirateProperties berserker = Pirate(PirateProperties.NAME.SWORD_PIR_BESER_LOW, CellAI.BEHAVIOUR.BERSERKER, CellShapeList.SHAPE.PIRATE_5_SWORD);
		PirateProperties bomb = Pirate(PirateProperties.NAME.BOMB_PIR_LOW, CellAI.BEHAVIOUR.STATIONARY, CellShapeList.SHAPE.PIRATE_5);
		// Only after the pirates are built are their flags and charge-speed ranges set. The
		// berserker charges at 0.5 to 1 and the gunner at 0.25 to 0.5.
		bomb.Bomb = true;
		berserker.ChargeSpeed.Min = 0.5f;
		berserker.ChargeSpeed.Max = 1f;
		gun.ChargeSpeed.Min = 0.25f;
		gun.ChargeSpeed.Max = 0.5f;
		PirateProperties shield = Pirate(PirateProperties.NAME.SWORD_PIR_SHIELD_LOW, CellAI.BEHAVIOUR.STATIONARY, CellShapeList.SHAPE.PIRATE_1_SWORD, CellShapeList.SHAPE.PIRATE_2_SWORD);
		PirateProperties bombShield = Pirate(PirateProperties.NAME.BOMB_PIR_SHIELD_LOW, CellAI.BEHAVIOUR.STATIONARY, CellShapeList.SHAPE.PIRATE_5);
		// This chained assignment makes both shield pirates shielded and the bomb shield pirate a
		// bomb as well.
		shield.Shield = bombShield.Shield = bombShield.Bomb = true;
		PirateProperties fire = Pirate(PirateProperties.NAME.FIRE_SET1, CellAI.BEHAVIOUR.STATIONARY, CellShapeList.SHAPE.FIRE);
		// The array order is runaway, stay, gun, berserker, bomb, shield, bomb shield, fire.
		return new PirateProperties[] { runaway, stay, gun, berserker, bomb, shield, bombShield, fire };
	}

	static PirateProperties Pirate(PirateProperties.NAME name, CellAI.BEHAVIOUR behaviour, params CellShapeList.SHAPE[] shapes)
	{
		// Every pirate gets the same five numbers; only the behaviour, set next, and the shapes
		// differ.
		PirateProperties pirate = new PirateProperties(name, shapes, 2f, 4f, 0.5f, 1f, 0.5f);
		pirate.Behaviour = behaviour;
		return pirate;
	}

	/// <summary>
	/// Builds the pause menu. Unlike the main menu, the SoundToggle here sits on its own object,
	/// while its off mark is a child of the sound button.
	/// </summary>
	static PauseMenu PauseMenu(GameObject parent)
	{
		GameObject go = Build.Obj("PauseMenu", parent);
		GameObject menu = Build.Obj("Menu", go);
		Touch sound = Build.Button("SoundToggleButton", menu, 0f, -3f, 0, 2f, 1f);
		PauseMenu pause = Build.Add<PauseMenu>(go, "_menu", menu, "_resumeButton", Build.Button("ResumeButton", menu, 0f, 1.5f, 0, 3f, 1f),
			"_restartButton", Build.Button("RestartButton", menu, 0f, 0f, 0, 3f, 1f), "_mainMenuButton", Build.Button("MainMenuButton", menu, 0f, -1.5f, 0, 3f, 1f),
			"_highScoreButton", Build.Button("HighScoreButton", menu, 3f, -3f, 0, 2f, 1f), "_soundToggleButton", sound,
			"_soundToggle", Build.Add<SoundToggle>(Build.Obj("SoundToggle", menu), "_offMark", Build.Obj("OffMark", sound.gameObject)));
		// The menu's contents stay hidden until the pause menu shows them.
		menu.SetActive(false);
		return pause;
	}

	static GameOverMenu GameOverMenu(GameObject parent)
	{
		GameObject go = Build.Obj("GameOverMenu", parent);
		GameObject menu = Build.Obj("Menu", go);
		// The game-over title is a TextMesh label, while the other rows use UI Text from the Text
		// helper. The rows run from y 3 down to -0.7, and both value rows start empty.
		GameOverMenu gameOver = Build.Add<GameOverMenu>(go, "_menu", menu, "_gameOverText", Build.Label("GameOverText", menu, 0f, 3f, "GAME OVER").gameObject,
			"_clearedText", Text("ClearedText", menu, 3f, "CLEARED"), "_scoreText", Text("ScoreText", menu, 1.5f, "SCORE"),
			"_scoreValue", Text("ScoreValue", menu, 0.8f, ""), "_timeText", Text("TimeText", menu, 0f, "TIME"), "_timeValue", Text("TimeValue", menu, -0.7f, ""),
			"_mainMenuButton", Build.Button("MainMenuButton", menu, -3f, -3f, 0, 2.5f, 1f), "_restartButton", Build.Button("RestartButton", menu, 0f, -3f, 0, 2.5f, 1f),
			"_highscoreButton", Build.Button("HighscoreButton", menu, 3f, -3f, 0, 2.5f, 1f));
		menu.SetActive(false);
		return gameOver;
	}

	/// <summary>
	/// Makes a UI Text at x 0 and the given y under the parent, holding the given text.
	/// </summary>
	static Text Text(string name, GameObject parent, float y, string text)
	{
		Text label = Build.Add<Text>(Build.Obj(name, parent, 0f, y));
		label.text = text;
		return label;
	}

	/// <summary>
	/// The editors' scene: the levels, hazard sets and difficulty as a designer set them in the inspector. Their context menu
	/// commands write the data files under Assets/Resources; started, the level editor opens piratebay at its level.
	/// </summary>
	static void Editor()
	{
		// There are three levels. The target herd grows 5, 8, 12 and the difficulty ranges run 1
		// to 3, 2 to 4 and 3 to 5. The hazard set indices in the parts, 0 to 2, refer to the three
		// sets below.
		Build.Add<LevelEditor>(Build.Obj("LevelEditor"), "_levelToLoad", 2, "_level", new Level[] {
			Level(5, 1, 3, HAZARD.INTRO_1, Part(0, 0, 0.7f, 0.6f, 0.5f, 0.5f, 0.5f), Part(1, 1, 0.3f, 0.4f, 0.5f, 0.5f, 0.5f)),
			Level(8, 2, 4, HAZARD.INTRO_2, Part(0, 0, 0.5f, 0.4f, 0.4f, 0.3f, 0.3f), Part(1, 1, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f), Part(0, 2, 0.2f, 0.3f, 0.3f, 0.4f, 0.4f)),
			Level(12, 3, 5, HAZARD.INTRO_1, Part(1, 1, 0.4f, 0.4f, 0.3f, 0.3f, 0.3f), Part(0, 2, 0.6f, 0.6f, 0.7f, 0.7f, 0.7f)) });
		// Each hazard chance, like each level part, carries five values.
		Build.Add<HazardSetEditor>(Build.Obj("HazardSetEditor"), "HazardSets", new HazardSet[] {
			new HazardSet(new HazardSpawnChance[] { Chance(HAZARD.HAZARD_0, 0.2f, 0.2f, 0.2f, 0.1f, 0.1f), Chance(HAZARD.HAZARD_1, 0.5f, 0.4f, 0.3f, 0.3f, 0.3f),
				Chance(HAZARD.HAZARD_3, 0.1f, 0.2f, 0.3f, 0.3f, 0.3f), Chance(HAZARD.HAZARD_4, 0.1f, 0.1f, 0.1f, 0.2f, 0.3f) }),
			new HazardSet(new HazardSpawnChance[] { Chance(HAZARD.HAZARD_2, 0.4f, 0.3f, 0.3f, 0.2f, 0.2f), Chance(HAZARD.HAZARD_5, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f),
				Chance(HAZARD.HAZARD_6, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f) }),
			new HazardSet(new HazardSpawnChance[] { Chance(HAZARD.HAZARD_7, 0.2f, 0.3f, 0.3f, 0.3f, 0.3f), Chance(HAZARD.HAZARD_9, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f),
				Chance(HAZARD.HAZARD_11, 0.2f, 0.2f, 0.3f, 0.3f, 0.4f), Chance(HAZARD.HAZARD_13, 0.2f, 0.2f, 0.1f, 0.1f, 0f) }) });
		// The difficulty editor starts from a new Difficulty with no fields set here.
		Build.Add<DifficultyEditor>(Build.Obj("DifficultyEditor"), "_difficulty", new Difficulty());
	}

	/// <summary>A level: its intro piece after two tiles of sand, a random middle that lasts until the herd is complete, then the beach.</summary>
	static Level Level(int targetHerdSize, int difficultyStart, int difficultyFinal, HAZARD intro, params LevelPart[] middle)
	{
		// Builds one level as three sequences: a predefined start on background 0 with the intro
		// hazard on its third part, a random middle made from the given parts, and a predefined
		// end on background 2 with OUTRO_1 on its middle part.
		Level level = new Level(targetHerdSize);
		level.DifficultyLevelStart = difficultyStart;
		level.DifficultyLevelFinal = difficultyFinal;
		level.Sequences = new LevelSequence[] {
			new LevelSequence(LevelSequence.SEQUENCE.PREDEFINED, new SequencePart[] { new SequencePart(0), new SequencePart(0), new SequencePart(0, intro) }, null, -1f),
			new LevelSequence(LevelSequence.SEQUENCE.RANDOM, null, middle, -1f),
			new LevelSequence(LevelSequence.SEQUENCE.PREDEFINED, new SequencePart[] { new SequencePart(2), new SequencePart(2, HAZARD.OUTRO_1), new SequencePart(2) }, null, -1f) };
		return level;
	}

	static LevelPart Part(int backgroundIndex, int hazardSet, params float[] spawnChance)
	{
		// Part and Chance exist so the chances can be written as a params list.
		return new LevelPart(backgroundIndex, hazardSet, spawnChance);
	}

	static HazardSpawnChance Chance(HAZARD hazard, params float[] spawnChance)
	{
		return new HazardSpawnChance(hazard, spawnChance);
	}
}
