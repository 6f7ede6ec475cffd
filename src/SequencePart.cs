/*
 * A background index and hazard pair, written and read as two int32 values in that order, with the
 * hazard stored as its enum number.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class SequencePart {
	public int BackgroundIndex;
	public Hazards.HAZARD Hazard;

	public SequencePart (int backgroundIndex = 0, Hazards.HAZARD hazard = Hazards.HAZARD.HAZARD_NONE) {
		BackgroundIndex = backgroundIndex;
		Hazard = hazard;
	}

	public void Save (BinaryWriter bw) {
		bw.Write(BackgroundIndex);
		bw.Write((int)Hazard);
	}

	public void Load (BinaryReader br) {
		BackgroundIndex = br.ReadInt32();
		Hazard = (Hazards.HAZARD)br.ReadInt32();
	}
}
