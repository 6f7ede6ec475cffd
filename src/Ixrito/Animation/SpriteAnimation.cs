/*
 * Holds one animation's frame sprites, per-frame durations in seconds, loop flag and optional
 * event frame; Valid checks that both arrays exist and pair up.
 */
using UnityEngine;

namespace Ixrito.Animation {
	[System.Serializable]
	public class SpriteAnimation : MonoBehaviour
	{
		public ANIMATION_ID ID;
		public Sprite[] Frames;
		public float[] Duration;
		public bool Loop;
		public int EventFrame = -1;
	
		public bool Valid() {
			bool valid = true;
			if (Frames == null || Duration == null || Frames.Length != Duration.Length) {
				valid = false;
			}	
			return valid;
		}
	}
}
