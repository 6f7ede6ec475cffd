using UnityEngine;

public class Rotator : MonoBehaviour {
	public Vector3 Speed = Vector3.zero;
	// Use this for initialization
	void Start () {
	
		
	}
	
	// Update is called once per frame
	void Update () {
		// Speed is in degrees per second around local axes, made frame-rate independent by
		// deltaTime.
		transform.Rotate(Speed * Time.deltaTime, Space.Self);
	}
}
