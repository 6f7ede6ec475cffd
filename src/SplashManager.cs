/*
 * Shows a splash screen for a set time and then loads the next scene, after recording the stored
 * version in PlayerPrefs. Start runs the version bookkeeping once. Update then steps through
 * LIMBO, HOLDING and INITIALIZING.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashManager : MonoBehaviour
{
	enum STATE
	{
		LIMBO,
		HOLDING,
		INITIALIZING,
		LOADING
	}

	const string _versionKey = "ZVP_VERSION";
	const string _prevVersionKey = "ZVP_VERSION_PREV";
	const int _version = 1;

	private STATE _state;
	private float _timeToGo;
	
	[SerializeField]
	Text _loading;

	[SerializeField]
	private GameObject _skipButton;

	private float _holdTime = 1.0f;
	[SerializeField]
	private string _levelToLoad = "MainMenu";

	void Start ()
	{
		// On first run, with no key read back as -1, the previous version is stored as -1. If the
		// stored version differs, it becomes the previous one and _version is written. An equal
		// version changes nothing.
		int version = PlayerPrefs.GetInt(_versionKey, -1);
		if (version == -1)
		{
			PlayerPrefs.SetInt(_prevVersionKey, -1);
			PlayerPrefs.SetInt(_versionKey, _version);
		}
		else if (version != _version)
		{
			PlayerPrefs.SetInt(_prevVersionKey, version);
			PlayerPrefs.SetInt(_versionKey, _version);
		}
	}

	void Update ()
	{
		switch(_state)
		{
			case STATE.LIMBO:
				// The deadline is taken on the first frame, so with _holdTime at 1.0 the splash
				// stays about one second.
				_timeToGo = Time.timeSinceLevelLoad + _holdTime;
				_state = STATE.HOLDING;
				break;

			case STATE.HOLDING:
				if (Time.timeSinceLevelLoad >= _timeToGo)
				{
					_loading.enabled = true;
					_state = STATE.INITIALIZING;
				}
				break;

			case STATE.INITIALIZING:
				// Loading starts on the frame after the loading text is enabled.
				SceneManager.LoadScene(_levelToLoad);
				_state = STATE.LOADING;
				break;
		}		
	}
}
