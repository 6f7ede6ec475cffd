/*
 * Holds a single public attack mode value and has no behaviour of its own.
 */
using UnityEngine;

public class AttackMode : MonoBehaviour {
	public enum MODE {
		SWORD,
		GUN,
		NONE,
		CLAW,
		SEEK
	}
	public MODE Mode;

}
