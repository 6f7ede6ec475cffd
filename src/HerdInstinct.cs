/*
 * Computes an eased step each physics tick toward a target transform plus offset, or along X only
 * toward the offset when there is no target, and caps its size. The step is stored in Offset,
 * added to the wander offset when following; this class does not move the transform.
 */
using UnityEngine;

public class HerdInstinct : MonoBehaviour {
	
	[SerializeField] private Transform _target;
	private Vector3 _newPos;
	private float _speed = 1;
	
	private Vector3 _offset = Vector3.zero;
	
	[SerializeField] private Rigidbody2D _body;
	
	private Vector3 _wanderOffset = Vector3.zero;
	[SerializeField] private WanderAroundPoint _wander;
	
	public Vector2 Offset = Vector2.zero;

	private float _maxStepForward = 0.025f;
	private float _maxStepBackward = 0.01f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		Vector3 distanceV3;
		Vector2 distanceV2 = Vector2.zero;
		
		if(_wander == null){
			_wander = GetComponent<WanderAroundPoint>();
		}
		
		if(_wander != null){
			_wanderOffset = _wander.Offset;
		}
		
		
		if(_target != null){
			_newPos = Vector3.Lerp(transform.position, _target.position + _offset, _speed * Time.fixedDeltaTime);
			Offset = _wanderOffset;
		}else{
			_newPos = Vector3.Lerp(transform.position, new Vector3(_offset.x, transform.position.y, transform.position.z), _speed * Time.fixedDeltaTime);
			Offset = Vector2.zero;
		}
		
		distanceV3 = _newPos - transform.position;
		distanceV2.x = Mathf.Abs(distanceV3.x);
		distanceV2.y = Mathf.Abs(distanceV3.y);
		
		// Positive X steps are capped at 0.01 and negative ones at 0.025 per tick, so cells move
		// faster toward negative X; Y is capped at 0.025 either way.
		if(distanceV3.x >= 0){
			if(distanceV2.x > _maxStepBackward){
				_newPos.x = transform.position.x+_maxStepBackward;
			}
		}else{
			if(distanceV2.x > _maxStepForward){
				_newPos.x = transform.position.x-_maxStepForward;
			}
		}
		
		if(distanceV2.y > _maxStepForward){
			_newPos.y = transform.position.y + ( distanceV3.y < 0 ? -_maxStepForward : _maxStepForward);
		}
		
		Offset.x += _newPos.x - transform.position.x;
		Offset.y += _newPos.y - transform.position.y;
	}
	
	/// <summary>
	/// Replaces the leader and offset; a null target makes the body ease only toward the X offset.
	/// </summary>
	public void SetTarget(Transform target, float xOffset, float yOffset){
		_target = target;
		_offset.x = xOffset;
		_offset.y = yOffset;
		_offset.z = 0;
	}
}
