using UnityEngine;

namespace Ixrito.CellEngine
{
	/// <summary>
	/// Movement base of every cell. Each frame an awake cell moves by Offset (a displacement per
	/// physics step) and vertically: up at its rise speed while pushed up, down at its drop speed
	/// while pushed down, and otherwise down at its fall speed in NORMAL mode or not at all in
	/// UP_DOWN_WARP mode. Speeds go from max at mass 0 to min at the mass given with them.
	/// </summary>
	public class CellBase : MonoBehaviour
	{
		/// <summary>
		/// UP_DOWN_WARP holds its height when not pushed and wraps from one warp bound to the
		/// other; NORMAL falls when not pushed.
		/// </summary>
		public enum GRAVITY_MODE { UP_DOWN_WARP, NORMAL }

		public int Group;
		public bool WakeOnStart = true;
		public Vector2 Offset = Vector2.zero;

		[SerializeField] protected float _mass = 100f;
		[SerializeField] protected float _minMass = 1f;
		[SerializeField] protected float _maxMass = 10000f;
		[SerializeField] protected float _pushUpForce;
		[SerializeField] protected GRAVITY_MODE _gravityMode;
		[SerializeField] private float _warpTop = 10f;
		[SerializeField] private float _warpBottom = -10f;
		protected Rigidbody2D _body;
		protected bool _awake;

		private bool _pushUp;
		private bool _pushDown;
		private float _riseMin, _riseMax, _riseMass, _riseSpeed;
		private float _dropMin, _dropMax, _dropMass, _dropSpeed;
		private float _fallMin, _fallMax, _fallMass, _fallSpeed;

		public float RiseSpeed { get { return _riseSpeed; } }
		public float RiseSpeedMin { get { return _riseMin; } }
		public float RiseSpeedMax { get { return _riseMax; } }
		public float RiseSpeedMass { get { return _riseMass; } }
		public float FallSpeedMin { get { return _fallMin; } }
		public float FallSpeedMax { get { return _fallMax; } }
		public float FallSpeedMass { get { return _fallMass; } }

		protected void Start()
		{
			_body = GetComponent<Rigidbody2D>();
			SetSpeed();
			if (WakeOnStart)
			{
				WakeUp();
			}
		}

		protected void Update()
		{
			if (!_awake)
			{
				return;
			}

			float speed = 0f;
			if (_pushUp)
			{
				speed += _riseSpeed;
			}
			if (_pushDown)
			{
				speed -= _dropSpeed;
			}
			if (!_pushUp && !_pushDown && _gravityMode == GRAVITY_MODE.NORMAL)
			{
				speed = -_fallSpeed;
			}

			// Offset is given per physics step, so it is scaled to this frame's share of a step.
			float steps = Time.deltaTime / Time.fixedDeltaTime;
			Vector3 pos = transform.position;
			pos.x += Offset.x * steps;
			pos.y += Offset.y * steps + speed * Time.deltaTime;
			if (_gravityMode == GRAVITY_MODE.UP_DOWN_WARP)
			{
				if (pos.y > _warpTop)
				{
					pos.y = _warpBottom;
				}
				else if (pos.y < _warpBottom)
				{
					pos.y = _warpTop;
				}
			}
			transform.position = pos;
		}

		public void WakeUp()
		{
			_awake = true;
		}

		public void Sleep()
		{
			_awake = false;
		}

		public void PushUp()
		{
			_pushUp = true;
		}

		public void PushDown()
		{
			_pushDown = true;
		}

		public void StopPushingUp()
		{
			_pushUp = false;
		}

		public void StopPushingDown()
		{
			_pushDown = false;
		}

		public void SetRiseProperties(float min, float max, float mass)
		{
			_riseMin = min;
			_riseMax = max;
			_riseMass = mass;
			SetSpeed();
		}

		public void SetDropProperties(float min, float max, float mass)
		{
			_dropMin = min;
			_dropMax = max;
			_dropMass = mass;
			SetSpeed();
		}

		public void SetFallProperties(float min, float max, float mass)
		{
			_fallMin = min;
			_fallMax = max;
			_fallMass = mass;
			SetSpeed();
		}

		protected void SetDrag(float drag)
		{
			if (_body != null)
			{
				_body.drag = drag;
			}
		}

		protected void SetSpeed()
		{
			_riseSpeed = SpeedForMass(_riseMin, _riseMax, _riseMass);
			_dropSpeed = SpeedForMass(_dropMin, _dropMax, _dropMass);
			_fallSpeed = SpeedForMass(_fallMin, _fallMax, _fallMass);
		}

		/// <summary>
		/// Linear from max at mass 0 to min at fullMass and above; e.g. 0.5 to 1 over 3000 gives
		/// 0.75 at mass 1500.
		/// </summary>
		private float SpeedForMass(float min, float max, float fullMass)
		{
			return (_mass >= fullMass) ? min : max - (max - min) * _mass / fullMass;
		}
	}
}
