/*
 * Reads and writes the chosen skin and the starting herd size in PlayerPrefs, caching the skin in
 * memory after the first read, with -1 marking it as not yet read.
 */
using UnityEngine;

public class Loadout {
	const string HERD_START_SIZE = "HERD_START_SIZE";
	const string SELECTED_SKIN = "SELECTED_SKIN";

	static int _skin = -1;
	public static int Skin {
		get {
			if (_skin == -1) {
				_skin = PlayerPrefs.GetInt(SELECTED_SKIN, 0);
			}
			return _skin;
		}
		set {
			_skin = value;
			PlayerPrefs.SetInt(SELECTED_SKIN, value);
		}
	}

	public static int HerdStartSize {
		get {
			return PlayerPrefs.GetInt(HERD_START_SIZE, 1);
		}
		set {
			PlayerPrefs.SetInt(HERD_START_SIZE, value);
		}
	}
	
	public static void ResetPerks () {
		Loadout.HerdStartSize = 1;
	}
}
