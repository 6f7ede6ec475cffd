/*
 * Keeps the player's held power-ups and turns queued requests into either a new power-up card or a
 * coin reward. Each Update handles at most one request; when a card is thrown, it waits for
 * CardCatcher to report arrival before adding a random power-up. Using a power-up spends its cost
 * through MoneyBlocks and notifies listeners through PowerUpUsed and OnPowerUpsChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpManager : MonoBehaviour {
	public enum POWER_UP {BOOST, FLAME_ON, INCREASE_HORDE, BERSERKER, TOTAL, NONE = -1}

	static PowerUpManager _instance;

	enum STATE {LIMBO, READY, WAITING_FOR_CARD}

	public static Action<POWER_UP> PowerUpUsed;

	[SerializeField]
	List<POWER_UP> _powerUps;

	/// <summary>
	/// Indexed by POWER_UP value, so the entries follow the enum order: BOOST costs 10 and
	/// INCREASE_HORDE costs 30.
	/// </summary>
	int[] _cost = {10,25,30,25};

	List<Vector3> _powerUpRequest = new List<Vector3>();

	STATE _state;
	bool _arrived;

	[SerializeField]
	public Sprite[] _background;

	public static Action OnPowerUpsChanged;

	public int MaxPowerUps = 3;
	public int MinCoinReward = 5;
	public int MaxCoinReward = 10;

	void Update () {
		switch (_state) {
			case STATE.LIMBO :
				// Subscription and instance setup happen on the first Update, so RequestPowerUp
				// calls made before then are dropped.
				CardCatcher.OnCardArrived += Arrived;
				_instance = this;
				_state = STATE.READY;
				break;
				
			case STATE.READY :
				if (_powerUpRequest.Count > 0) {
					if (AddPowerUp(_powerUpRequest[0])) {
						_state = STATE.WAITING_FOR_CARD;
					}
					_powerUpRequest.RemoveAt(0);
				}
				break;
				
			case STATE.WAITING_FOR_CARD :
				if (_arrived) {
					_arrived = false;
					// Integer Range excludes TOTAL, so only the four real power-ups can come out.
					POWER_UP newPowerUp = (POWER_UP)UnityEngine.Random.Range((int)POWER_UP.BOOST, (int)POWER_UP.TOTAL);
					_powerUps.Add(newPowerUp);

					if (OnPowerUpsChanged != null) {
						OnPowerUpsChanged();
					}

					_state = STATE.READY;
				}
				break;
		}
	}

	bool AddPowerUp (Vector3 pos) {
		bool granted = false;
		if (_powerUps == null) {
			_powerUps = new List<POWER_UP>();
		}
		
		// Below the limit, a card is thrown and granted is true; at the limit, the player gets a
		// coin reward instead, which is 5 to 9 with the defaults because the maximum is excluded.
		if (_powerUps.Count < MaxPowerUps) {
			CardCatcher.ThrowCard(1, pos);
			granted = true;
		} else {
			int grant = UnityEngine.Random.Range(MinCoinReward, MaxCoinReward);
			MoneyBlocks.AddBlocks(grant);
			CoinCatcher.ThrowCoins(grant, pos);
			ScoreCatcher.AddCoinScore(grant, pos);
		}

		return granted;
	}

	bool HasBoost () {
		bool found = false;
		for (int i = 0; i < _powerUps.Count && !found; i++) {
			if (_powerUps[i] == POWER_UP.BOOST) {
				found = true;
			}
		}
		return found;
	}

	bool RemovePowerUp (int listIndex) {
		bool used = false;
		if (_powerUps != null && listIndex < _powerUps.Count) {
			POWER_UP power = _powerUps[listIndex];
			int cost = _cost[(int)power];
			if (MoneyBlocks.SpendBlocks(cost)) {
				_powerUps.RemoveAt(listIndex);
				if (PowerUpUsed != null) {
					PowerUpUsed(power);
				}
				used = true;
			}
		}

		// Listeners are told even when the cost could not be paid and nothing was removed.
		if (OnPowerUpsChanged != null) {
			OnPowerUpsChanged();
		}

		return used;
	}

	public static void RequestPowerUp (Vector3 pos) {
		if (_instance != null) {
			_instance._powerUpRequest.Add(pos);
		}
	}

	public static bool UsePowerUp (int listIndex) {
		bool used = false;
		if (_instance != null) {
			used = _instance.RemovePowerUp(listIndex);
		}
		return used;
	}

	public static int Cost (POWER_UP powerUp) {
		int result = 0;
		if (_instance != null) {
			result = _instance._cost[(int)powerUp];
		}
		return result;
	}

	public static Sprite Background (POWER_UP powerUp) {
		Sprite result = null;
		if (_instance != null) {
			result = _instance._background[(int)powerUp];
		}
		return result;
	}

	public static POWER_UP PowerUp (int listIndex) {
		POWER_UP result = POWER_UP.NONE;
		if (_instance != null && _instance._powerUps != null && listIndex < _instance._powerUps.Count) {
			result = _instance._powerUps[listIndex];
		}
		return result;
	}

	void Arrived () {
		_arrived = true;
	}

	void OnDestroy () {
		CardCatcher.OnCardArrived -= Arrived;
	}
}
