/*
 * Holds the pirate property list for static lookup and loads six shared prefabs over several
 * frames once Go is called. Update runs a small state machine that loads one prefab per frame, and
 * IsReady turns true when all six are loaded.
 */
using System;
using UnityEngine;

public class PirateList : MonoBehaviour {
	enum STATE { LIMBO, LOADING, READY }

	bool _go;
	int _loadStep;

	public static UnityEngine.Object PiratePrefab;
	public static UnityEngine.Object AnimalPrefab;
	public static UnityEngine.Object FirePrefab;
	public static UnityEngine.Object ZombiePrefab;
	public static UnityEngine.Object BulletPrefab;
	public static UnityEngine.Object BombPrefab;

	STATE _state;
	STATE _nextState;

	static PirateList _instance;

	[SerializeField]
	public PirateProperties[] _pirate;

	[HideInInspector]
	public ReincarnationList _list = new ReincarnationList();

	/// <summary>
	/// Sets the instance at construction as well as in Start, so static lookups can work before
	/// Start runs.
	/// </summary>
	public PirateList () {
		_instance = this;
	}

	public static PirateProperties[] Pirate {
		get {return _instance._pirate;}
	}

	public static PirateProperties PirateByName (PirateProperties.NAME name) {
		return _instance.GetPirate(name);
	}

	public PirateProperties GetPirate (PirateProperties.NAME name) {
		PirateProperties result = null;
		// Returns the first pirate with a matching name, or null if none matches.
		for (int i = 0; i < _pirate.Length && result == null; i++) {
			if (_pirate[i].PirateName == name) {
				result = _pirate[i];
			}
		}
		return result;
	}

	void Start () {
		_instance = this;
		_state = STATE.LIMBO;
	}

	void OnDestroy () {
		_state = STATE.LIMBO;
	}

	void Update () {
		// A state set during one frame takes effect at the start of the next, so IsReady first
		// returns true after the ninth Update following Go: one to see the flag, six loads, one to
		// see that all are loaded and one to apply READY.
		_state = _nextState;
		switch (_state) {
			case STATE.LIMBO :
				if (_go) {
					_go = false;
					_loadStep = 0;
					_nextState = STATE.LOADING;
				}
				break;
				
			case STATE.LOADING :
				if (_loadStep >= 6) {
					_nextState = STATE.READY;
				} else {
					switch (_loadStep) {
						case 0 :
							PiratePrefab = Resources.Load("Prefabs/ZombiesVsPirates/Pirate");
							break;
						case 1 :
							FirePrefab = Resources.Load("Prefabs/Fire");
							break;
						case 2 :
							AnimalPrefab = Resources.Load("Prefabs/Animal");
							break;
						case 3 :
							ZombiePrefab = Resources.Load("Prefabs/ZombiesVsPirates/ZombieCell");
							break;
						case 4 :
							BulletPrefab = Resources.Load("Prefabs/ZombiesVsPirates/Bullet");
							break;
						case 5 :
							BombPrefab = Resources.Load("Prefabs/ZombiesVsPirates/Bomb");
							break;
					}
					_loadStep++;
				}
				break;
				
			case STATE.READY :
				break;
		}
	}

	public static bool IsReady () {
		return (_instance != null && _instance._state == STATE.READY);
	}

	public static void Go () {
		if (_instance != null) {
			_instance._go = true;
		}
	}
}
