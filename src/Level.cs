/*
 * Steps through an ordered list of sequences, each of which hands out level parts, and reads or
 * writes its target herd size, sequences and difficulty bounds in a fixed binary order. Start must
 * be called before GetNextPart so that the first sequence has begun.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class Level {
	[SerializeField]
	public int TargetHerdSize;
	[SerializeField]
	public LevelSequence[] Sequences;
	int _currentSequence;

	// use this vars for random difficulty boundaries
	public int DifficultyLevelStart = 1;
	public int DifficultyLevelFinal = 5;

	public Level () {}
	public Level (int targetHerdSize) {
		TargetHerdSize = targetHerdSize;
	}

	public void Start () {
		_currentSequence = 0;
		// Throws if Sequences is null or empty.
		Sequences[_currentSequence].Start();
	}

	public bool Done () {
		bool result = false;
		if (_currentSequence >= Sequences.Length) {
			result = true;
		}
		return result;
	}

	public SequencePart GetNextPart (int difficulty) {
		SequencePart result = null;
		if (_currentSequence < Sequences.Length) {
			// A finished sequence is replaced by the next one within the same call, so the caller
			// gets a part from the new sequence rather than null; null comes back only once every
			// sequence is used up.
			if (Sequences[_currentSequence].Done()) {
				GoToNextSequence();
			}
			if (_currentSequence < Sequences.Length) {
				result = Sequences[_currentSequence].GetNextPart(difficulty);
			}
		}
		return result;
	}

	public void GoToNextSequence () {
		_currentSequence++;
		if (_currentSequence < Sequences.Length) {
			Sequences[_currentSequence].Start();
		}
	}

	public void GoToLastSequence () {
		_currentSequence = Sequences.Length-1;
		Sequences[_currentSequence].Start();
	}

	public void Save (BinaryWriter bw) {
		
		bw.Write(TargetHerdSize);

		// Write our Sequence data.
		int count = (Sequences != null ? Sequences.Length : 0);
		bw.Write (count);
		for (int i = 0; i < count; i++) {
			Sequences[i].Save(bw);
		}
		bw.Write(DifficultyLevelStart);
		bw.Write(DifficultyLevelFinal);
	}

	/// <summary>
	/// Fields are read in the order Save writes them; a count of zero leaves Sequences unchanged.
	/// </summary>
	public void Load (BinaryReader br) {
		
		TargetHerdSize = br.ReadInt32();

		// Read our Sequence data.
		int count = br.ReadInt32();
		if (count > 0) {
			Sequences = new LevelSequence[count];
			for (int i = 0; i < count; i++) {
				Sequences[i] = new LevelSequence();
				Sequences[i].Load(br);
			}
		}
		DifficultyLevelStart = br.ReadInt32();
		DifficultyLevelFinal = br.ReadInt32();
	}
}
