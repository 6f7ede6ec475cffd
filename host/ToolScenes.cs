// The prototype's and the editor tools' scenes as their scene files would hold them, and the prefabs the prototype spawns.
using UnityEngine;
using UnityEngine.UI;
using Ixrito.CellEngine;

/// <summary>
/// Builds the prototype and the tool scenes, and registers the prefabs the prototype spawns and the
/// tile sheet the tile scene loads.
/// </summary>
public static class ToolScenes
{
	/// <summary>
	/// The same string is the key the sheet is registered under, the key Tiles loads its sprites
	/// from, and the prefix of every tile's name.
	/// </summary>
	public const string TILE_SHEET = "Grassland@64x64";
	public const int TILE_COUNT = 24;

	public static void Register()
	{
		// The tool scenes take build indices 10 to 14.
		Engine.RegisterScene("prototype", 10, Prototype);
		Engine.RegisterScene("wavesettings", 11, WaveSettings);
		Engine.RegisterScene("controltest", 12, ControlTest);
		Engine.RegisterScene("tiles", 13, Tiles);
		Engine.RegisterScene("helpers", 14, Helpers);
		// The three cell prefabs differ only in function and mute chance: AICell has 0, while
		// money boxes and splitters have 1.
		Engine.RegisterPrefab("Prefabs/AICell", () => AICell("AICell", CellShapeList.FUNCTION.EAT, 0f));
		Engine.RegisterPrefab("Prefabs/MoneyBox", () => AICell("MoneyBox", CellShapeList.FUNCTION.PAY, 1f));
		Engine.RegisterPrefab("Prefabs/Splitter", () => AICell("Splitter", CellShapeList.FUNCTION.SPLIT, 1f));
		// Tiles loads its sprites by this same key.
		Engine.RegisterPrefab(TILE_SHEET, TileSheet);
	}

	static void Prototype()
	{
		// The spawner uses random speeds and draws from the pirate shape set.
		Build.Add<CellSpawner>(Build.Obj("CellSpawner"), "_speedMode", CellAI.SPEED_MODE.RANDOM, "_set", CellShapeList.SHAPE_SET.PIRATE);
		// The panel's buttons send the UI events OnWaveSetting, OnControlSetting, OnReload and OnQuit to ShowTweak.
		GameObject tweakings = Build.Obj("Tweakings");
		Label("WaveSettingButton", tweakings, "Wave settings");
		Label("ControlSettingButton", tweakings, "Control test");
		Label("ReloadButton", tweakings, "Reload");
		Label("QuitButton", tweakings, "Quit");
		// The panel starts hidden and is handed to ShowTweak.
		tweakings.SetActive(false);
		Build.Add<ShowTweak>(Build.Obj("ShowTweak"), "_tweakings", tweakings);
		// A null parent puts the score objects at the top level.
		PlayScenes.Score(null);
	}

	/// <summary>A spawned cell, awake at once: its Cell rolls a shape of its function from the spawner's set; money boxes and splitters keep quiet.</summary>
	static GameObject AICell(string name, CellShapeList.FUNCTION function, float chanceToBeMute)
	{
		// CIRCLE is only the starting shape, because _randomShape is set below.
		GameObject go = Prefabs.CellObject(name, function, CellShapeList.SHAPE_SET.PIRATE, CellShapeList.SHAPE.CIRCLE);
		Cell cell = go.GetComponent<Cell>();
		Taunt taunt = Prefabs.Taunt(go, "Taunt", Taunt.MODE.PIRATE);
		// The mute chance comes from the prefab: 0 for AICell and 1 for money boxes and splitters.
		Build.Set(taunt, "_chanceToBeMute", chanceToBeMute);
		// A muted taunt never hides its bubble, so it starts hidden.
		taunt.GetComponentInChildren<TextMesh>().gameObject.SetActive(false);
		Build.Set(cell, "WakeOnStart", true);
		Build.Set(cell, "_randomShape", true);
		Build.Set(cell, "_taunt", taunt);
		// CellAI is added last, pointing at the cell configured above.
		Build.Add<CellAI>(go, "_cell", cell);
		return go;
	}

