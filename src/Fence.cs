using UnityEngine;


public class Fence : MonoBehaviour 
{
	[SerializeField]
	private Player _player;

	[SerializeField]
	private Animator _animator;

	// Use this for initialization
	private void Start () 
	{
	
	}

	// Update is called once per frame
	private void Update () 
	{
		// Animation runs at half the player speed, so a speed of 2 gives normal playback.
		_animator.speed = _player.GetSpeed() / 2f;
	}
}
