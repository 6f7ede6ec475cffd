/*
 * Holds a public integer health value with no behaviour of its own.
 */
using UnityEngine;

public class DamageReceiver : MonoBehaviour {
	public int Health; 
}