	static void WaveSettings()
	{
		// Seven group fields, named CellGroups0 to CellGroups6, fill the _cellGroups array.
		InputField[] groups = new InputField[7];
		for (int i = 0; i < groups.Length; i++)
			groups[i] = Field("CellGroups" + i);
		Build.Add<GameSettings>(Build.Obj("GameSettings"), "_cellGroups", groups, "_total", Build.Add<Text>(Build.Obj("Total")),
			"_splitters", Field("Splitters"), "_interval", Field("Interval"), "_cellsPerInterval", Field("CellsPerInterval"),
			"_minSpeed", Field("MinSpeed"), "_maxSpeed", Field("MaxSpeed"));
	}

	static void ControlTest()
	{
		// A zombie cell that wakes on start, for ControlTweak to adjust.
		Cell cell = Prefabs.CellObject("Cell", CellShapeList.FUNCTION.EAT, CellShapeList.SHAPE_SET.ZOMBIE, CellShapeList.SHAPE.ZOMBIE_1_1).GetComponent<Cell>();
		Build.Set(cell, "WakeOnStart", true);
		// Each mass slider is paired with a Text showing its value. The rise, fall and split
		// values use InputFields.
		Build.Add<ControlTweak>(Build.Obj("ControlTweak"), "_cell", cell,
			"_massSlider", Build.Add<Slider>(Build.Obj("MassSlider")), "_massText", Build.Add<Text>(Build.Obj("MassText")),
			"_riseMassSlider", Build.Add<Slider>(Build.Obj("RiseMassSlider")), "_riseMassText", Build.Add<Text>(Build.Obj("RiseMassText")),
			"_fallMassSlider", Build.Add<Slider>(Build.Obj("FallMassSlider")), "_fallMassText", Build.Add<Text>(Build.Obj("FallMassText")),
			"_riseMaxText", Field("RiseMaxText"), "_riseMinText", Field("RiseMinText"),
			"_fallMaxText", Field("FallMaxText"), "_fallMinText", Field("FallMinText"),
			"_splitFactorInput", Field("SplitFactorInput"));
	}

	/// <summary>The tile set as the editor left it after Populate, the painter, and a small fence drawn with its tiles (255 is empty).</summary>
	static void Tiles()
	{
		// The tile set loads its sprites by the sheet's key, and the painter and the tile sprite
		// both use this set.
		TileSet set = Build.Add<TileSet>(Build.Obj("TileSet"), "Filename", TILE_SHEET, "Tiles", Resources.LoadAll<Sprite>(TILE_SHEET));
		Build.Add<TilePainter>(Build.Obj("TilePainter"), "Tiles", set);
		// The index array has Width × Height entries, 4 × 2 = 8.
		Build.Add<TileSprite>(Build.Obj("TileSprite", null, 0f, -4f), "Tiles", set, "Width", 4, "Height", 2,
			"TileIndexes", new byte[] { 0, 1, 1, 2, 255, 17, 17, 255 }, "ResourceName", "smallFence");
	}

	/// <summary>A blank sprite sheet: one sprite renderer a tile.</summary>
	static GameObject TileSheet()
	{
		GameObject sheet = Build.Obj(TILE_SHEET);
		// Each of the 24 objects and its sprite share a name, from Grassland@64x64_0 to
		// Grassland@64x64_23.
		for (int i = 0; i < TILE_COUNT; i++)
			Build.Add<SpriteRenderer>(Build.Obj(TILE_SHEET + "_" + i, sheet)).sprite = new Sprite { name = TILE_SHEET + "_" + i };
		return sheet;
	}

