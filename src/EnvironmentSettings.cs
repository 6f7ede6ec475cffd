/*
 * Global scroll values: Speed is scaled per second by Bomb, Distance applied per physics tick.
 */
using UnityEngine;

public class EnvironmentSettings : MonoBehaviour {

	public static float Speed = 0;
	public static float Distance;
}
