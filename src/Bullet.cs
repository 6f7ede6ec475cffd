using UnityEngine;

/// <summary>
/// Moves at a fixed local velocity and destroys itself 10 seconds after Start.
/// </summary>
public class Bullet : MonoBehaviour {	

	private float _timeToDie;
	[SerializeField] private Vector3 _speed = Vector3.zero;
	private float _lifeTime = 10;



	// Use this for initialization
	void Start () {
		_timeToDie = Time.timeSinceLevelLoad + _lifeTime;
	}
	
	// Update is called once per frame
	void Update () {
		// Frames longer than half a second skip movement so a stall cannot make the bullet jump.
		if(Time.deltaTime < 0.5f){
			transform.Translate(_speed * Time.deltaTime);
		}
		if(Time.timeSinceLevelLoad >= _timeToDie){
			Destroy(gameObject);
		}
	}
}
