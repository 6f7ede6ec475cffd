/*
 * Keeps the current level number in static state, picks which loaded level to play from it, and
 * stores progress in PlayerPrefs. Levels come from the binary levels resource through Initialize.
 * The level number may run past the loaded list; the last level is then replayed with a herd
 * target that keeps growing. The selection helpers move the number between zero and the highest
 * unlocked level.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;

public class LevelManager {
	const string KEY_CURRENT_LEVEL = "ZVP_CURRENT_LEVEL";
	const string KEY_HIGHEST_LEVEL = "ZVP_HIGHEST_LEVEL";

	static Level[] _levels;
	/// <summary>
	/// Index into _levels; SetLevelIndex keeps it in range whenever the level number changes.
	/// </summary>
	static int _levelIndex = 2;
	static int _currentLevel = 1;

	private void Load () {
		Stream stream;
		BinaryReader br;

		TextAsset binFile = Resources.Load("levels") as TextAsset;
		stream = new MemoryStream(binFile.bytes);
		br = new BinaryReader(stream);
		int size = br.ReadInt32();
		if (size > 0) {
			_levels = new Level[size];
			for (int i = 0; i < size; i++) {
				_levels[i] = new Level();
				_levels[i].Load(br);
			}
		}
		SetLevelIndex();
		br.Close();
		stream.Close();
	}

	public void Initialize () {
		Load();
	}

	static void SetLevelIndex () {
		// Clamps the level number into the array: with 10 levels, level 14 plays index 9 and level
		// -2 plays index 0.
		if (_levels != null && _currentLevel >= _levels.Length) {
			_levelIndex = _levels.Length-1;
		} else if (_currentLevel < 0) {
			_levelIndex = 0;
		} else {
			_levelIndex = _currentLevel;
		}
	}

	public void StartLevel () {
		// Both stored bounds are reduced by one before they are passed on, so the defaults 1 and 5
		// become 0 and 4.
		Difficulty.SetDifficultyRange(_levels[_levelIndex].DifficultyLevelStart - 1, _levels[_levelIndex].DifficultyLevelFinal-1);
		Difficulty.ResetDifficulty();
		_levels[_levelIndex].Start();
	}

	public void GoToNextSequence () {
		_levels[_levelIndex].GoToNextSequence();
	}

	public void GoToLastSequence () {
		_levels[_levelIndex].GoToLastSequence();
	}

	public static void SetLevel (int level) {
		_currentLevel = level;
		SetLevelIndex();
	}

	public static void GoToNextLevel () {
		_currentLevel++;
		SetLevelIndex();
	}

	public SequencePart GetNextPart (int difficulty) {
		return _levels[_levelIndex].GetNextPart(difficulty);
	}

	public int TargetHerdSize () {

		int targetHerd;
		// Past the loaded levels the target grows with the level number: with 10 levels, level 12
		// needs 17, and from level 25 on the cap below holds it at 30.
		if(_currentLevel >= _levels.Length){ //infinite levels
			targetHerd = 5 + _currentLevel;
		}else{
			targetHerd = _levels[_levelIndex].TargetHerdSize;
		}
		if(targetHerd > 30){ //max herd
			targetHerd = 30;
		}

		return targetHerd;
	}
		
	public bool CurrentLevelDone () {
		bool result = false;
		if (_levelIndex >= 0 && _levelIndex < _levels.Length) {
			result = _levels[_levelIndex].Done();
		}
		return result;
	}

	public static int CurrentLevel() {
		return _currentLevel;
	}

	public static void UnlockNextLevel () {
		int nextLevel = _currentLevel + 1;
		PlayerPrefs.SetInt(KEY_CURRENT_LEVEL, nextLevel);
		// With no stored highest the default is nextLevel itself, so the first unlock always writes
		// it.
		int highest = PlayerPrefs.GetInt(KEY_HIGHEST_LEVEL, nextLevel);
		if (nextLevel >= highest) {
			PlayerPrefs.SetInt(KEY_HIGHEST_LEVEL, nextLevel);
		}
		Analytics.CustomEvent("unlock.level",
			new Dictionary<string, object> { { "level", nextLevel } } );
	}

	public static int GetHighestLevel () {
		// Falls back to the saved current level, and then to 0, when no highest level is stored.
		return PlayerPrefs.GetInt(KEY_HIGHEST_LEVEL, PlayerPrefs.GetInt(KEY_CURRENT_LEVEL, 0));
	}

	public static void SaveCurrentLevel () {
		PlayerPrefs.SetInt(KEY_CURRENT_LEVEL, _currentLevel);
	}

	public static void SetMostCurrentLevel () {
		int current = PlayerPrefs.GetInt(KEY_CURRENT_LEVEL, 0);
		SetLevel(current);
	}

	public static int MostCurrentLevel () {
		return PlayerPrefs.GetInt(KEY_CURRENT_LEVEL, 0);
	}

	public static void ResetCurrentLevel () {
		PlayerPrefs.SetInt(KEY_CURRENT_LEVEL, 0);
	}

	public static void SelectNextLevel () {
		int current = CurrentLevel();
		int highest = GetHighestLevel();
		// Forward selection stops at the highest unlocked level.
		if (current < highest) {
			SetLevel(current + 1);
		}
	}

	public static void SelectPreviousLevel () {
		int current = CurrentLevel();
		if (current > 0) {
			SetLevel(current - 1);
		}
	}
}
