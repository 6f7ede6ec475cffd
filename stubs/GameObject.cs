// Stand-in for UnityEngine.GameObject: a named, tagged, layered holder of components with a Transform and an active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal readonly bool _asset;
		internal bool _activeSelf = true;
		private readonly Transform _transform;

		/// <summary>
		/// Any int is accepted; Unity allows only layers 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted; Unity reports an error for a tag not defined in its tag
		/// settings.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			_asset = Engine._buildingAsset > 0;
			_transform = new Transform();
			Attach(_transform);
			if (!_asset)
				Engine._objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return _transform; } }

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			_activeSelf = value;
			Engine.Refresh(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Outside a scene builder, a behaviour added to an active object gets Awake at once.</summary>
		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			if (component is MonoBehaviour behaviour)
				Engine.Refresh(behaviour);
			return component;
		}

		internal void Attach(Component component)
		{
			component._gameObject = this;
			_components.Add(component);
			if (component is MonoBehaviour behaviour && !_asset)
				Engine._behaviours.Add(behaviour);
		}

		public T GetComponent<T>()
		{
			foreach (Component component in _components)
				if (component is T found)
					return found;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in _components)
				if (component is T match)
					found.Add(match);
			return found.ToArray();
		}

		/// <summary>Depth first from this object; only active objects unless includeInactive.</summary>
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(this, includeInactive, found, true);
			return found.Count > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(this, includeInactive, found, false);
			return found.ToArray();
		}

		private static bool Collect<T>(GameObject go, bool includeInactive, List<T> found, bool first)
		{
			foreach (Component component in go._components)
			{
				if (component is T match)
				{
					found.Add(match);
					if (first)
						return true;
				}
			}
			foreach (Transform child in go._transform._children)
				if ((includeInactive || child.gameObject._activeSelf) && Collect(child.gameObject, includeInactive, found, first))
					return true;
			return false;
		}

		/// <summary>This object or the nearest parent that has one; only active objects, as Unity.</summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy)
					continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}
	}
}
