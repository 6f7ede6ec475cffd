/*
 * Describes one candidate part for random sequences: a background index, a hazard set index and a
 * spawn chance per difficulty, saved and loaded in a fixed binary order.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class LevelPart {
	[SerializeField]
	public float[] SpawnChance;
	public int BackgroundIndex;
	public int HazardSet;

	public LevelPart () {}
	public LevelPart (int backgroundIndex, int hazardSet, float[] spawnChance) {
		BackgroundIndex = backgroundIndex;
		HazardSet = hazardSet;
		// Copies the array so that later edits to the caller's array don't change this part.
		SpawnChance = new float[spawnChance.Length];
		for (int i = 0; i < spawnChance.Length; i++) {
			SpawnChance[i] = spawnChance[i];
		}
	}

	public void Save (BinaryWriter bw) {
		// Write our SpawnChance data.
		int listCount = (SpawnChance != null ? SpawnChance.Length : 0);
		bw.Write (listCount);
		for (int j = 0; j < listCount; j++) {
			bw.Write (SpawnChance[j]);
		}

		// Write other data.
		bw.Write (BackgroundIndex);
		bw.Write (HazardSet);
	}

	public void Load (BinaryReader br) {
		// Read our SpawnChance data.
		int listCount = br.ReadInt32();
		// With a count of zero, SpawnChance keeps its previous value, which is null on a freshly
		// built part.
		if (listCount > 0) {
			SpawnChance = new float[listCount];
			for (int j = 0; j < listCount; j++) {
				SpawnChance[j] = br.ReadSingle();
			}
		}

		// Read other data.
		BackgroundIndex = br.ReadInt32();
		HazardSet = br.ReadInt32();
	}
}
