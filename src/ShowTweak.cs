/*
 * Activates a tweak panel while Escape is held, and provides buttons that load the wave settings,
 * control test or current scene, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowTweak : MonoBehaviour {
	[SerializeField] private GameObject _tweakings;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.Escape)) {
			_tweakings.SetActive(true);
		}
	}

	public void OnWaveSetting() {
		// Time.timeScale is global and survives scene loads, so it is reset to normal speed before
		// switching scenes.
		Time.timeScale = 1.0f;
		SceneManager.LoadScene("wavesettings");
	}

	public void OnControlSetting() {
		Time.timeScale = 1.0f;
		SceneManager.LoadScene("controltest");
	}

	public void OnReload() {
		Time.timeScale = 1.0f;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void OnQuit() {
		Application.Quit();
	}
}
