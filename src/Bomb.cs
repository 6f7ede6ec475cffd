/*
 * Throws a bomb along a half-sine arc, waits DetonationDelay seconds, then explodes by enabling
 * push and damage colliders and growing them to their ranges, and finally destroys itself. Update
 * runs a state machine in which only MOVING writes arc motion into the frame offset, and every
 * state adds the global scroll speed before translating.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
	public float ThrowSpeed = 2;
	public float ThrowDistance = 2;
	public float Amplitude = 1;
	public float DetonationDelay = 1;
	public float BlastRange = 1;
	public float PushRange = 1;
	[SerializeField] private CircleCollider2D _push;
	[SerializeField] private SphereCollider _damage;
	[SerializeField] private GameObject _sprite;
	[SerializeField] private GameObject _explosionPrefab;
	
	private enum STATE {
		LIMBO,
		IDLE,
		MOVING,
		DELAYING,
		EXPLODING,
		DONE,
		CLEANING_UP
	};
	/// <summary>
	/// LIMBO is the enum default, so the first Update only moves to IDLE; Start has already set
	/// _throw, so the arc begins on the third frame.
	/// </summary>
	private STATE _state;

	private bool _throw = false;
	private float _currentDistance;
	private float _lastAmplitude;
	private float _timeToBlow;
	private float _pushSpeed = 5;
	private float _damageSpeed = 5;
	
	private Vector3 _offset = Vector3.zero;

	void Start () {
		_throw = true;
	}

	void Update () {
		_offset.x = 0;
		_offset.y = 0;
		_offset.z = 0;
		switch(_state){
		case STATE.LIMBO:
			_state = STATE.IDLE;
			break;
		case STATE.IDLE:
			if(_throw){
				_throw = false;
				_currentDistance = 0;
				_lastAmplitude = 0;
				_state = STATE.MOVING;
			}
			break;
		case STATE.MOVING:
			if(Move()){
				_timeToBlow = Time.timeSinceLevelLoad + DetonationDelay;	
				_state = STATE.DELAYING;
			}
			break;
		case STATE.DELAYING:
			
			if(Time.timeSinceLevelLoad >= _timeToBlow){
				_push.gameObject.SetActive(true);
				_damage.gameObject.SetActive(true);
				Ixrito.Core.SoundManager.PlaySound(Ixrito.Core.SoundManager.SOUND_EFFECT.SOUND_EFFECT_BOMB_EXPLOSION);
				
				GameObject e = Instantiate(_explosionPrefab, transform.position, Quaternion.identity) as GameObject;
				e.transform.parent = transform;
				Destroy(e, 1);
				
				_state = STATE.EXPLODING;
			}
			break;
		case STATE.EXPLODING:
			// Radii grow at 5 units per second, so a range of 1 from radius 0 takes about 0.2 s;
			// the sprite widens at the same rate and hides once BlastRange is reached.
			if(_push.radius < PushRange){
				_push.radius += _pushSpeed * Time.deltaTime;
			}
			if(_damage.radius < BlastRange){
				_damage.radius += _damageSpeed * Time.deltaTime;
				Vector3 s = _sprite.transform.localScale;
				s.x += _damageSpeed * Time.deltaTime;
				s.y += _damageSpeed * Time.deltaTime;
				_sprite.transform.localScale = s;
			}else{
				_sprite.SetActive(false);
			}
			if(_damage.radius >= BlastRange && _push.radius >= PushRange){
				_push.gameObject.SetActive(false);
				_damage.gameObject.SetActive(false);
				_sprite.SetActive(false);
				_state = STATE.DONE;
			}
			break;
		case STATE.DONE:
			// Leaving DONE before Destroy takes effect keeps the destroy request from being issued
			// again.
			_state = STATE.CLEANING_UP;
			Destroy(gameObject);
			break;
		
		case STATE.CLEANING_UP:
			
			
			break;
		}
		_offset.x += EnvironmentSettings.Speed * Time.deltaTime;
		transform.Translate(_offset);
	}

	public void Throw(){
		_throw = true;
	}

	private bool Move(){
		bool done = false;
		
		float s = ThrowSpeed * Time.deltaTime;
		_currentDistance += s;
		
		// With ThrowDistance 2 and Amplitude 1, height peaks at 1 when distance is 1 and returns
		// to 0 at 2; y receives the change since last frame, so the summed moves trace the curve.
		float a = Amplitude * Mathf.Sin(_currentDistance / ThrowDistance * Mathf.PI);

		_offset.x = s;
		_offset.y = a - _lastAmplitude;
		_offset.z = 0;
		_lastAmplitude = a;
		
		if(_currentDistance >= ThrowDistance){
			done = true;
		}
		return done;
	}
}
