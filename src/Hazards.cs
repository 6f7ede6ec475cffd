/*
 * Holds the hazard prefabs and the hazard sets read from the binary hazardsets resource, and maps
 * a hazard enum value to its prefab. Initialize must run before GetHazard or GetRandomHazard,
 * because both read the static arrays it fills. A random pick goes through the set at the given
 * index, and that set chooses a hazard for the difficulty.
 */
using UnityEngine;
using System;
using System.IO;

[Serializable]
public class Hazards {
	/// <summary>
	/// Values from HAZARD_0 upward are indices into the prefab path list below, so the enum order
	/// must stay aligned with that list; OUTRO_1, for example, is 12 and loads the outro animation
	/// path.
	/// </summary>
	public enum HAZARD {
		HAZARD_NONE = -1, HAZARD_0 = 0, HAZARD_1, HAZARD_2, HAZARD_3, HAZARD_4,
		HAZARD_5, HAZARD_6, HAZARD_7, HAZARD_8, HAZARD_9, HAZARD_10, HAZARD_11,
		OUTRO_1, INTRO_1, INTRO_2, HAZARD_12, HAZARD_13, HAZARD_14, HAZARD_15
	}

	public static GameObject[] _prefabs;
	static string[] _prefabStrings = {
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard0",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard1",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard2",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard3",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard4",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard5",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard6",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard7",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard8",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard9",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard10",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard11",
		"Prefabs/ZombiesVsPirates/LevelTiles/OutroAnimation1",
		"Prefabs/ZombiesVsPirates/LevelTiles/IntroAnimation1",
		"Prefabs/ZombiesVsPirates/LevelTiles/IntroAnimation2",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard12",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard13",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard14",
		"Prefabs/ZombiesVsPirates/LevelTiles/Hazard15",
	};

	public static HazardSet[] _sets = null;

	// Loads the hazard sets and prefabs.
	public static void Initialize () {
		Load ();

		_prefabs = new GameObject[_prefabStrings.Length];
		for (int i = 0; i < _prefabs.Length; i++) {
			_prefabs[i] = Resources.Load(_prefabStrings[i]) as GameObject;
		}
	}

	public static GameObject GetHazard (HAZARD hazard) {
		GameObject result = null;
		if (hazard != HAZARD.HAZARD_NONE) {
			int hazIndex = (int)hazard;
			// Returns null for HAZARD_NONE or for any value past the loaded prefab list.
			if (hazIndex >= 0 && hazIndex < _prefabs.Length) {
				result = _prefabs[hazIndex];
			}
		}
		return result;
	}

	public static HAZARD GetRandomHazard (int set, int difficulty) {
		return _sets[set].GetRandomHazard(difficulty);
	}

	public static void Load () {
		Stream stream;
		BinaryReader br;

		TextAsset binFile = Resources.Load("hazardsets") as TextAsset;
		stream = new MemoryStream(binFile.bytes);
		br = new BinaryReader(stream);
		// The layout is an int32 set count followed by each set's own data; a count of zero or
		// less leaves _sets as it was.
		int size = br.ReadInt32();
		if (size > 0) {
			_sets = new HazardSet[size];
			for (int i = 0; i < size; i++) {
				_sets[i] = new HazardSet();
				_sets[i].Load(br);
			}
		}

		br.Close();
		stream.Close();
	}
}
