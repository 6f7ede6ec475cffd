/*
 * Keeps four border transforms aligned with the edges of a perspective camera's view. Start
 * captures each border's current Euler angles. Update recomputes the horizontal half-angle, and
 * rewrites one axis of each stored rotation, only when the camera's aspect or field of view has
 * changed.
 */
using UnityEngine;

public class CameraAspectRatioScanner : MonoBehaviour {

	[SerializeField] private Camera _camera;
	[SerializeField] private Transform _cameraBorderLeft;
	[SerializeField] private Transform _cameraBorderRight;
	[SerializeField] private Transform _cameraBorderTop;
	[SerializeField] private Transform _cameraBorderBottom;

	private Vector3 _LeftBorderRotation;
	private Vector3 _RightBorderRotation;
	private Vector3 _TopBorderRotation;
	private Vector3 _BottomBorderRotation;

	public float AspectRatio;
	public float FieldOfView;
	public float Angle;

	// Use this for initialization
	void Start () {
		if(_cameraBorderLeft != null) {
			_LeftBorderRotation = _cameraBorderLeft.rotation.eulerAngles;
		}
		if(_cameraBorderRight != null) {
			_RightBorderRotation = _cameraBorderRight.rotation.eulerAngles;
		}

		if(_cameraBorderBottom != null) {
			_BottomBorderRotation = _cameraBorderBottom.rotation.eulerAngles;
		}
		if(_cameraBorderTop != null) {
			_TopBorderRotation = _cameraBorderTop.rotation.eulerAngles;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Both fields start at 0, so the first Update recomputes unless the camera reports zero
		// for both.
		if(AspectRatio != _camera.aspect || FieldOfView != _camera.fieldOfView) {
			FieldOfView = _camera.fieldOfView;
			AspectRatio = _camera.aspect;
			// Horizontal half-angle in degrees, atan(aspect x tan(fov/2)). For fov 60 and aspect
			// 1.778: tan 30° = 0.577, times 1.778 = 1.026, and atan gives about 45.7°.
			Angle = Mathf.Atan(AspectRatio * Mathf.Tan(FieldOfView * Mathf.PI/360))*180/Mathf.PI;
			_LeftBorderRotation.y = -Angle;
			_RightBorderRotation.y = Angle;
			// Top and bottom pitch by half the vertical field of view; left and right are applied
			// as local rotations, top and bottom as world rotations.
			_TopBorderRotation.x = -_camera.fieldOfView/2;
			_BottomBorderRotation.x = _camera.fieldOfView/2;
			
			if(_cameraBorderLeft != null) {
				_cameraBorderLeft.localRotation = Quaternion.Euler(_LeftBorderRotation);
			}

			if(_cameraBorderRight != null) {
				_cameraBorderRight.localRotation = Quaternion.Euler(_RightBorderRotation);
			}

			if(_cameraBorderBottom != null) {
				_cameraBorderBottom.rotation = Quaternion.Euler(_BottomBorderRotation);
			}

			if(_cameraBorderTop != null) {
				_cameraBorderTop.rotation = Quaternion.Euler(_TopBorderRotation);
			}
		}
	}
}
