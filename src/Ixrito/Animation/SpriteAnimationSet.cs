/*
 * Pairs animation IDs with replacement prefab names in the shape OverrideAnimation takes.
 */
using UnityEngine;

namespace Ixrito.Animation {
	public class SpriteAnimationSet {
		public ANIMATION_ID[] Animations;
		public string[] PrefabStrings;
		/// <summary>
		/// Copies both arrays; prefabStrings needs at least as many entries as animations, and
		/// extras are dropped.
		/// </summary>
		public SpriteAnimationSet(ANIMATION_ID[] animations, string[] prefabStrings) { 
			Animations = new ANIMATION_ID[animations.Length];
			PrefabStrings = new string[animations.Length];
			for (int i = 0; i < animations.Length; i++) {
				Animations [i] = animations [i];
				PrefabStrings [i] = prefabStrings [i];
			}
		}
	}
}
