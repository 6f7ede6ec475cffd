/*
 * Places the left and right transforms at the vertical middle of the camera's left and right
 * viewport edges, in world space.
 */
using UnityEngine;

public class OrthoBoundsSnapper : MonoBehaviour {
	[SerializeField] private Camera _camera;
	[SerializeField] private Transform _left;
	[SerializeField] private Transform _right;
	private float _lastAspectRatio;
	/// <summary>
	/// Viewport x 0 is the left edge and 1 the right, y 0.5 is halfway up, and z is the distance
	/// from the camera.
	/// </summary>
	private Vector3 _leftPos = new Vector3(0, 0.5f, 0);
	private Vector3 _rightPos = new Vector3(1, 0.5f, 0);
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		if(_camera != null && _lastAspectRatio == _camera.aspect) {
			return;
		}

		if(_left != null) {
			_left.position = _camera.ViewportToWorldPoint(_leftPos);
		}

		if(_right != null) {
			_right.position = _camera.ViewportToWorldPoint(_rightPos);
		}
		
	}
}
