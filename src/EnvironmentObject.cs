/*
 * Scenery piece that, once Go is called, snaps to the sync object's position and then moves along
 * world X by EnvironmentSettings.Distance each physics tick until past the end X, where it
 * destroys itself. FixedUpdate steps only when auto-move is set; Move performs one step on demand
 * and returns true once destroyed.
 */
using UnityEngine;

public class EnvironmentObject : MonoBehaviour {

	private enum STATE {
		LIMBO,
		IDLE,
		MOVING,
		DESTROYED,
	};
	private STATE _state;

	[SerializeField] private GameObject _sync;
	[SerializeField] private bool _go;
	[SerializeField] private float _endOfTheWorldX;
	[SerializeField] private bool _autoMove;

	void FixedUpdate () {
	
		switch(_state){
		case STATE.LIMBO:
			_state = STATE.IDLE;
			break;
		case STATE.IDLE:
			if(_go){
				_go = false;
				if(_sync != null){
					transform.position = _sync.transform.position;
				}
				_state = STATE.MOVING;
			}
			break;
		case STATE.MOVING:
			if(_autoMove){
				transform.Translate(EnvironmentSettings.Distance,0,0,Space.World);
				if(transform.position.x > _endOfTheWorldX){
					Destroy(gameObject);
					_state = STATE.DESTROYED;	
				}
			}
			break;
		}
	}

	public void Go(GameObject syncObject, float endOfTheWorldX){
		_sync = syncObject;
		_go = true;
		_endOfTheWorldX = endOfTheWorldX;
	}

	public bool Move(){
		bool done = false;
	
		transform.Translate(EnvironmentSettings.Distance,0,0,Space.World);
		if(transform.position.x > _endOfTheWorldX){
			Destroy(gameObject);
			done = true;
			_state = STATE.DESTROYED;	
		}
		
		return done;
	}
}
