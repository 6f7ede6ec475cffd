using UnityEngine;

namespace Ixrito.Core
{
	/// <summary>
	/// Plays sounds by clip id; the clips are not part of this build, so each sound is printed.
	/// Silent while sound is off (kept in PlayerPrefs under SOUND_KEY, on by default).
	/// </summary>
	public static class SoundManager
	{
		public enum SOUND_EFFECT
		{
			SOUND_EFFECT_BOMB_EXPLOSION,
			SOUND_EFFECT_BOMB_HIT,
			SOUND_EFFECT_SWORD_HIT
		}

		private const string SOUND_KEY = "SOUND_ON";

		public static bool SoundOn
		{
			get { return PlayerPrefs.GetInt(SOUND_KEY, 1) == 1; }
			set { PlayerPrefs.SetInt(SOUND_KEY, value ? 1 : 0); }
		}

		public static void PlaySound(int id)
		{
			if (SoundOn)
			{
				Debug.Log("Sound " + id);
			}
		}

		public static void PlaySound(SOUND_EFFECT effect)
		{
			if (SoundOn)
			{
				Debug.Log("Sound " + effect);
			}
		}
	}

	/// <summary>
	/// Clip ids of the shared clip table (see SoundClipManager for the ones that must not clash).
	/// </summary>
	public static class Sound
	{
		public const int SND_COIN = 4;
	}
}
