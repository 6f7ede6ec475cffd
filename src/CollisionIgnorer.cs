/*
 * Turns off physics collisions between the two assigned colliders once, on Awake.
 */
using UnityEngine;

public class CollisionIgnorer : MonoBehaviour {
	[SerializeField] private Collider _colliderA;
	[SerializeField] private Collider _colliderB;

	// Use this for initialization
	void Awake () {
		Physics.IgnoreCollision(_colliderA, _colliderB, true);
	}
}
