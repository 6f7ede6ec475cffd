/*
 * Produces level parts either from a fixed list in order or by weighted random choice among level
 * parts; the random mode ends after Duration seconds of level time. Start resets the position and
 * the timer, Done reports when the sequence is used up, and GetNextPart supplies one part per
 * call. A random part is built from the chosen part's background and a hazard picked from its
 * hazard set.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class LevelSequence {
	public enum SEQUENCE { RANDOM, PREDEFINED }

	public SEQUENCE Mode;
	[SerializeField]
	public SequencePart[] _predefinedParts;
	public float Duration = -1; // a value of 0 means timer won't count
	[SerializeField]
	LevelPart[] _randomParts;

	int _currentPart;
	float _timeToStop;

	public LevelSequence () {}
	public LevelSequence (SEQUENCE mode, SequencePart[] parts, LevelPart[] randomParts, float duration) {
		Mode = mode;
		_predefinedParts= parts;
		_randomParts = randomParts;
		Duration = duration;
	}

	public void Start () {
		_currentPart = 0;
		// The stop time is measured on the level clock; with a Duration of zero or less, the
		// random mode never reports done.
		_timeToStop = Time.timeSinceLevelLoad + Duration;
	}

	public bool Done () {
		bool result = false;
		switch (Mode) {
			case SEQUENCE.PREDEFINED:
				result = _currentPart >= _predefinedParts.Length;
				break;
			case SEQUENCE.RANDOM:
				if (Duration > 0) {
					result = Time.timeSinceLevelLoad >= _timeToStop;
				}
				break;
		}
		return result;
	}

	public SequencePart GetNextPart (int difficulty) {
		SequencePart result = null;
		switch (Mode) {
			case SEQUENCE.PREDEFINED:
				if (_currentPart >= 0 && _currentPart < _predefinedParts.Length) {
					result = _predefinedParts[_currentPart];
					if (_currentPart < _predefinedParts.Length) {
						_currentPart++;
					}
				}
				break;
			case SEQUENCE.RANDOM:
				LevelPart part = GetRandomPart(difficulty);
				result = new SequencePart(part.BackgroundIndex, Hazards.GetRandomHazard(part.HazardSet, difficulty));
				break;
		}
		return result;
	}

	/// <summary>
	/// Walks the parts, adding each one's chance for this difficulty to a running total, and
	/// returns the first part whose total passes the roll. With chances 0.2 and 0.5, a roll of 0.6
	/// picks the second part, while a roll of 0.8 passes no total and falls back to the first part.
	/// Difficulty must be a valid index into every part's SpawnChance.
	/// </summary>
	LevelPart GetRandomPart (int difficulty) {
		LevelPart result = _randomParts[0];
		float roll = UnityEngine.Random.value;
		float chance;
		float threshold = 0;
		bool done = false;
		for (int i = 0; i < _randomParts.Length && !done; i++) {
			chance = _randomParts[i].SpawnChance[difficulty];
			if (chance != 0f) {
				threshold += chance;
				if (roll < threshold) {
					result = _randomParts[i];
					done = true;
				}
			}
		}
		return result;
	}

	public void Save (BinaryWriter bw) {
		// Write other data.
		bw.Write ((int)Mode);
		bw.Write (Duration);

		// Write our predefined SequenceParts data.
		int count = (_predefinedParts != null ? _predefinedParts.Length : 0);
		bw.Write (count);
		for (int i = 0; i < count; i++) {
			_predefinedParts[i].Save(bw);
		}

		// Write our random LevelParts data.
		count = (_randomParts != null ? _randomParts.Length : 0);
		bw.Write (count);
		for (int i = 0; i < count; i++) {
			_randomParts[i].Save(bw);
		}
	}

	/// <summary>
	/// Reads in Save's order: mode, duration, predefined parts, then random parts.
	/// </summary>
	public void Load (BinaryReader br) {
		// Read other data.
		Mode = (SEQUENCE)br.ReadInt32();
		Duration = br.ReadSingle();

		// Read our predefined SequenceParts data.
		int count = br.ReadInt32();
		if (count > 0) {
			_predefinedParts = new SequencePart[count];
			for (int i = 0; i < count; i++) {
				_predefinedParts[i] = new SequencePart(0, Hazards.HAZARD.HAZARD_NONE);
				_predefinedParts[i].Load(br);
			}
		}

		// Read our random LevelParts data.
		count = br.ReadInt32();
		if (count > 0) {
			_randomParts = new LevelPart[count];
			for (int i = 0; i < count; i++) {
				_randomParts[i] = new LevelPart();
				_randomParts[i].Load(br);
			}
		}
	}
}
