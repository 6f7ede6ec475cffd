/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class LevelConstants : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
