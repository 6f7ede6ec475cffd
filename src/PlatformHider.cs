using UnityEngine;

public class PlatformHider : MonoBehaviour {
	public bool HideForWebPlayer;
	public bool HideForAndroid;
	public bool HideForIOS;
	public bool HideForWindowsPhone;
	// Use this for initialization
	void Start () {

		// Hides the object on the chosen platforms.
		if((Application.platform == RuntimePlatform.Android && HideForAndroid)
		   || 
		   ((Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WebGLPlayer) && HideForWebPlayer)
		   || 
		   (Application.platform == RuntimePlatform.IPhonePlayer && HideForIOS)
		   ||
		   (Application.platform == RuntimePlatform.WP8Player && HideForWindowsPhone)
		   ) {
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