	/// <summary>
	/// The screen helpers, each doing its part. An orbiter that the Rotator turns once in 4 s passes, a quarter turn apart,
	/// TriggerTest, then TestAnimationSetter's two CellColliders, the second beside IgnoredTrigger, which the CollisionIgnorer
	/// keeps it from touching.
	/// </summary>
	static void Helpers()
	{
		Camera camera = Build.MainCamera("Camera");
		Build.Add<CameraAspectRatioScanner>(camera.gameObject, "_camera", camera,
			"_cameraBorderLeft", Build.Obj("CameraBorderLeft", camera.gameObject).transform, "_cameraBorderRight", Build.Obj("CameraBorderRight", camera.gameObject).transform,
			"_cameraBorderTop", Build.Obj("CameraBorderTop", camera.gameObject).transform, "_cameraBorderBottom", Build.Obj("CameraBorderBottom", camera.gameObject).transform);
		Build.Add<OrthoBoundsSnapper>(Build.Obj("OrthoBoundsSnapper"), "_camera", camera, "_left", Build.Obj("Left").transform, "_right", Build.Obj("Right").transform);
		Build.Add<ResolutionSetter>(Build.Obj("ResolutionSetter"));
		// The quit button is hidden on web player and iOS, the rate button on Windows Phone.
		Build.Add<PlatformHider>(Label("QuitButton", null, "Quit"), "HideForWebPlayer", true, "HideForIOS", true);
		Build.Add<PlatformHider>(Label("RateButton", null, "Rate"), "HideForWindowsPhone", true);
		GameObject label = Label("SortedLabel", null, "Sorted");
		Build.Add<MeshRenderer>(label);
		// The label gets a MeshRenderer, then the UI sorting layer at order 5.
		Build.Add<SetSortingLayer>(label, "SortingLayerName", "UI", "SortingOrder", 5);
		GameObject background = Build.Obj("Background");
		Build.Add<BackgroundColor>(background, "_renderer", Build.Add<SpriteRenderer>(background));
		GameObject tint = Build.Obj("CellColor");
		Build.Add<CellColor>(tint, "_renderer", Build.Add<SpriteRenderer>(tint));
		// This label is set to live for 3 seconds.
		Build.Add<SelfDestruct>(Label("SelfDestruct", null, "Gone in 3 s"), "TimeToLive", 3f);

		GameObject rotator = Build.Obj("Rotator");
		// At 90 degrees a second about z, one turn takes 4 seconds.
		Build.Add<Rotator>(rotator, "Speed", new Vector3(0f, 0f, 90f));
		// Starting at (2, 0), the orbiter reaches TriggerTest at (0, 2) after 1 second, Coll at
		// (-2, 0) after 2, and Coll2 with IgnoredTrigger at (0, -2) after 3.
		GameObject orbiter = Build.Obj("Orbiter", rotator, 2f, 0f);
		// Zero gravity keeps the orbiter's body from falling off its circle.
		Build.Add<Rigidbody2D>(orbiter).gravityScale = 0f;
		Build.Add<CircleCollider2D>(orbiter).radius = 0.1f;
		// The orbiter carries both a 2D circle, for the CellCollider boxes, and a 3D sphere, for
		// the BoxCollider triggers.
		SphereCollider sphere = Build.Add<SphereCollider>(orbiter);
		sphere.radius = 0.1f;
		Build.Add<TriggerTest>(Trigger("TriggerTest", 0f, 2f));
		GameObject ignored = Trigger("IgnoredTrigger", 0f, -2f);
		Build.Add<TriggerTest>(ignored);
		// Only the sphere and the ignored trigger's 3D box are paired here. Coll2, at the same
		// spot, uses a 2D box that this pairing does not cover.
		Build.Add<CollisionIgnorer>(Build.Obj("CollisionIgnorer"), "_colliderA", sphere, "_colliderB", ignored.GetComponent<BoxCollider>());
		Build.Add<TestAnimationSetter>(Build.Obj("TestAnimationSetter"), "_animator", Build.Add<Animator>(Build.Obj("Animator")),
			"_coll", CellTrigger("Coll", -2f, 0f), "_coll2", CellTrigger("Coll2", 0f, -2f), "_attack", true);
	}

	static InputField Field(string name)
	{
		// Makes an InputField on a new top-level object.
		return Build.Add<InputField>(Build.Obj(name));
	}

	static GameObject Label(string name, GameObject parent, string text)
	{
		// Makes a UI Text object with the given text under the parent and returns its object.
		GameObject go = Build.Obj(name, parent);
		Build.Add<Text>(go).text = text;
		return go;
	}

	static GameObject Trigger(string name, float x, float y)
	{
		// Makes a 3D box trigger 0.2 by 0.2 by 1 at (x, y).
		GameObject go = Build.Obj(name, null, x, y);
		BoxCollider box = Build.Add<BoxCollider>(go);
		box.size = new Vector3(0.2f, 0.2f, 1f);
		box.isTrigger = true;
		return go;
	}

	static CellCollider CellTrigger(string name, float x, float y)
	{
		// Makes a 2D box trigger 0.2 by 0.2 at (x, y) and returns the CellCollider added to it.
		GameObject go = Build.Obj(name, null, x, y);
		BoxCollider2D box = Build.Add<BoxCollider2D>(go);
		box.size = new Vector2(0.2f, 0.2f);
		box.isTrigger = true;
		return Build.Add<CellCollider>(go);
	}
}
