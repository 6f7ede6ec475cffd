/*
 * Checks the prototype scene, its wave settings, control test and tweak panel, the tile tools and
 * a scene of screen helpers, all driven through Play scripts. GameSettings keeps its values in
 * statics, and xunit builds a new instance for each fact and disposes it afterwards. So the
 * constructor and Dispose both write the seven spawn-group shares, the spawn interval, the top
 * rise speed and the split factor back to their stored values. The helpers find components by
 * object name and list an object's direct children across Engine.Objects. The facts then read
 * these settings back through the screens' labels and fields.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The prototype, its settings screens, the tile tools and the screen helpers.</summary>
public class ToolTests : System.IDisposable
{
	/// <summary>
	/// The seven default shares sum to exactly 1 (0.2 + 0.26 + 0.19 + 0.15 + 0.13 + 0.05 + 0.02).
	/// The wave settings screen shows that as 100.00% in green.
	/// </summary>
	static readonly float[] GROUPS = { 0.2f, 0.26f, 0.19f, 0.15f, 0.13f, 0.05f, 0.02f };

	/// <summary>GameSettings keeps its values in statics for the whole run: each test starts and leaves them as stored by default.</summary>
	public ToolTests()
	{
		Dispose();
	}

	public void Dispose()
	{
		Groups(GROUPS);
		GameSettings.SpawnInterval.Set(0.15f);
		GameSettings.RiseSpeedMax.Set(1f);
		GameSettings.SplitFactor.Set(2f);
	}

	/// <summary>
	/// Sets the shares in group order. At least seven values are needed, or indexing fails, and any
	/// extra values are ignored.
	/// </summary>
	static void Groups(params float[] shares)
	{
		GameSettings.GameSetting[] settings = { GameSettings.SpawnGroup1, GameSettings.SpawnGroup2, GameSettings.SpawnGroup3,
			GameSettings.SpawnGroup4, GameSettings.SpawnGroup5, GameSettings.SpawnGroup6, GameSettings.SpawnGroup7 };
		for (int i = 0; i < settings.Length; i++)
			settings[i].Set(shares[i]);
	}

	static T Find<T>(string name) where T : Component
	{
		return Engine.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Returns only direct children, in the order Engine.Objects lists them. The tile facts index
	/// into that order.
	/// </summary>
	static Transform[] Children(string name)
	{
		Transform parent = Engine.Find(name).transform;
		return Engine.Objects.Select(o => o.transform).Where(t => t.parent == parent).ToArray();
	}

	[Fact]
	public void TileToolsPopulatePaintSixteenARowAndCreateFromLoadedIndexes()
	{
		Play.Start("tiles");
		// The painter lays tiles 16 to a row, 0.7 apart, so tile 16 starts the second row at (0,
		// -0.7).
		Play.Do("frames 1\ncall TileSet PopulateTileSet\ncall TileSprite Load\ncall TileSprite CreateSprites");
		Assert.Equal(ToolScenes.TILE_COUNT, Find<TileSet>("TileSet").Tiles.Length);
		Transform[] painted = Children("TilePainter");
		Assert.Equal(ToolScenes.TILE_COUNT, painted.Length);
		Assert.Equal(0f, painted[16].localPosition.x, 3);
		Assert.Equal(-0.7f, painted[16].localPosition.y, 3);
		TileSprite sprite = Find<TileSprite>("TileSprite");
		Assert.Equal(new byte[] { 0, 1, 1, 2, 255, 17, 17, 255 }, sprite.TileIndexes);
		// Empty cells (255) get no sprite: 6 of the 8 cells are drawn, the last one at column 2, row 1.
		Transform[] fence = Children("TileSprite");
		Assert.Equal(6, fence.Length);
		Assert.Equal("Sprite6", fence[5].name);
		// Cells are 0.64 apart and the fence is 4 wide, so Sprite6 sits at column 2, row 1, which
		// is (1.28, -0.64).
		Assert.Equal(1.28f, fence[5].position.x, 3);
		Assert.Equal(-0.64f, fence[5].position.y, 3);
		Assert.Equal(ToolScenes.TILE_SHEET + "_17", fence[5].GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void TileSpriteFileIsWidthHeightThenIndexesAndLoadTakesItsLength()
	{
		// Both the current directory and Application.dataPath are moved into a fresh temporary
		// root, and both are restored in finally.
		string root = Path.Combine(Path.GetTempPath(), "tiles-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(root, "Assets", "Resources", "TileSet"));
		string oldDirectory = Directory.GetCurrentDirectory(), oldData = Application.dataPath;
		try
		{
			Directory.SetCurrentDirectory(root);
			Application.dataPath = Path.Combine(root, "Assets");
			Play.Start("tiles");
			TileSprite sprite = Find<TileSprite>("TileSprite");
			sprite.Width = 3;
			sprite.Height = 1;
			sprite.TileIndexes = new byte[] { 5, 255, 7 };
			sprite.ResourceName = "test";
			Play.Do("call TileSprite Save");
			string file = Path.Combine(root, "Assets", "Resources", "TileSet", "test.bytes");
			// The file layout is a width byte, a height byte, then the indexes: 3, 1, then 5, 255,
			// 7.
			Assert.Equal(new byte[] { 3, 1, 5, 255, 7 }, File.ReadAllBytes(file));

			// The file claims 2 × 1 but carries three indexes. Load keeps all three, so the index
			// count comes from the file's length, not from width × height.
			File.WriteAllBytes(file, new byte[] { 2, 1, 9, 8, 7 });
			Play.Do("call TileSprite Load");
			Assert.Equal(2, sprite.Width);
			Assert.Equal(1, sprite.Height);
			Assert.Equal(new byte[] { 9, 8, 7 }, sprite.TileIndexes);
		}
		finally
		{
			Directory.SetCurrentDirectory(oldDirectory);
			Application.dataPath = oldData;
		}
	}

	[Fact]
	public void PrototypeSendsMovingCellsAndTheTweakPanelLoadsReloadsAndQuits()
	{
		// The prototype has no scrolling ground; a level played before may have left its speed.
		EnvironmentSettings.Speed = 0f;
		Play.Start("prototype");
		Play.Do("frames 1\ncall CellSpawner Go\nwait 2");
		// The spawner's own cells (split halves aside), listed as sent.
		CellAI[] cells = ((System.Collections.IEnumerable)typeof(CellSpawner).GetField("_cells", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(Find<CellSpawner>("CellSpawner"))).Cast<CellAI>().Where(c => c != null).ToArray();
		// With the default interval of 0.15 seconds, 2 seconds allow about 13 sends, which sits
		// inside 10 to 14.
		Assert.InRange(cells.Length, 10, 14);
		Assert.All(cells, c => Assert.Contains(c.name, new[] { "AICell(Clone)", "MoneyBox(Clone)", "Splitter(Clone)" }));
		Assert.All(cells, c => Assert.InRange(c.transform.position.y, -4.5f, 4.5f));
		// Each cell still going moves right at 1 to 1.9 units a second; an eaten one stops.
		CellAI[] going = cells.Where(c => c.GetComponent<Cell>().IsActive()).ToArray();
		float[] from = going.Select(c => c.transform.position.x).ToArray();
		Play.Do("frames 1");
		Assert.NotEmpty(going);
		for (int i = 0; i < going.Length; i++)
			if (going[i] != null && going[i].GetComponent<Cell>().IsActive())
				Assert.InRange((going[i].transform.position.x - from[i]) / Time.deltaTime, 1f, 1.9f);

		// Escape shows the Tweakings panel. OnReload reloads the prototype with no AI cells left,
		// the two settings buttons switch scenes, and OnQuit sets QuitRequested.
		Play.Do("key Escape");
		Assert.True(Engine.Find("Tweakings").activeSelf);
		Play.Do("call ShowTweak OnReload");
		Assert.Equal("prototype", SceneManager.GetActiveScene().name);
		Assert.DoesNotContain(Engine.Objects, o => o.GetComponent<CellAI>() != null);
		Play.Do("call ShowTweak OnWaveSetting");
		Assert.Equal("wavesettings", SceneManager.GetActiveScene().name);
		Play.Do("scene prototype\ncall ShowTweak OnControlSetting");
		Assert.Equal("controltest", SceneManager.GetActiveScene().name);
		Play.Do("scene prototype\ncall ShowTweak OnQuit");
		Assert.True(Engine.QuitRequested);
	}

	/// <summary>A cell of the prototype as the spawner sends it, at a set mass (a splitter keeps its own) and speed.</summary>
	static Cell Send(string prefab, float x, float y, float mass = 0f)
	{
		// A mass of 0 or less keeps the prefab's own mass. SET with both bounds at 1 gives the
		// pace of 1 that the halves later keep.
		GameObject go = Object.Instantiate(Resources.Load(prefab), new Vector3(x, y, 0f), Quaternion.identity) as GameObject;
		if (mass > 0f)
			go.GetComponent<Cell>().SetMass(mass);
		go.GetComponent<CellAI>().SetSpeedMode(CellAI.SPEED_MODE.SET, 1f, 1f);
		return go.GetComponent<Cell>();
	}

	[Fact]
	public void CellsThatMeetEatTheLighterAndSplitOnASplitterAsFarApartAsTheControlTestSays()
	{
		EnvironmentSettings.Speed = 0f;
		Play.Start("controltest");
		// Split factor 4 is entered and saved on the control screen, and OnBack returns to the
		// prototype with it.
		Play.Do("frames 1\ntype SplitFactorInput 4\ncall ControlTweak OnSplitFactor\ncall ControlTweak OnBack\nframes 1");
		// Each pair starts 0.3 apart, so they meet. The 400 cell eats the 100 cell and ends at
		// 450, gaining half of the eaten mass.
		Cell light = Send("Prefabs/AICell", -3f, 0f, 100f), heavy = Send("Prefabs/AICell", -2.7f, 0f, 400f);
		Cell splitter = Send("Prefabs/Splitter", -3f, 3f), whole = Send("Prefabs/AICell", -2.7f, 3f, 200f);
		string shown = Play.Do("wait 2");
		Assert.False(light.IsActive());
		Assert.Equal(450f, heavy.Mass);
		Assert.False(splitter.IsActive());
		Assert.False(whole.IsActive());
		Cell[] halves = Engine.Objects.Select(o => o.GetComponent<Cell>()).Where(c => c != null && c.IsActive() && c != heavy).ToArray();
		// The 200 cell meets the splitter and leaves two active halves of 100, the only active
		// cells besides the heavy one.
		Assert.Equal(new[] { 100f, 100f }, halves.Select(c => c.Mass));
		// sqrt(200 / 2) * 0.04 * 4 apart.
		Assert.Equal(1.6f, System.Math.Abs(halves[0].transform.position.y - halves[1].transform.position.y), 1);
		// The halves keep the whole's pace of 1.
		float x = halves[0].transform.position.x;
		shown += Play.Do("wait 1");
		Assert.Equal(1f, halves[0].transform.position.x - x, 1);
		Assert.DoesNotContain("Exception", shown);
		Assert.Equal("30", Play.Shown("PointsText"));
	}

	[Fact]
	public void SpawnGroupRollTakesTheFirstGroupWhoseRunningShareReachesItElseTheFirstGroup()
	{
		// Only groups 1 and 2 have shares, with running sums 0.2 and 0.5. Trace of the rolls: 0
		// gives 1, 0.2 gives 1, 0.21 gives 2, 0.5 gives 2, 0.9 is past 0.5 and gives 0, then the
		// list wraps to 0 and gives 1.
		Groups(0f, 0.2f, 0.3f, 0f, 0f, 0f, 0f);
		Play.Start("prototype");
		Play.Do("frames 1");
		CellSpawner spawner = Find<CellSpawner>("CellSpawner");
		Build.Set(spawner, "_spawnGroupRandom", new float[] { 0f, 0.2f, 0.21f, 0.5f, 0.9f });
		MethodInfo roll = typeof(CellSpawner).GetMethod("GetSpawnGroup", BindingFlags.Instance | BindingFlags.NonPublic);
		// A group with no share is skipped even at a roll of 0; past the shares' sum, group 0; then the rolls repeat.
		int[] groups = Enumerable.Range(0, 6).Select(i => (int)roll.Invoke(spawner, null)).ToArray();
		Assert.Equal(new[] { 1, 1, 2, 2, 0, 1 }, groups);
	}

	[Fact]
	public void WaveSettingsShowStoredPercentagesSaveAllAndGoBack()
	{
		Play.Start("wavesettings");
		Play.Do("frames 1");
		Text total = Find<Text>("Total");
		// Stored shares show as percentages with two decimals, so 0.26 appears as 26.00.
		Assert.Equal("26.00", Play.Shown("CellGroups1"));
		Assert.Equal("30.00", Play.Shown("Splitters"));
		Assert.Equal("100.00%", total.text);
		Assert.Equal(Color.green, total.color);

		// Raising group 1 from 20 to 30 makes a total of 110%, shown red. OnSet stores 0.3 under
		// SPAWN_GROUP_1 and the interval as 0.5.
		Play.Do("type CellGroups0 30\ntype Interval 0.5\ncall GameSettings OnSet 0");
		Assert.Equal("110.00%", total.text);
		Assert.Equal(Color.red, total.color);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("SPAWN_GROUP_1", 0f), 4);
		Assert.Equal(0.5f, GameSettings.SpawnInterval.Get());
		Play.Do("call GameSettings OnBack");
		Assert.Equal("prototype", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void WaveSettingsTotalIsGreenOnlyWithinRoundingOfAHundred()
	{
		// 0.3333 + 0.3333 + 0.3334 is 1, shown as 100.00% in green. Typing 33.33 for the third
		// group makes 99.99%, which is already red.
		Groups(0.3333f, 0.3333f, 0.3334f, 0f, 0f, 0f, 0f);
		Play.Start("wavesettings");
		Play.Do("frames 1");
		Text total = Find<Text>("Total");
		Assert.Equal("100.00%", total.text);
		Assert.Equal(Color.green, total.color);
		Play.Do("type CellGroups2 33.33\ncall GameSettings OnSet 0");
		Assert.Equal("99.99%", total.text);
		Assert.Equal(Color.red, total.color);
	}

	[Fact]
	public void WaveSettingsStopSavingAtAFieldThatIsNotANumber()
	{
		Play.Start("wavesettings");
		// Group 1 is saved before MinSpeed fails to parse, and Interval, read after it, keeps
		// 0.15. The FormatException arrives wrapped because the call step invokes by reflection.
		Play.Do("frames 1\ntype CellGroups0 40\ntype MinSpeed fast\ntype Interval 0.5");
		TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => Play.Do("call GameSettings OnSet 0"));
		Assert.IsType<System.FormatException>(e.InnerException);
		Assert.Equal(0.4f, GameSettings.SpawnGroup1.Get(), 4);
		Assert.Equal(0.15f, GameSettings.SpawnInterval.Get());
	}

	[Fact]
	public void ControlTestDrivesTheCellSavesOnBackAndReloadsSaved()
	{
		Play.Start("controltest");
		Play.Do("frames 1");
		// A mass of 1500 with a top rise speed of 2 gives the cell a rise speed of 1.25.
		Find<Slider>("MassSlider").value = 1500f;
		Play.Do("type RiseMaxText 2\nframes 1");
		Cell cell = Find<Cell>("Cell");
		Assert.Equal(1500f, cell.Mass);
		Assert.Equal(1.25f, cell.RiseSpeed, 4);
		Assert.Equal("1500", Play.Shown("MassText"));
		// A cleared field keeps the cell's value, on screen and when saved, and the rest goes on.
		Play.Do("type RiseMaxText\ntype MassSlider 900\nframes 1");
		Assert.Equal("900", Play.Shown("MassText"));

		// OnBack saves the rise maximum 2 and the split factor 3 and returns to the prototype.
		// OnReload on the control screen shows the saved 2.
		Play.Do("type SplitFactorInput 3\ncall ControlTweak OnSplitFactor\ncall ControlTweak OnBack");
		Assert.Equal("prototype", SceneManager.GetActiveScene().name);
		Assert.Equal(2f, GameSettings.RiseSpeedMax.Get());
		Assert.Equal(3f, GameSettings.SplitFactor.Get());
		Play.Do("scene controltest\ncall ControlTweak OnReload\nframes 1");
		Assert.Equal("controltest", SceneManager.GetActiveScene().name);
		Assert.Equal("2", Play.Shown("RiseMaxText"));
		Play.Do("call ControlTweak OnQuit");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ScreenHelpersEachDoTheirPart()
	{
		Play.Start("helpers");
		// The 4.1 second wait covers one turn of the orbiter. Setting the cell colour to 75 is
		// checked below.
		string log = Play.Do("call CellColor SetColor 75\nwait 4.1");
		// One turn of the orbiter: TriggerTest reports its exit, the ignored trigger nothing; both cell colliders are entered.
		Assert.Single(log.Split('\n'), l => l == "Exit");
		Assert.Equal(2, log.Split('\n').Count(l => l == "Enter Orbiter"));
		Assert.Null(Engine.Find("SelfDestruct"));
		Assert.True(Engine.Find("QuitButton").activeSelf);
		Assert.True(Engine.Find("RateButton").activeSelf);
		Assert.Equal(-8.333f, Engine.Find("Left").transform.position.x, 2);
		Assert.Equal(43.9f, Find<CameraAspectRatioScanner>("Camera").Angle, 1);
		// Left sits at -8.333 on x. The camera angle is 43.9, and the left border is turned by it
		// the other way, giving 360 - 43.9 = 316.1.
		Assert.Equal(360f - 43.9f, Engine.Find("CameraBorderLeft").transform.localRotation.eulerAngles.y, 1);
		Assert.Equal("UI", Find<MeshRenderer>("SortedLabel").sortingLayerName);
		Assert.Equal(50, Application.targetFrameRate);
		// Light cells are blue turning cyan: a mass of 75 is half way.
		Assert.Equal(new Color(0f, 0.5f, 1f), Find<SpriteRenderer>("CellColor").material.color);
		// Red climbs 0.0025 a second toward the second colour.
		Assert.InRange(Find<SpriteRenderer>("Background").material.color.r, 0.009f, 0.011f);
		Assert.True(Find<Animator>("Animator").GetBool("attack"));

		// The Windows Phone flag hides on a Windows Phone, not on desktop Windows.
		Application.platform = RuntimePlatform.WP8Player;
		Play.Do("scene helpers\nframes 1");
		// The platform is read when the scene loads, so it is put back to desktop Windows at once
		// and later facts run as desktop.
		Application.platform = RuntimePlatform.WindowsPlayer;
		Assert.False(Engine.Find("RateButton").activeSelf);
	}
}
