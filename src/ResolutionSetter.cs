/*
 * On Start, targets 50 frames per second and, when the screen is larger than the configured size,
 * switches to a smaller fullscreen resolution with the same proportions.
 */
using UnityEngine;

public class ResolutionSetter : MonoBehaviour {
	public int MaxWidth = 960;
	public int MaxHeight = 540;

	// Use this for initialization
	void Start () {
		int width = Screen.currentResolution.width;
		int height = Screen.currentResolution.height;
		int w, h;
		bool landscape = width >= height;

		Application.targetFrameRate = 50;

		if(landscape) {
			if(width > MaxWidth) {
				w = MaxWidth;
				// 1920x1080 with MaxWidth 960 gives h = 960 x 1080 / 1920 = 540; the integer
				// division truncates any fraction.
				h = (MaxWidth * height) / width;
				Screen.SetResolution(w, h, true);
			}
		}
		else {
			if(height > MaxWidth) {
				h = MaxWidth;
				w = (MaxWidth * width) / height;
				Screen.SetResolution(w, h, true);
			}
		}
	}
}
