/*
 * Destroys its GameObject TimeToLive seconds after its first Update. A three-state machine sets
 * the deadline once and calls Destroy once.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {
	private enum STATE {
		LIMBO,
		WAITING,
		DESTROYED
	};

	private STATE _state;
	public float TimeToLive = 3.0f;
	private float _timeToDie;

	void Update() {
		switch(_state) {
		case STATE.LIMBO:
			// The deadline counts from the first Update, not from creation; changing TimeToLive
			// afterwards has no effect.
			_timeToDie = Time.timeSinceLevelLoad + TimeToLive;
			_state = STATE.WAITING;
		break;
		case STATE.WAITING:
			if(Time.timeSinceLevelLoad >= _timeToDie) {
				_state = STATE.DESTROYED;
				Destroy(gameObject);
			}
			break;

		case STATE.DESTROYED:
			break;
		}
	}
}
