using System;
using UnityEngine;

namespace Ixrito.Core.Timers
{
	/// <summary>
	/// Go starts the timer when it is ready: OnStart, then OnStop after the active duration, then
	/// OnReady once the cooldown has passed. Ticks on scaled time.
	/// </summary>
	public class CooldownTimer : MonoBehaviour
	{
		private enum STATE { LIMBO, READY, ACTIVE, COOLDOWN }

		public Action OnStart;
		public Action OnStop;
		public Action OnReady;

		private STATE _state;
		private float _duration;
		private float _cooldown;
		private float _timeLeft;

		public void Init(float duration, float cooldown)
		{
			_duration = duration;
			_cooldown = cooldown;
			_state = STATE.READY;
		}

		public void Go()
		{
			if (_state == STATE.READY)
			{
				_timeLeft = _duration;
				_state = STATE.ACTIVE;
				if (OnStart != null)
				{
					OnStart();
				}
			}
		}

		private void Update()
		{
			switch (_state)
			{
				case STATE.ACTIVE:
					_timeLeft -= Time.deltaTime;
					if (_timeLeft <= 0f)
					{
						_timeLeft = _cooldown;
						_state = STATE.COOLDOWN;
						if (OnStop != null)
						{
							OnStop();
						}
					}
					break;
				case STATE.COOLDOWN:
					_timeLeft -= Time.deltaTime;
					if (_timeLeft <= 0f)
					{
						_state = STATE.READY;
						if (OnReady != null)
						{
							OnReady();
						}
					}
					break;
			}
		}
	}
}
