using UnityEngine;

public class ScreenBoundTrigger : MonoBehaviour {
	/// <summary>
	/// No handler reads this flag.
	/// </summary>
	public bool ExitFirst;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerExit(Collider other) {

	}

	void OnTriggerEnter(Collider other) {

	}
}
