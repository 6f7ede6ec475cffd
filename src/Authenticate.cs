/*
 * Turns each Go() request into one Google Play Games sign-in attempt driven from Update, then
 * calls OnDone on a later frame.
 */
using UnityEngine;
using GooglePlayGames;

public class Authenticate : MonoBehaviour {
	enum STATE {LIMBO,IDLE,AUTHENTICATING};
	STATE _state;

	public System.Action OnDone;

	bool _done;
	bool _go;

	/// <summary>
	/// The success flag is not read, so any completed attempt counts as done.
	/// </summary>
	void Authenticated(bool authenticated) {
		_done = true;
	}

	public void Go() {
		_go = true;
	}

	void Start () {
	
	}
	
	void Update () {
		switch (_state) {
		case STATE.LIMBO:
			_state = STATE.IDLE;
			break;
		case STATE.IDLE:
			if (_go) {
				_go = false;
				_done = false;
				if (!PlayGamesPlatform.Instance.IsAuthenticated()) {
					PlayGamesPlatform.Instance.Authenticate(Authenticated);
				} else {
					// An already signed-in player still goes through AUTHENTICATING, so OnDone
					// runs one frame later by the same path.
					_done = true;
				}
				_state = STATE.AUTHENTICATING;
			}
			break;
		case STATE.AUTHENTICATING:
			if (_done) {
				_done = false;
				if (OnDone != null) {
					OnDone ();
				}
				_state = STATE.IDLE;
			}
			break;
		}
	}
}
