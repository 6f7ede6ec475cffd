/*
 * Drives a melee attack and a short lunge toward a target. Trigger contact with layer 9, or a call
 * to StartAttack, raises the attack flag. Each Update first runs the chase machine, which takes a
 * new target only while that flag is up, and then the attack machine, which plays the attack
 * animation and sound. The hit collider is enabled only on the animator's event frames until the
 * cooldown ends. FixedUpdate turns the chase state into Offset, a per-step displacement clamped on
 * each axis, and leaves it zero when not chasing.
 */
using UnityEngine;
using Ixrito.Animation;
using Ixrito.Core;

public class AttackDrive : MonoBehaviour {
	/// <summary>
	/// Cycles IDLE to ATTACKING to COOLDOWN and back; ATTACKING lasts a single frame.
	/// </summary>
	[SerializeField] private STATE _state = STATE.IDLE;
	private CHASE_STATE _chaseState = CHASE_STATE.IDLE;
	private bool _attack = false;
	private GameObject _lastTarget;
	private GameObject _newTarget;
	private Cell _target;
	
	private Vector3 _newPos;
	
	[SerializeField] private Collider2D _scanner;
	[SerializeField] private SpriteAnimator _spriteAnimator;
	private BoxCollider _collider;
	
	private float _timeToAttack;
	private float _speed = 1.0f;
	private float _maxStep = 1.0f;
	
	public Vector2 Offset = Vector2.zero;

	private float _attackFrequency = 1.0f;
	
	private enum STATE {
		IDLE,
		ATTACKING,
		COOLDOWN
	}

	enum CHASE_STATE {
		IDLE,
		CHASING
	}
	
	void Update () {
		// This must run before the switch, because the IDLE case clears _attack in the same frame
		// and the chase machine would then never see the flag.
		UpdateChaseState();
		
		switch(_state) {
		case STATE.IDLE:
			if(_attack) {
				_attack = false;
				
				if(_spriteAnimator == null) {
					// The animator, unless set in the inspector, is looked up lazily among siblings
					// under the parent; its hit collider is looked up with it either way.
					_spriteAnimator = transform.parent.GetComponentInChildren<SpriteAnimator>();
				}
				
				if(_spriteAnimator != null) {
					if(_collider == null) {
						_collider = _spriteAnimator.GetComponentInChildren<BoxCollider>(true);
					}
					_spriteAnimator.Play((int)SpriteAnimator.ANIMATION_STATE.ATTACK, true);
					SoundManager.PlaySound(6);
					_state = STATE.ATTACKING;
				}
			}
			break;
		case STATE.ATTACKING:
			// Sets the cooldown deadline once, one _attackFrequency after now: at 12.3 s with the
			// default 1.0, COOLDOWN ends at 13.3 s.
			_timeToAttack = Time.timeSinceLevelLoad + _attackFrequency;
			if(_spriteAnimator.IsEventFrame()) {
				_collider.enabled = true;
			}
			else {
				_collider.enabled = false;
			}
			_state = STATE.COOLDOWN;
			break;
		case STATE.COOLDOWN:
			// When the deadline passes, the flag is cleared as well, so contacts made during the
			// cooldown do not queue another attack.
			if(Time.timeSinceLevelLoad >= _timeToAttack) {
				_collider.enabled = false;
				_attack = false;
				_state = STATE.IDLE;
			}
			else if(_spriteAnimator.IsEventFrame()) {
				_collider.enabled = true;
			}
			else {
				_collider.enabled = false;
			}
			break;
		}
	}
	
	void UpdateChaseState() {
		switch(_chaseState) {
		case CHASE_STATE.IDLE:
			// The target is taken only when the touching object differs from the last one, so the
			// same object touching again does not restart a chase.
			if(_attack && _newTarget != null && _newTarget != _lastTarget) {
				_target = _newTarget.GetComponentInParent<Cell>();
				_lastTarget = _newTarget;
				_chaseState = CHASE_STATE.CHASING;
			}
			break;
		case CHASE_STATE.CHASING:
			// The chase stops when the cell is gone, inactive or counted as behind.
			if(_target == null || _target.IsActive() == false || TargetIsBehind()) {
				_chaseState = CHASE_STATE.IDLE;
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns true when there is no target or the target's x is greater than this object's x. With
	/// the target at x=3 and this object at x=5, 3-5=-2 is not positive, so the result is false.
	/// </summary>
	bool TargetIsBehind() {
		bool behind = true;
		
		if(_target != null) {
			if(_target.transform.position.x - transform.position.x <= 0) {
				behind = false;
			}
		}
		
		return behind;
	}
	
	void OnTriggerStay2D(Collider2D other) {
		int layer = other.gameObject.layer;
		if(layer == 9) {
			_attack = true;
			_newTarget = other.gameObject;
		}
		// Destroys the parent object, which holds this component, not the object it touched.
		if(layer == Ixrito.CellEngine.SETTINGS.DESTROYAGENT_LAYER) {
			Destroy(this.transform.parent.gameObject);
		}
	}

	public void StartAttack() {
		_attack = true;
	}
	
	void FixedUpdate() {
		Vector3 diff;
		Vector2 diffAbs = Vector2.zero;
		
		switch(_chaseState) {
		case CHASE_STATE.CHASING:
			if(_target != null && _target.IsActive() && !TargetIsBehind()) 
			{
				// The Lerp factor is _speed times the fixed step, e.g. 1.0 x 0.02 = 0.02, so each
				// step covers 2% of the gap. For a gap of 10 on x that gives 0.2, well under the
				// 1.0 per-axis clamp below.
				_newPos = Vector3.Lerp(transform.position, _target.transform.position, _speed * Time.fixedDeltaTime);
				diff = _newPos - transform.position;
				diffAbs.x = Mathf.Abs(diff.x);
				diffAbs.y = Mathf.Abs(diff.y);
				
				if(diffAbs.x > _maxStep) {
					_newPos.x = transform.position.x + (diff.x < 0 ? -_maxStep : _maxStep);
				}
				if(diffAbs.y > _maxStep) {
					_newPos.y = transform.position.y + (diff.y < 0 ? -_maxStep : _maxStep);
				}
				
				// Offset is a displacement from the current position; nothing here moves the
				// transform.
				Offset = _newPos - transform.position;
			}
			else {
				Offset.x = 0.0f;
				Offset.y = 0.0f;
			}
			break;
		case CHASE_STATE.IDLE:
			Offset.x = 0.0f;
			Offset.y = 0.0f;
			break;
		}
	}
}
