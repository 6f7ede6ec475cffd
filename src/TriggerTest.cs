using UnityEngine;

public class TriggerTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Unity calls this as a message, so it being public has no effect on the callback.
	/// </summary>
	public void OnTriggerExit(Collider other) {
		// Logs every trigger exit for this object's colliders.
		Debug.Log("Exit");
	}
}
