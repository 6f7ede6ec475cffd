/*
 * Declares Unity start, per-frame and 2D collision callbacks whose bodies do nothing.
 */
using UnityEngine;

public class BounceSound : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
		
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        
    }
}
