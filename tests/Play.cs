using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs typed host commands as a player would, in a fresh persistent-data folder, and gives back
/// what the game printed. Tests share Unity-style statics, so they run one at a time.
/// </summary>
public static class Play
{
	static bool _registered;

	/// <summary>Starts the game afresh: scenes registered once, everything else reset, a new data folder.</summary>
	public static void Start(string scene = null)
	{
		if (!_registered)
		{
			Scenes.RegisterAll();
			_registered = true;
		}
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
		if (scene != null)
			Engine.LoadSceneNow(scene);
	}

	/// <summary>
	/// The level scene loaded at a level, with the skin, herd and shape the loadout would give and Random seeded;
	/// beforeLoad sets what else the start should find (saved data, say).
	/// </summary>
	public static void Level(int level, int herd, Action beforeLoad = null)
	{
		Start();
		UnityEngine.Random.seed = 1;
		Loadout.Skin = 0;
		Loadout.HerdStartSize = herd;
		Player.Shape = CellShapeList.SHAPE.ZOMBIE_1_1;
		LevelManager.SetLevel(level);
		if (beforeLoad != null)
			beforeLoad();
		Engine.LoadSceneNow(PlayScenes.PIRATEBAY);
	}

	/// <summary>Whether the named object is active in the scene.</summary>
	public static bool Active(string name)
	{
		return Engine.Find(name).activeInHierarchy;
	}

	/// <summary>Runs commands, one a line, and returns all that was printed meanwhile.</summary>
	public static string Do(string commands)
	{
		return Capture(() =>
		{
			foreach (string line in commands.Split('\n'))
				if (line.Trim().Length > 0)
					Program.Command(line.Trim());
		});
	}

	/// <summary>Runs an action and returns what it printed.</summary>
	public static string Capture(Action action)
	{
		StringWriter output = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return output.ToString();
	}

	/// <summary>What the named object shows (text or number), or null.</summary>
	public static string Shown(string name)
	{
		return Program.Shown(Engine.Find(name));
	}
}
