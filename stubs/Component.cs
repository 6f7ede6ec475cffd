// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour and Transform.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }

		public Transform transform { get { return _gameObject.transform; } }

		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public bool CompareTag(string tag)
		{
			return _gameObject.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return _gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return _gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return _gameObject.GetComponentInParent<T>();
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] private bool _enabled = true;

		/// <summary>A disabled behaviour gets no Start, Update, FixedUpdate or LateUpdate.</summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (this is MonoBehaviour behaviour && _gameObject != null)
					Engine.Refresh(behaviour);
			}
		}
	}

	/// <summary>Unity calls its messages (Awake, Start, Update, OnTriggerEnter2D...) by name; so does Engine.</summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// The class has no StartCoroutine, Invoke or print, which Unity's MonoBehaviour provides.
		/// </summary>
		internal bool _awoken;
		internal bool _started;
		internal bool _live;
		internal bool _retired;
	}

	/// <summary>
	/// Position, rotation and scale relative to the parent. World position is the parent's position plus the parent's
	/// rotation applied to the local position scaled by the parent's world scale.
	/// </summary>
	public class Transform : Component
	{
		/// <summary>
		/// Children are reachable only internally; Unity's Transform offers childCount, GetChild
		/// and enumeration over its children.
		/// </summary>
		internal readonly List<Transform> _children = new List<Transform>();
		private Vector3 _localPosition;
		private Quaternion _localRotation = Quaternion.identity;
		private Vector3 _localScale = Vector3.one;
		private Transform _parent;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.WorldPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.LocalPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Inverse(_parent.rotation) * value; }
		}

		/// <summary>
		/// Internal here, while Unity's lossyScale is public.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Scale(_parent.lossyScale, _localScale, false); }
		}

		/// <summary>Setting keeps the world position, rotation and scale, as Unity's default.</summary>
		public Transform parent
		{
			get { return _parent; }
			// There is no SetParent here; Unity's SetParent can also keep the local values
			// instead.
			set
			{
				if (ReferenceEquals(value, _parent))
					return;
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				Link(value);
				position = worldPosition;
				rotation = worldRotation;
				_localScale = value == null ? worldScale : Scale(worldScale, value.lossyScale, true);
				Engine.Refresh(gameObject);
			}
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			Quaternion turn = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				_localRotation = _localRotation * turn;
			else
				rotation = turn * rotation;
		}

		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			Rotate(new Vector3(x, y, z), relativeTo);
		}

		internal Vector3 WorldPoint(Vector3 local)
		{
			return position + rotation * Scale(local, lossyScale, false);
		}

		internal Vector3 LocalPoint(Vector3 world)
		{
			return Scale(Inverse(rotation) * (world - position), lossyScale, true);
		}

		/// <summary>A clone's part: under the parent as it is, with the source's local values.</summary>
		internal void Adopt(Transform parent, Transform source)
		{
			Link(parent);
			_localPosition = source._localPosition;
			_localRotation = source._localRotation;
			_localScale = source._localScale;
		}

		internal void Link(Transform parent)
		{
			if (_parent != null)
				_parent._children.Remove(this);
			_parent = parent;
			if (parent != null)
				parent._children.Add(this);
		}

		private static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		private static Vector3 Scale(Vector3 a, Vector3 b, bool divide)
		{
			if (!divide)
				return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
			return new Vector3(b.x == 0f ? a.x : a.x / b.x, b.y == 0f ? a.y : a.y / b.y, b.z == 0f ? a.z : a.z / b.z);
		}
	}
}
