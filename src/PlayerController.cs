using UnityEngine;
using Ixrito.UI;

/// <summary>
/// Holding the tap area pushes the herd up; releasing stops all pushing.
/// </summary>
public class PlayerController : MonoBehaviour 
{
	[SerializeField]
	private Ixrito.UI.Touch _tapArea;
	
	[SerializeField]
	private Player _player;
	
	// Use this for initialization
	void Start () 
	{
	}

	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	private void Update()
	{
		if (_tapArea.IsDown())
		{
			_player.Push(true);
		}
		else
		{
			_player.Stop();
		}
	}
}
