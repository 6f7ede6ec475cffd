using UnityEngine;

/// <summary>
/// Holds no behaviour; the frame rate is set in ResolutionSetter.
/// </summary>
public class TargetFPS : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
}
